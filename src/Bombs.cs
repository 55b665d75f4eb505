/*
 * Runs a timed bomb that is placed like any other Build object. Start looks up the countdown text,
 * its animator and the warning marker, then calls Building to begin placement; BuildComplete shows
 * the countdown. From then on, each external call to UpdateBomb takes the frame time off m_Count
 * and plays a tick whenever the whole-second value changes. When it reaches zero it plays the
 * blast, hits rigidbodies within 10 units and schedules its own destruction. While someone stands
 * in the trigger, OnTriggerStay drives the build progress bar from the current player's m_Build
 * flag.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class Bombs : Build 
{
    /// <summary>
    /// Animator on the countdown text; it is switched on by BuildComplete and off at detonation.
    /// </summary>
    Animator m_CountAni = null;

    public GameObject m_CountObj = null;
    /// <summary>
    /// Must be assigned in the Inspector, because Start reads the explosion particle system from
    /// it.
    /// </summary>
    public GameObject m_BoomObj = null;

    Transform m_Warning = null;

    ControllerManager m_CtrlMgr = null;

    /// <summary>
    /// Seconds left before detonation; Start sets it to 10.
    /// </summary>
    public float m_Count { get; set; }
    public Text m_BombCount { get; set; }

    /// <summary>
    /// Never reset, so once it passes 7 the canvas keeps turning toward the camera on every
    /// interval.
    /// </summary>
    float m_Time = 0f;
    /// <summary>
    /// Starts at 0, so the first countdown frame (m_Count 9.98, truncated to 9) already differs and
    /// plays a tick.
    /// </summary>
    int m_PrevCount = 0;
    /// <summary>
    /// Inspector value copied to the progress bar while the current player is building.
    /// </summary>
    public float m_ProgressSpeed = 0f;

    /// <summary>
    /// One cached wait object, reused on every loop pass instead of a new one each time.
    /// </summary>
    readonly WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.CANVAS_UPDATE_TIME);

    void Start()
    {
        // Fills Build's m_Explosion, which BombExplosion plays.
        m_Explosion = m_BoomObj.GetComponent<ParticleSystem>();

        m_Count = 10f;

        Transform bombCountTransform = transform.FindChild("Canvas/Bomb");
        m_BombCount = bombCountTransform.GetComponent<Text>();
        m_CountAni = bombCountTransform.GetComponent<Animator>();

        m_Warning = transform.FindChild("Warning");

        // The bool result is ignored; base Building refuses only while m_IsColliding is set.
        Building();

        // The scene needs an object tagged TAG_CTRLMGR; OnTriggerStay reads the current player
        // from it.
        m_CtrlMgr = GameObject.FindGameObjectWithTag("TAG_CTRLMGR").GetComponent<ControllerManager>();
    }

    void OnEnable()
    {
        // OnEnable runs before Start, but the loop only needs m_Canvas and m_MainCamera, which
        // Build.Awake has already set.
        StartCoroutine("UpdateCoroutine");
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return coroutingWait;

            // Adds the nominal interval rather than measured time, so this is a count of loop
            // passes in seconds.
            m_Time += GameDefine.CANVAS_UPDATE_TIME;

            if (m_Time >= 7f)
            {
                m_Canvas.LookAt(m_MainCamera);
            }
        }
    }

    void OnDrawGizmos()
    {
    }

    /// <summary>
    /// 폭탄 업데이트
    /// </summary>
    public bool UpdateBomb()
    {
        // 연출중에는 흐름을 타지 않도록 리턴 시킨다.
        if (TheaterMgr.Instance.IsPlaying())
        {
            // The countdown is frozen while a theater sequence plays.
            return false;
        }

        bool isFinish = false;

        // IsActive needs the Text enabled and its object active, so the countdown only runs once
        // BuildComplete has turned them on.
        if (m_BombCount && m_BombCount.IsActive())
        {
            // 카운트
            m_Count -= Time.deltaTime;

            // A tick sounds on each whole-second change, e.g. m_Count 3.01 to 2.99 truncates 3 to
            // 2.
            if (m_PrevCount != (int)m_Count)
            {
                m_PrevCount = (int)m_Count;

                SoundMgr.Instance.Tick();
            }

            m_BombCount.text = ((int)m_Count).ToString();

            // 폭파
            if ((int)m_Count <= 0)
            {
                // Truncation makes detonation happen as soon as m_Count drops below 1, e.g. 0.99
                // truncates to 0.
                SoundMgr.Instance.m_Audio.Stop();
                SoundMgr.Instance.Bomb();

                isFinish = true;

                // Disabling the text makes IsActive false, so later calls skip the block and true
                // is returned only once.
                m_BombCount.enabled = false;
                m_CountAni.enabled = false;

                BombExplosion();

                // The object survives 4 more seconds so the explosion effect can play.
                Destroy(gameObject, 4.0f);
            }
        }

        return isFinish;
    }

    /// <summary>
    /// 폭탄 폭발
    /// </summary>
    void BombExplosion()
    {
        // 이펙트 발동
        m_BoomObj.SetActive(true);

        m_Explosion.Play();

        // 범위 시선
        Collider[] cols = Physics.OverlapSphere(transform.position,10.0f);

        // Only colliders whose own object has a Rigidbody are affected; a body with several
        // colliders in range is handled once per collider.
        foreach (var col in cols)
        {
            Rigidbody rbody = col.GetComponent<Rigidbody>();
			if( rbody != null ){
				// 오브젝트 폭파
				ExplosionObject(rbody);
			}
        }
    }

    /// <summary>
    /// 폭파 시 주변 장애물 파괴
    /// </summary>
    void ExplosionObject(Rigidbody rbody)
    {
        // A zombie takes the damage; a survivor (an NPC too, so it carries AIData as well) dies.
        if (rbody.GetComponent<Enemy>())
        {
            // Positional arguments read by the receiver's OnDamage; their order must match that
            // handler.
            object[] param = new object[6];
            param[0] = 10000.0f;                // 데미지 방어력 무시
            param[1] = Vector3.zero;            // 타격 방향
            param[2] = rbody.transform;         // 타격자 몬스터
            param[3] = 2;                       // 텍스트 데미지
            param[4] = 0;                       // 히트 타입
            param[5] = 100f;                   // 슬로우 데미지 죽어라

            // RequireReceiver makes Unity log an error if the enemy object has no OnDamage method.
            rbody.gameObject.SendMessage("OnDamage", param, SendMessageOptions.RequireReceiver);
        }
        else if(rbody.GetComponent<PlayerController>())
        {
            rbody.GetComponent<PlayerController>().Die();
        }
    }

    /// <summary>
    /// 폭탄 설치
    /// </summary>
    public new bool Building()
    {
        // Hides rather than overrides the base method, so calls through a Build reference go
        // straight to Build.Building; both paths do the same work.
        return base.Building();
    }

    /// <summary>
    /// Completing the build shows the count, which starts the countdown.
    /// </summary>
    public override void BuildComplete()
    {
        // 건설 완료
        base.BuildComplete();

        // Showing the count object and enabling text and animator is what lets UpdateBomb start
        // counting.
        m_CountObj.SetActive(true);
        
        m_BombCount.enabled = true;
        m_CountAni.enabled = true;
        
        m_Warning.gameObject.SetActive(true);
    }

    public void Destroy()
    {
        // Immediate removal, unlike the 4-second delayed destroy after detonation.
        Destroy(gameObject);
    }

    void OnTriggerStay(Collider coll)
    {
        // 연출 중에는 흐름을 타지 않도록 리턴 시킨다.
        if (TheaterMgr.Instance.IsPlaying())
        {
            // Stopping the bar here keeps build progress from advancing during a theater sequence.
            m_ProgressBar.ProgressSpeed = 0f;
            return;
        }

        // Build.Awake sets this flag and Building clears it, so a bomb that has not started
        // building ignores contacts.
        if (!m_IsBuildStop)
        {
            if (coll.CompareTag("TAG_PLAYER") || coll.CompareTag("TAG_PEOPLE"))
            {
                // Checks the controller manager's current player, not the collider that entered.
                PlayerController player = m_CtrlMgr.m_CurPlayer;
                if (!player.m_Build)
                {
                    m_ProgressBar.ProgressSpeed = 0f;

                    if (m_Ani.gameObject.activeSelf)
                        m_Ani.SetBool("IsBuilding", false);

                    if (m_BuildAni)
                        m_BuildAni.SetBool("IsBuild", false);
                }
                else
                {                    
                    // Resets the bar to 100 on every stay frame and then lets it run at
                    // m_ProgressSpeed.
                    m_ProgressBar.Value = 100;
                    m_ProgressBar.ProgressSpeed = m_ProgressSpeed;
                    
                    // 오브젝트 설치 애니
                    if (m_Ani)
                        m_Ani.SetBool("IsBuilding", true);

                    // 오브젝트 설치 애니
                    if (m_BuildAni)
                        m_BuildAni.SetBool("IsBuild", true);
                }                
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (!m_IsBuildStop)
        {
            // Unlike OnTriggerStay, this also reacts to TAG_HIDEZOMBIE.
            if (coll.CompareTag("TAG_PLAYER") || coll.CompareTag("TAG_HIDEZOMBIE") || coll.CompareTag("TAG_PEOPLE"))
            {
                // BuildComplete hides this panel, so leaving the trigger after completion changes
                // nothing.
                if (m_Panel.gameObject.activeSelf)
                {
                    m_ProgressBar.ProgressSpeed = 0;

                    if (m_Ani.gameObject.activeSelf)
                        m_Ani.SetBool("IsBuilding", false);

                    if (m_BuildAni)
                        m_BuildAni.SetBool("IsBuild", false);
                }
            }
        }
    }
}
