/*
 * Drives the first tutorial scene as eleven numbered steps. Learn sets up the UI, markers and
 * camera animator for a step, and UpdateLesson runs that step's check on each call, setting
 * m_Finish when it is met. Progress is measured through target contacts, the ResultBrige counter,
 * the GameManager camera ID, the held gun and the kill count. The last step stores Tutorial = 1 in
 * user data through DataManager.
 */
using UnityEngine;

public class Lesson1_1 : Lesson
{
    private enum eLesson : int
    {
        eMission = 0,
        eSafeZone,
        eMove,
        eEnemySight,
        eGoSafeZone,
        eSafeZoneArrival,
        eCameraMove,
        eCameraMove2,
        eMove2,
        eAttack,
        eAttack2,
    };

    /// <summary>
    /// Countdown in seconds for the eSafeZone step; Learn sets it to 7 and TargetCheck reduces it.
    /// </summary>
    private float time = 0.0f;
    ResultBrige m_Result;
    GameManager m_GameMgr;

    void Start()
    {
        // Both lookups by name throw if the AllClear or GameManager object is missing.
        this.m_Result = GameObject.Find("AllClear").GetComponent<ResultBrige>();
        this.m_GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
    }

    public override void UpdateLesson()
    {
        // Steps without a branch here (eMission, eEnemySight, eSafeZoneArrival, eCameraMove2) run
        // no per-update check.
        if (this.m_LessonID == (int)eLesson.eSafeZone)
        {
            TargetCheck();
        }
        else if (this.m_LessonID == (int)eLesson.eMove)
        {
            MoveCheck();
        }
        else if (this.m_LessonID == (int)eLesson.eGoSafeZone)
        {
            GoSafeZone();
        }
        else if (this.m_LessonID == (int)eLesson.eCameraMove)
        {
            CameraCheck();
        }
        else if (this.m_LessonID == (int)eLesson.eMove2)
        {
           this.MoveCheck2();
        }
        else if (eLesson.eAttack == (eLesson)this.m_LessonID)
        {
            AttackCheck();
        }
        else if (eLesson.eAttack2 == (eLesson)this.m_LessonID)
        {
            AttackCheck2();
        }
    }

    public override void Learn(int lessonID)
    {
        this.m_LessonID = lessonID;

        if (lessonID == (int)eLesson.eSafeZone)
        {
            this.time = 7.0f;
            this.m_Ani.SetBool("IsTutorial1", true);
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(false);
        }
        else if (lessonID == (int)eLesson.eMove)
        {
            // Clears the animation bool and disables the animator; eEnemySight enables it again.
            this.m_Ani.SetBool("IsTutorial1", false);
            this.m_Ani.enabled = false;
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_TargetObj.SetActive(true);
        }
        else if (lessonID == (int)eLesson.eEnemySight)
        {
            // This step has no check in UpdateLesson and shows the Next button instead.
            this.m_Ani.enabled = true;
            this.m_Ani.SetBool("IsSight", true);
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(true);
        }
        else if (lessonID == (int)eLesson.eGoSafeZone)
        {
            this.m_Ani.SetBool("IsSight", false);
            this.m_Ani.enabled = false;
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);
        }
        else if (lessonID == (int)eLesson.eCameraMove)
        {
            this.m_CoverImg.gameObject.SetActive(true);
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_TargetObj.SetActive(true);
        }
        else if (lessonID == (int)eLesson.eMove2)
        {
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_TargetObj.SetActive(true);
        }
        else if (lessonID == (int)eLesson.eAttack)
        {
            // Called once when the step starts; AttackCheck then waits until WeaponMgr has a
            // current gun.
            WeaponMgr.Instance.AddBullet();

            this.m_CoverImg.gameObject.SetActive(true);
            this.m_NextBtn.gameObject.SetActive(false);
            this.m_TargetObj.SetActive(true);
        }
        else if (lessonID == (int)eLesson.eAttack2)
        {
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);

            // Saved as the string "1" under the key "Tutorial" as soon as the last step starts.
            PlayerStats.Instance.Tutorial = 1;
            DataManager.Instance.SaveUserData("Tutorial", PlayerStats.Instance.Tutorial.ToString());
        }
    }

    void TargetCheck()
    {
        // Example: with time = 7 and 60 updates per second (deltaTime about 0.0167), m_Finish is
        // set after roughly 420 updates.
        this.time -= Time.deltaTime;
        if (this.time <= 0)
        {
            this.m_Finish = true;
            return;
        }
    }

    void MoveCheck()
    {
        // Checked from last to first, so a call with several contacts handles the furthest marker.
        // Each contact hides its marker and shows the next one, and only the third finishes the
        // step.
        if (this.m_Target3.m_Contact)
        {
            this.m_TargetObj3.SetActive(false);
            this.m_Finish = true;
            return;
        }
        else if (this.m_Target2.m_Contact)
        {
            this.m_TargetObj2.SetActive(false);
            this.m_TargetObj3.SetActive(true);
        }
        else if (this.m_Target.m_Contact)
        {
            this.m_TargetObj.SetActive(false);
            this.m_TargetObj2.SetActive(true);
        }

    }

    void CameraCheck()
    {
        // Any camera ID other than 0 resets the UI and finishes the step.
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

    void MoveCheck2()
    {
        // Both must hold: a ResultBrige count of at least 2 and contact with the target. For
        // example, a count of 1 with contact keeps waiting.
        if (this.m_Result.m_Count >= 2 && this.m_Target.m_Contact)
        {
            this.m_Finish = true;
        }
    }

    void AttackCheck()
    {
        if (WeaponMgr.Instance.m_CurGun != null)
        {
            this.m_Finish = true;
            this.m_TargetObj.SetActive(false);
        }
    }

void AttackCheck2()
    {
        // After the first kill, the area's m_DestroyObj is destroyed. Once it is gone, Unity's
        // null check stops further Destroy calls.
        if (GameUI.Instance.m_Kills>0 && this.m_Area.m_DestroyObj)
        {
            Destroy(this.m_Area.m_DestroyObj.gameObject);
        }

        // A count of 3 or more finishes the step and hides the whole tutorial panel.
        if (this.m_Result.m_Count >= 3)
        {
            this.m_Finish = true;
            this.m_Tutorial.gameObject.SetActive(false);
        }
    }

}
