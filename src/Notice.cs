/*
 * Shows a text notice on an animated panel, either until it is hidden again or for a set time.
 * NoticeUI and NoticePlayTime activate the object and set the animator flag and the text. While
 * the object is active, a coroutine started in OnEnable counts m_EndTime down and deactivates the
 * object when it reaches zero. Deactivation also ends that coroutine until the next activation.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class Notice : MonoBehaviour
{
    protected Animator m_Ani;
    protected Text m_Text;
    /// <summary>
    /// Seconds left before a timed notice hides itself; zero means no countdown is running.
    /// </summary>
    private float m_EndTime;
    Coroutine m_Coroutine;

    readonly WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.UPDATE_TIME);
    protected virtual void Awake()
    {

        // Starts hidden; the first NoticeUI or NoticePlayTime call shows it.
        this.transform.gameObject.SetActive(false);
        Transform notice = this.transform.FindChild("Notice_Panel/UIPanel");
        this.m_Ani = notice.GetComponent<Animator>();
        this.m_Ani.enabled = true;
        this.m_Text = notice.FindChild("Text").GetComponent<Text>();
    }

    void OnEnable()
    {
        this.m_Coroutine = this.StartCoroutine("UpdateCoroutine");
    }

    void OnDisable()
    {
        if (this.m_Coroutine != null)
        {
            this.StopCoroutine("UpdateCoroutine");
        }
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return coroutingWait;

            if (this.m_EndTime > 0.0f)
            {
                this.m_EndTime -= Time.deltaTime;
                if (this.m_EndTime <= 0.0f)
                {
                    this.transform.gameObject.SetActive(false);
                    this.m_EndTime = 0.0f;
                }
            }
        }
    }

    public void NoticeUI(string text, bool visible)
    {
        this.transform.gameObject.SetActive(visible);
        this.m_Ani.SetBool("IsNotice", visible);
        this.m_Text.text = text;
        // Untimed: a countdown left from a timed notice does not hide it.
        this.m_EndTime = 0.0f;
    }
    public void NoticePlayTime(string text, float endTime, int fontSize = 0)
    {
        // Zero selects the default size of 48.
        if (fontSize == 0)
        {
            fontSize = 48;
            
        }

        this.transform.gameObject.SetActive(true);
        this.m_Ani.SetBool("IsNotice", true);
        this.m_EndTime = endTime;
        this.m_Text.text = text;
        this.m_Text.fontSize = fontSize;
    }
}
