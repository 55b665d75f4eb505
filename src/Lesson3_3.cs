/*
 * The animation bool and its duration come from the inspector. They are followed by a survivor-kit
 * step that grants the Assassin skill and reacts each time the target is touched.
 */
using UnityEngine;

public class Lesson3_3 : Lesson
{
    /// <summary>
    /// Name of the animator bool set to true in the eCamerMove step; it should name a parameter on
    /// the camera animator.
    /// </summary>
    public string m_AniNmae = null;
    /// <summary>
    /// Length in seconds of that step; at 0 the step finishes on the first update.
    /// </summary>
    public float m_AniTime = 0.0f;

    private enum eLesson : int
    {
        eMission = 0,
        eCamerMove,
        eFindSurvivarKit,
        eEnd,
    };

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
        if (this.m_LessonID == (int)eLesson.eCamerMove)
        {
            MoveCheck();
        }
        else if (this.m_LessonID == (int)eLesson.eFindSurvivarKit)
        {
            FindItem();
        }
    }

    public override void Learn(int lessonID)
    {
        this.m_LessonID = lessonID;

        if (lessonID == (int)eLesson.eCamerMove)
        {
            this.time = this.m_AniTime;
            this.m_Ani.SetBool(this.m_AniNmae, true);
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);
        }
        else if (lessonID == (int)eLesson.eFindSurvivarKit)
        {
            TutorialSkill("Assassin", "3");
            this.m_TutorialPanel.gameObject.SetActive(false);
            this.m_CoverImg.gameObject.SetActive(false);
        }
    }

    void MoveCheck()
    {
        this.time -= Time.deltaTime;
        if (this.time <= 0)
        {
            this.m_Ani.enabled = false;
            this.m_Finish = true;
        }
    }

    private void FindItem()
    {
        if (this.m_TargetObj)
        {
            if (this.m_Target.m_Contact)
            {
                // Clearing the contact flag makes the sound and hiding happen once per contact
                // rather than on every update. This step never sets m_Finish.
                this.m_Target.m_Contact = false;
                SoundMgr.Instance.GetItem();
                this.m_TargetObj.SetActive(false);
            }
        }
    }
}
