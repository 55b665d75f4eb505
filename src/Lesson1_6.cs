/*
 * Sixth tutorial scene: a single 9-second camera animation step driven by IsTutorial6, then eEnd
 * disables the animator and hides the tutorial.
 */
using UnityEngine;

public class Lesson1_6 : Lesson
{
    private enum eLesson : int
    {
        eMission = 0,
        eCamerMove,
        eEnd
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
    }

    public override void Learn(int lessonID)
    {
        this.m_LessonID = lessonID;
        if (lessonID == (int)eLesson.eCamerMove)
        {
            this.time = 9;
            this.m_Ani.SetBool("IsTutorial6", true);
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);
        }
        else if (lessonID == (int)eLesson.eEnd)
        {
            this.m_Ani.enabled = false;
            this.m_Tutorial.gameObject.SetActive(false);
        }
    }

    void MoveCheck()
    {
        // Only the countdown finishes the step; the animator keeps running until eEnd.
        this.time -= Time.deltaTime;
        if (this.time <= 0)
        {
            this.m_Finish = true;
        }
    }

}
