/*
 * Runs a tutorial lesson that plays a named camera animation for m_MoveTime seconds. When the time
 * is up it stops the animator and sets m_Finish so the tutorial moves on. Its end step only hides
 * the tutorial object.
 */
using UnityEngine;

public class LessonMove : Lesson {
	
    enum eLesson { eMission, eCamerMove, eEnd }
    public float m_MoveTime = 0;

    private float time = 0;
    private ResultBrige m_Result = null;
    private GameManager m_GameMgr = null;
    public string m_strAni;

    void Start () 
    {	
        GameObject go = GameObject.Find("AllClear");
        if (go)m_Result = go.GetComponent<ResultBrige>();

        m_GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
	}
	
	override public void UpdateLesson()
    {
        if (m_LessonID == (int)eLesson.eCamerMove)
        {
            MoveCheck();
        }       
    }

    override public void Learn(int lessonID)
    {
        m_LessonID = lessonID;

        if (lessonID == (int)eLesson.eCamerMove)
        {
            // The timer starts at the animation length; the cover and Next button are hidden so
            // the step cannot be skipped while the camera moves.
            time = m_MoveTime;
            m_Ani.SetBool(m_strAni, true);
            m_CoverImg.gameObject.SetActive(false);
            m_NextBtn.gameObject.SetActive(false);           
        }
        else if (lessonID == (int)eLesson.eEnd)
        {
            m_Tutorial.gameObject.SetActive(false);            
        }
    }

    //------------------------------------------------------------------
    void MoveCheck()
    {
        // Counts down by frame time, so a 2-second move finishes on the first frame after 2
        // seconds have passed.
        time -= Time.deltaTime;
        if (time <= 0)
        {
            m_Ani.enabled = false;
            m_Finish = true;
        }
    }   
}
