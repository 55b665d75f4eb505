/*
 * Runs a 6-second camera animation step, then an end step. The end step hides the tutorial panel
 * and, on each update, checks for cleared zombies and enough survivors before calling
 * ResultBrige.Finish.
 */
using UnityEngine;

public class Lesson1_4 : Lesson
{
    private enum eLesson : int
    {
        eMission = 0,
        eCamerMove,
        eBomb,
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
        else if (this.m_LessonID == (int)eLesson.eEnd)
        {
            AllEnemyDie();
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
        else if (lessonID == (int)eLesson.eEnd)
        {
            // Hides only the Image panel and cover, leaving the tutorial object active.
            // m_TutorialPanel must have been found in Awake.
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

    void AllEnemyDie()
    {
        if (this.m_TargetObj && this.m_Target.m_Contact)
        {
            this.m_TargetObj.SetActive(false);
        }

        // Finish is called on every update while no zombies remain and at least 3 survivors are
        // counted. For example, 2 survivors does not trigger it.
        if (GameUI.Instance.m_ZombieNum <= 0)
        {
            int survivorCount = GameUI.Instance.m_Survivor;
            if (survivorCount >= 3)
            {
                this.m_Result.Finish();
            }
        }
    }
}
