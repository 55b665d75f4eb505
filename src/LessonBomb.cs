/*
 * Runs one tutorial lesson in steps chosen by Learn's ID. In the camera step it starts a named
 * animator bool and counts m_AniTime down each frame, then stops the animator and sets m_Finish.
 * The end step hides the tutorial panel and cover. From then on, each frame it hides the target
 * once contact is made and calls the result screen's Finish when no zombies remain and at least
 * three survivors are left. Step 0 (eMission) has no action here.
 */
using UnityEngine;

public class LessonBomb : Lesson {
    enum eLesson { eMission, eCamerMove, eEnd }

    private float m_Time = 0;
    public string m_CameraAni;
	public float m_AniTime = 0;	
	
    private ResultBrige m_Result = null;
    private GameManager m_GameMgr = null;
	// Use this for initialization
	void Start () {
	
        GameObject go = GameObject.Find("AllClear");
        if (go) m_Result = go.GetComponent<ResultBrige>();

        m_GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
	}

    override public void UpdateLesson()
    {
        if (m_LessonID == (int)eLesson.eCamerMove)
        {
            MoveCheck();
        }
        else if (m_LessonID == (int)eLesson.eEnd)
        {
            AllEnemyDie();
        }
    }

    override public void Learn(int lessonID)
    {
        m_LessonID = lessonID;

        if (lessonID == (int)eLesson.eCamerMove)
        {
            // The countdown starts at the animation length, so m_AniTime should match the clip set
            // by m_CameraAni.
            m_Time = m_AniTime;
            m_Ani.SetBool(m_CameraAni, true);
            m_CoverImg.gameObject.SetActive(false);
            m_NextBtn.gameObject.SetActive(false);           
        }
        else if (lessonID == (int)eLesson.eEnd)
        {
            m_TutorialPanel.gameObject.SetActive(false);
            m_CoverImg.gameObject.SetActive(false);   
        }
    }

    //------------------------------------------------------------------
    void MoveCheck()
    {
        // When m_Time reaches zero, m_Finish lets the tutorial move on; this runs only while the
        // camera step is current.
        m_Time -= Time.deltaTime;
        if (m_Time <= 0)
        {
            m_Ani.enabled = false;
            m_Finish = true;
        }
    }

    //------------------------------------------------------------------
    void AllEnemyDie()
    {
        // The target object is hidden on the first frame its contact flag is set and stays hidden.
        if (m_TargetObj && m_Target.m_Contact)
        {
            m_TargetObj.SetActive(false);            
        }

        if (GameUI.Instance.m_ZombieNum <= 0)
        {
            int survivor = GameUI.Instance.m_Survivor;
            // Finish is called every frame while both conditions hold, not once.
            if (survivor >= 3)
            {
                m_Result.Finish();
            }
        }
    }
}
