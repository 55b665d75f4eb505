/*
 * Fifth tutorial scene with two 9-second timed steps. The first sets the IsTutorial5 animation and
 * the second clears it, and both finish through the same MoveCheck countdown. eEnd disables the
 * animator and hides the tutorial.
 */
using UnityEngine;

public class Lesson1_5 : Lesson
{
    private enum eLesson : int
    {
        eMission = 0,
        eCamerMove,
        eNewZombie,
        eAttack,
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
        else if (this.m_LessonID == (int)eLesson.eNewZombie)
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
            this.m_Ani.SetBool("IsTutorial5", true);
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);
        }
        else if (lessonID == (int)eLesson.eNewZombie)
        {
            // Resets the countdown to 9, because MoveCheck left it at zero or below at the end of
            // the previous step.
            this.time = 9;
            this.m_Ani.SetBool("IsTutorial5", false);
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
        // Only the countdown finishes these steps; the animator stays enabled until eEnd.
        this.time -= Time.deltaTime;
        if (this.time <= 0)
        {
            this.m_Finish = true;
        }
    }

}
