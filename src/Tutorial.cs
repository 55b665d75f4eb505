/*
 * Steps through a tutorial whose steps are the Lesson components on the children of "Data", with
 * the lesson ID used as the child index. Start shows step 0. Each frame, Update passes control to
 * the current lesson until its m_Finish is set, then moves on automatically through OnClickNext.
 * Next and Prev clamp the index to the existing children. The title and body text are taken from
 * the lesson in the system language.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class Tutorial : MonoBehaviour {
    /// <summary>
    /// The index of the current step among Data's children.
    /// </summary>
    int m_LessonID = 0;
    Text m_BodyText = null;
    Text m_TitleText = null;   
    Animator m_Ani = null;

    public System.Collections.Hashtable m_Table = new System.Collections.Hashtable();
    Transform m_DataRoot = null;
    Lesson m_Data = null;

    void Start()
    {
        Transform title = transform.FindChild("Image/Title/Text");
        if (title) 
            m_TitleText = title.GetComponent<Text>();

        Transform body = transform.FindChild("Image/BodyText");
        if (body) 
            m_BodyText = body.GetComponent<Text>();
              
        m_DataRoot = transform.FindChild("Data");
        m_Ani      = GetComponent<Animator>();        
        SetTutorialText(0);
    }

    void Update()
    {
        // m_Data stays null until SetTutorialText finds a Lesson on the chosen child.
        if (m_Data)
        {
            if (m_Data.m_Quit)
            {
                // Quit also forces FadeIn on, so the panel is shown while quitting.
                m_Ani.SetBool("FadeIn", true);
                m_Ani.SetBool("Quit", true);
            }
            else
            {
                m_Ani.SetBool("Quit", false);
            }

            if (m_Data.m_Finish == false)
            {
                m_Data.UpdateLesson();
            }
            else
            {
                // Finishing goes to the next step; on the last step the index clamps, so the same
                // step is loaded and Learn runs on it again.
                OnClickNext();
            }
        }
    }

    //--------------------------------------------------------
    void SetTutorialText(int lessonID)
    {        
        // GetChild throws for an index outside the child range, so callers clamp lessonID before
        // calling.
        Transform tr = m_DataRoot.GetChild(lessonID);
        if (tr)
        {
            m_Data = tr.GetComponent<Lesson>();
           
            if (m_Data)
            {                
                // Korean keeps the font set in the scene; the other branches create a size-26 OS
                // font on every call.
                if (GameDefine.SysLanguage == SystemLanguage.Korean)
                {
                    m_TitleText.text = m_Data.m_TitleText;
                    m_BodyText.text  = m_Data.m_BodyText;
                }
                else if (GameDefine.SysLanguage == SystemLanguage.Japanese)
                {
                    m_TitleText.text = m_Data.m_TitleTextJap;
                    m_BodyText.text = m_Data.m_BodyTextJap;
                    m_BodyText.font = Font.CreateDynamicFontFromOSFont("ZOMBIFIED", 26);
                   
                }
                else if (GameDefine.SysLanguage == SystemLanguage.Chinese)
                {
                    m_TitleText.text = m_Data.m_TitleTextChi;
                    m_BodyText.text = m_Data.m_BodyTextChi;
                    m_BodyText.font = Font.CreateDynamicFontFromOSFont("ZOMBIFIED", 26);
                    
                }
                else
                {                    
                    m_TitleText.text = m_Data.m_TitleTextEng;
                    m_BodyText.text  = m_Data.m_BodyTextEng;
                    m_BodyText.font = Font.CreateDynamicFontFromOSFont("OptimusPrincepsSemiBold", 26);
                    
                }
                               
            }
        }        
    }

    public void OnClickNext()
    {
        SoundMgr.Instance.InventoryOpen();
        
        // Reset runs on the step being left, before m_Data is replaced.
        m_Data.Reset();
        m_Ani.SetBool("FadeIn", false);
        
        m_LessonID++;
        // With 5 steps, moving past index 4 gives 5, which clamps back to 4.
        if (m_LessonID >= m_DataRoot.childCount)
        {
            m_LessonID = m_DataRoot.childCount - 1;
        }

        SetTutorialText(m_LessonID);
        // Learn runs on the newly loaded step with its own ID.
        m_Data.Learn(m_LessonID);
    }

    public void OnClickPrev()
    {
        // As with Next, Reset runs on the step being left: the Next button it hid comes back.
        m_Data.Reset();
        m_LessonID--;
        // Prev does not call Learn, so going back only changes the shown text and the lesson that
        // Update runs.
        if (m_LessonID <= 0)
        {
            m_LessonID = 0;
        }
        
        SetTutorialText(m_LessonID);       
    }    
}
