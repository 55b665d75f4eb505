/*
 * Second tutorial scene. Learn sets up a timed camera animation with a target to reach, then a
 * knife step, and UpdateLesson polls only those two steps. Completion comes from target contact or
 * the first kill; eEnd hides the tutorial UI.
 */
using UnityEngine;

public class Lesson1_2 : Lesson
{
    private enum eLesson : int
    {
        eMission = 0,
        eMission2,
        eAttack,
        eKnife,
        eKnife2,
        eKnife3,
        eEnd,
    };

    /// <summary>
    /// Seconds left before MoveCheck disables the camera animator; Learn sets it to 5.
    /// </summary>
    private float time = 0.0f;
    ResultBrige m_Result;
    GameManager m_GameMgr;

    void Start()
    {
        this.m_Result = GameObject.Find("AllClear").GetComponent<ResultBrige>();
        this.m_GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public override void UpdateLesson()
    {
        if (this.m_LessonID == (int)eLesson.eMission2)
        {
            MoveCheck();
        }
        else if (eLesson.eKnife == (eLesson)this.m_LessonID)
        {
            AssassinCheck();
        }
    }

    public override void Learn(int lessonID)
    {
        this.m_LessonID = lessonID;

        if (lessonID == (int)eLesson.eMission2)
        {
            this.time = 5;
            this.m_Ani.SetBool("IsTutorial2", true);
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_TargetObj.SetActive(true);

        }
        else if (lessonID == (int)eLesson.eKnife)
        {
            this.m_TargetObj.SetActive(true);
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(true);
        }
        else if (lessonID == (int)eLesson.eEnd)
        {
            this.m_Tutorial.gameObject.SetActive(false);
        }
    }

    void AssassinCheck()
    {
        // Picking the knife only hides the cover and marker. The step finishes on the first kill,
        // which is checked separately from the knife.
        if (WeaponMgr.Instance.m_IsKnife)
        {
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_TargetObj.SetActive(false);
        }

        if (GameUI.Instance.m_Kills>0)
        {
            this.m_Finish = true;
        }
    }

    void MoveCheck()
    {
        // The animator stops after 5 seconds, but finishing depends only on target contact, so the
        // step can finish while the animation still runs.
        this.time -= Time.deltaTime;
        if (this.time <= 0)
        {
            this.m_Ani.enabled = false;
        }

        if (this.m_Target.m_Contact)
        {
            this.m_TargetObj.SetActive(false);
            this.m_Finish = true;
        }
    }

    void CameraCheck()
    {
        if (this.m_GameMgr.m_CameraID != 0)
        {
            Reset();
            this.m_Finish = true;
            return;
        }
    }

    void GoSafeZone()
    {
        if (this.m_Result.m_Count >= 1)
        {
            Reset();
            this.m_Finish = true;
            return;
        }
    }

    void EndCheck()
    {
        // Finishes when ResultBrige reports m_IsFinish, hiding the tutorial UI before Reset.
        if (this.m_Result.m_IsFinish )
        {
            this.m_Tutorial.gameObject.SetActive(false);
            Reset();
            this.m_Finish = true;
        }
    }

}
