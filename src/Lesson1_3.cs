/*
 * Third tutorial scene. A 6-second camera animation step finishes by timer. The zombie-attack step
 * then shows the Next button, cover and target with no per-update check, and eEnd hides the
 * tutorial UI.
 */
using UnityEngine;

public class Lesson1_3 : Lesson
{
    private enum eLesson : int
    {
        eMission = 0,
        eCamerMove,
        eZombieAttack,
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
        
    }

    public override void Learn(int lessonID)
    {
        this.m_LessonID = lessonID;

        if (lessonID == (int)eLesson.eCamerMove)
        {
            this.time = 6;
            this.m_Ani.SetBool("IsTutorial3", true);
            this.m_CoverImg.gameObject.SetActive(false);
            this.m_NextBtn.gameObject.SetActive(false);
        }
        else if (lessonID == (int)eLesson.eZombieAttack)
        {
            this.m_CoverImg.gameObject.SetActive(true);
            this.m_NextBtn.gameObject.SetActive(true);
            this.m_TargetObj.SetActive(true);
        }
        else if (lessonID == (int)eLesson.eEnd)
        {
            this.m_Tutorial.gameObject.SetActive(false);
        }
    }

    
    void MoveCheck()
    {
        // Example: time starts at 6 and reaches 0 after about 6 seconds of updates; the animator
        // is then disabled and m_Finish set.
        this.time -= Time.deltaTime;
        if (this.time <= 0)
        {
            this.m_Ani.enabled = false;
            this.m_Finish = true;
        }
    }
}
