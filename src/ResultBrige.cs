/*
 * Marks a safe zone. Characters entering the trigger are flagged as safe and counted; on a
 * survival-kit zone, a kit-carrying character ends the mission at once. When the counted entries
 * reach the survivor total, Finish shows a completion notice. It then polls once a second until
 * the current player is alive, and fills and opens the result panel.
 */
using UnityEngine;
using System.Collections;

public class ResultBrige : MonoBehaviour
{
    ControllerManager m_CtrlMgr;
    public bool m_IsFinish { get; set; }
    /// <summary>
    /// When true, only a character carrying a survival kit finishes the mission here, and nobody is
    /// counted.
    /// </summary>
    public bool m_IsSurvivalKit;
    Timer m_Timer;
    AIAction m_AIAction;
    ResultUI m_ResultUI;

    /// <summary>
    /// Characters counted safe in this zone, compared with GameUI's survivor total.
    /// </summary>
    public int m_Count;
    readonly WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.CHECK_TIME);
    // Use this for initialization

    void Start()
    {
        Transform canvas = GameObject.FindGameObjectWithTag("TAG_GAMEUI").transform;

        m_ResultUI = canvas.FindChild("ResultPanel").GetComponent<ResultUI>();
        this.m_IsFinish = false;
        m_Timer = canvas.FindChild("TimePanel").GetComponent<Timer>();

        m_CtrlMgr = GameObject.FindGameObjectWithTag("TAG_CTRLMGR").GetComponent<ControllerManager>();

    }
    void OnTriggerEnter(Collider coll)
    {
        PlayerController player = coll.GetComponent<PlayerController>();
        // Only characters count (not their sensors or zombies), and one already inside a safe zone
        // is not counted twice.
        if (player == null || player.m_bInSafeZone)
            return;

        int end = GameUI.Instance.m_Survivor;

        if (this.m_IsSurvivalKit && player.m_bSurvivalKit)
        {
            SoundMgr.Instance.BreathScared();
            SoundMgr.Instance.SafeZoneIn();
            coll.GetComponent<PlayerController>().m_bInSafeZone = true;
            Notice noticeUI = GameUI.Instance.m_NoticeUI;
            noticeUI.NoticePlayTime("Safe Zone", 3.0f, 0);
            SoundMgr.Instance.ShowMessage();
            Finish();
        }
        else if (!this.m_IsSurvivalKit)
        {
            if (coll.CompareTag("TAG_PLAYER") || coll.CompareTag("TAG_PEOPLE"))
            {
                SoundMgr.Instance.BreathScared();
                SoundMgr.Instance.SafeZoneIn();
                coll.GetComponent<PlayerController>().m_bInSafeZone = true;
                Notice noticeUI = GameUI.Instance.m_NoticeUI;
                noticeUI.NoticePlayTime("Safe Zone", 3.0f, 0);
                SoundMgr.Instance.ShowMessage();
                m_Count++;
            }
        }

        // Runs after both branches, so with a survivor total of 0 the first qualifying entry
        // finishes even when nothing was counted. With a total of 3, the third counted entry
        // finishes.
        SurvivorCheck(end);
    }

    public void SurvivorCheck(int survivor)
    {
        if (survivor <= m_Count)
        {
            Finish();
        }
    
    }

    public void Finish()
    {
        // Finishes once; a later entry, bomb or lesson check opens no second result.
        if (m_IsFinish) return;
        m_IsFinish = true;
        Notice noticeUI = GameUI.Instance.m_NoticeUI;
        noticeUI.NoticePlayTime("Mission Complete", 3.0f, 0);
        this.StartCoroutine("UpdateCoroutine");
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(1.0f);
            // Results wait while the current player is dead; the loop stops itself once they open.
            if (!this.m_CtrlMgr.m_CurPlayer.m_bDie)
            {
                OpenResult();
                this.StopCoroutine("UpdateCoroutine");
            }
        }
    }

    public void OpenResult()
    {
        // The run's stats are copied before the panel is activated, and its OnEnable starts the
        // timed return to the main scene.
        m_ResultUI.m_Alert = GameUI.Instance.m_Alert;
        m_ResultUI.m_Time = (int)m_Timer.m_CurTime;
        m_ResultUI.m_Kill = GameUI.Instance.m_Kills;
        m_ResultUI.gameObject.SetActive(true);
        Animator anim = m_ResultUI.GetComponent<Animator>();
        anim.SetBool("IsOpen", true);
    }
}
