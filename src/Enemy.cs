/*
 * Drives one pooled zombie on top of AIAction. Awake picks a body and texture and caches
 * components. Each OnEnable resets per-spawn state, picks an animation layer and starts
 * UpdateCoroutine. Every tick, that loop fades the hit tint, holds the zombie during TheaterMgr
 * playback, runs AIUpdate, turns toward an attack target and pulls the body into the player's
 * assassination pose. m_Stop is the shared gate: while it is set, state changes, collisions,
 * triggers, damage and attack events are ignored. A knife hit during the player's assassination
 * starts the kill, and AnimationEvent relays its finish and blood effect back here.
 */
using UnityEngine;
using System.Collections;

public class Enemy : AIAction 
{	
    public AudioClip m_KnifeSound;

//기본---------------------------------------------------------------------------
    private Hide m_Hide;
    private HitEffect m_Effect;
    private EnmeyHpBar m_HpBar;
    private EnemyDropItem m_DropItem;
    private LongAttack m_LongAttack;

    /// <summary>
    /// When false, AnimationLayer always uses layer 1, so this zombie never gets the crawling layer
    /// 3.
    /// </summary>
    public bool m_CrawlLayer = true;

    WaitForSeconds coroutingWait = new WaitForSeconds(0.001f);	

//멈췄을 때
    private bool m_Stop;
    private float m_StopTime;

//암살-----------------------------------------------------------------------------
    public Transform m_AssassinEffect;
    private bool m_Assassination;
    //암살시 좀비 위치
    Transform m_AssassinPos;

//맵 아이콘------------------------------------------------------------------------
    private KGFMapIcon m_Icon;
    
//----------------------------------------------------
//맞을 때
    private Material m_ModelMat;
    private Color m_OrginColor;
    private float m_DamageTime;
    private DamageNumber m_Dmg;

//총, Renderer 선택해서 비활성
    private MeshRenderer m_MeshRenderer;
//---------------------------------------------------------------

	void Awake ()
	{
        RandomEnemy();
        Init();
        m_Effect = GetComponent<HitEffect>();
        m_DropItem = GetComponent<EnemyDropItem>();
        m_LongAttack = GetComponent<LongAttack>();
        m_Icon = transform.FindChild("MapIcon").GetComponent<KGFMapIcon>();
        m_Dmg = GetComponentInChildren<DamageNumber>();   

        GameObject player = GameObject.FindGameObjectWithTag("TAG_PLAYER");
        if (player != null)
        {
            m_Player = player.transform;
        }

        m_Sensor = transform.FindChild("Sensor");
        // The Hide child starts inactive and is shown only when a MELTY_ZOMBIE dies while the
        // player's Hide skill is active.
        if (GetComponentInChildren<Hide>())
        {
            m_Hide = GetComponentInChildren<Hide>();
            m_Hide.gameObject.SetActive(false);
        }
	}

    void Start()
    {
        // Counts this zombie in the UI; a death in OnDamage or OnEventAssassinationFinish
        // subtracts it again.
        GameUI.Instance.SetZombieNumber(1);
        // Start runs after the first OnEnable, so m_Crawl already reflects the layer chosen there,
        // and crawlers keep their sensor off.
        if (!m_Crawl)
        {
            m_Sensor.gameObject.SetActive(true);
        }
    }

    //애니메이션 레이어 정하기
    void AnimationLayer()
    {
        if (m_Ani == null)
        {
            m_Ani = GetComponentInChildren<Animator>();
        }
        if (m_Icon == null)
        {
            m_Icon = transform.FindChild("MapIcon").GetComponent<KGFMapIcon>();
        }

        // Any layer index from 0 to layerCount - 1 can come up; with four layers, 3 is possible
        // and makes this a crawler.
        m_AniLayer = UnityEngine.Random.Range(0, m_Ani.layerCount);

        if (!m_CrawlLayer)
        {
            m_AniLayer = 1; //Normal
        }

        // Layer 3 sets the zombie up as a crawler: sensor off, smoke stopped, m_WaitTime of 1000
        // with m_bWait set, and m_Crawl set, which also stops OnCollisionEnter from handling
        // obstacles and the knife. The map icon is not switched on in this branch.
        if (m_AniLayer == 3)
        {
            m_Sensor.gameObject.SetActive(false);
            m_BurnoutSmoke.Stop();
            m_WaitTime = 1000;
            m_bWait = true;
            m_Crawl = true;
        }
        else
        {
            m_Icon.gameObject.SetActive(true);
        }

        m_Ani.SetLayerWeight(m_AniLayer, 1);
    }

    void OnEnable()
    {
        // Pooled objects are re-enabled, so the per-spawn flags and the target are reset here;
        // m_PreTarget becomes the position CreateObject set just before activation.
        m_Crawl = false;
        m_PreTarget = transform.position;
        m_bWait = false;
        m_Stop = false;
        m_TargetType = eTargetType.Null;
        m_AIState.m_Target = null;
        GetComponent<CapsuleCollider>().enabled = true;
        if (m_NvAgent == null)
        {
            m_NvAgent = GetComponent<UnityEngine.NavMeshAgent>();
        }
        m_NvAgent.enabled = true;
        if (m_Player == null)
        {
            GameObject player = GameObject.FindGameObjectWithTag("TAG_PLAYER");
            if (player != null)
            {
                m_Player = player.transform;
            }
        }

        // An EAT state is kept across re-enabling; any other state restarts as IDLE.
        if (m_AIState.m_AniState != AIData.eAniState.EAT)
        {
            m_AIState.m_AniState = AIData.eAniState.IDLE;
        }

        Transform hpPos = transform.FindChild("HPBarPos/Canvas/EnemyHp_Panel");
        if (hpPos)
        {
            m_HpBar = hpPos.GetComponent<EnmeyHpBar>();
            m_HpBar.SetHp((int)m_AIState.m_HP);
        }

        // Chosen on every enable, after the reset above, because it may set m_Crawl and m_bWait
        // again.
        AnimationLayer();

        Coroutine();
        StartCoroutine("UpdateCoroutine");
    }

    //시체 4가지 중 하나를 랜덤으로 Active
    void RandomEnemy()
    {
        // Only ZOMBIE gets a random body and texture, and so only ZOMBIE has m_ModelMat, which the
        // hit tint needs.
        if (m_AIState.m_Type == AIData.eType.ZOMBIE)
        {
            int Random = UnityEngine.Random.Range(0, 3);
            Transform model = transform.FindChild("Model");
            Transform child = model.GetChild(Random);
            child.gameObject.SetActive(true);

            Transform ani = child.FindChild("zombie");

            string path = "Texture/";

            // Range(0, 3) picks body 0, 1 or 2. For example, Random 1 and Ran 4 build
            // "Texture/ZN_Female4". Fat uses 1-3, Female 1-5 and Male 1-4, since the upper bound
            // is excluded.
            if (Random == 0)
            {
                int Ran = UnityEngine.Random.Range(1, 4);
                path += "ZN_Fat" + Ran.ToString();
            }
            if (Random == 1)
            {
                int Ran = UnityEngine.Random.Range(1, 6);
                path += "ZN_Female" + Ran.ToString();
            }
            if (Random == 2)
            {
                int Ran = UnityEngine.Random.Range(1, 5);
                path += "ZN_Male" + Ran.ToString();
            }

            // Renderer.material gives this renderer its own material instance, so the texture and
            // later tint affect only this zombie.
            m_ModelMat = ani.GetComponent<Renderer>().material;
            m_ModelMat.mainTexture = Resources.Load(path) as Texture;
        }
    }

    IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            yield return coroutingWait;

            // Counts down the tint set by DamageBlink; the tick on which it reaches zero sets the
            // colour to black.
            if(m_DamageTime > 0)
            {
                m_DamageTime -= Time.deltaTime;
                if (m_DamageTime <= 0)
                {
                    m_ModelMat.color = new Color(0, 0, 0);
                }
            }

            //TheaterMgr
            if (!m_IsTargetBase && TheaterMgr.Instance.IsPlaying())
            {
                // Base-targeting zombies keep moving during theater playback; others get 0.5 s
                // refreshed every tick, so they resume half a second after playback ends.
                m_StopTime = 0.5f;
                m_Stop = true;
                if (m_NvAgent.isOnNavMesh)
                {
                    m_NvAgent.Stop();
                }
            }

            //TheaterMgr 멈추는 시간 설정
            if (m_StopTime > 0)
            {
                m_StopTime -= Time.deltaTime;
                // An assassination sets m_Stop without starting this timer;
                // OnEventAssassinationFinish is what clears that stop.
                if (m_StopTime <= 0)
                {
                    m_Stop = false;
                    if (m_NvAgent.isOnNavMesh)
                    {
                        m_NvAgent.Resume();
                    }
                }
            }

            if (!m_Stop)
            {
                // Only AIUpdate is skipped while stopped; the facing and assassination steps below
                // still run.
                AIUpdate();
            }

//공격 할 때 쳐다보기
            if (m_AIState.m_AniState == AIData.eAniState.ATTACK && m_AIState.m_Target)
            {
                // A destroyed target is skipped, as CheckDistance does.
                Quaternion rot = Quaternion.LookRotation(m_AIState.m_Target.position - transform.position);
                // Turns a share of 7 × deltaTime toward the target each tick, e.g. about 0.12 at
                // 60 fps.
                transform.rotation = Quaternion.Slerp(transform.rotation, rot, 7 * Time.deltaTime);
            }
            //암살 위치로 이동
            if (m_Assassination)
            {
                PlayerController player = m_CtrlMgr.m_CurPlayer;
                if(player && !player.m_Assassination)
                {
                    m_Assassination = false;
                }
                transform.rotation = m_AssassinPos.rotation;
                // Takes the pose's rotation at once and closes 10 × deltaTime of the remaining
                // distance per tick.
                transform.position = Vector3.Lerp(transform.position, m_AssassinPos.position, 10 * Time.deltaTime);
            }
        }
    }

    protected override void CheckState(int state, Vector3 targetPos)
    {
        // Ignored while stopped, so a caller that stops the zombie must issue its state first.
        if(!m_Stop)
        {
            Action(state, targetPos);

            //좀비 맵아이콘 추적, 경계, 걷기
            if (m_Icon)
            {
                // Every state keeps the map icon visible; it blinks only for ATTACK, TRACE and
                // FINDRUN.
                if (state == (int)AIData.eAniState.ATTACK || state == (int)AIData.eAniState.TRACE || state == (int)AIData.eAniState.FINDRUN)
                {
                    m_Icon.gameObject.SetActive(true);
                    m_Icon.SetIsBlinking(true);
                }
                else
                {
                    m_Icon.gameObject.SetActive(true);
                    m_Icon.SetIsBlinking(false);
                }
            }
        }
    }

    //벽과 부딪혔을 때
    private void OnCollisionEnter(Collision coll)
    {
        if (!m_Stop && !m_Crawl)
        {
            CollisionObstacle(coll);

            if (coll.collider.CompareTag("TAG_KNIFE"))
            {
                PlayerController player = coll.transform.GetComponentInParent<PlayerController>();
                // A knife hit only starts an assassination while the player is assassinating and
                // this zombie is still IDLE or WALK.
                if (player.m_Assassination)
                {
                    if (m_AIState.m_AniState == AIData.eAniState.IDLE || m_AIState.m_AniState == AIData.eAniState.WALK)
                    {
                        m_Audio.PlayOneShot(m_ZombieSound);

                        Destroy(m_Sensor.gameObject);
                        m_Assassination = true;
                        // Issued before m_Stop is set, since CheckState ignores everything once
                        // stopped.
                        CheckState((int)AIData.eAniState.ASSASSINATION, Vector3.zero);
                        // UpdateCoroutine pulls the body toward this child of the player from the
                        // next tick.
                        m_AssassinPos = player.transform.Find("AssassinationPos");
                        m_Stop = true;

                        if (m_IsAlert)
                        {
                            AIAction.m_AlertZombieNum--;
                        }
                    }
                }
            }
        }
    }

    //암살 끝나고 끝내기
    public void OnEventAssassinationFinish()
    {
        // Reached through AnimationEvent.OnEventAssassination. It clears the stop and the pull,
        // schedules the body's destruction after 15 seconds and counts the kill.
        m_Stop = false;
        m_Assassination = false;

        string path = string.Empty;
        if(m_AIState.m_Type == AIData.eType.ZOMBIE)
        {
            path = "Zombie";
        }
        else if(m_AIState.m_Type == AIData.eType.MELTY_ZOMBIE)
        {
            path = "MeltyZombie";
        }
        else if(m_AIState.m_Type == AIData.eType.TYRANT_ZOMBIE)
        {
            path = "TyrantZombie";
        }
        else if(m_AIState.m_Type == AIData.eType.REAPER_ZOMBIE)
        {
            path = "ReaperZombie";
        }

        Destroy(gameObject, 15.0f);

        transform.position = transform.position;
        transform.rotation = transform.rotation;

        if (m_AIState.m_Type == AIData.eType.MELTY_ZOMBIE)
        {
            if (PlayerStats.Instance.GetSkillActive("Hide"))
            {
                m_Hide.gameObject.SetActive(true);
            }
        }

        GameUI.Instance.SetKills(1);
        GameUI.Instance.SetZombieNumber(-1);
    }

    //플레이어 시야에 들어 왔을 때
    void OnTriggerEnter(Collider coll)
    {
        if (!m_Stop)
        {
            TriggerPlayer(coll);
        }
    }

    //플레이어 시야에 들어있을 때
    void OnTriggerStay(Collider coll)
    {
        if (!m_Stop)
        {
            TriggerStay(coll);
        }
    }

    //대미지
    void OnDamage(object[] par)
    {
        if (m_Stop || m_AIState.m_AniState == AIData.eAniState.DIE || m_AIState.m_AniState == AIData.eAniState.DOWN)
        {
            return;
        }

        // par must hold, in order, a float damage, a Vector3 hit point, an attacker Transform, an
        // int target type, an int type and a float dmg; unboxing throws InvalidCastException if,
        // for example, slot 0 holds a boxed int.
        float damage = (float)par[0];

        Vector3 hitPoint = (Vector3)par[1];

        Transform attacker = (Transform)par[2];
        AIAction.eTargetType targetType = (AIAction.eTargetType)(int)par[3];

        int type = (int)par[4];
        float dmg = (float)par[5];
        
        // The inherited Damage call runs first; the death check below reads m_HP after it.
        Damage(attacker, damage, targetType, type);

        if (m_Crawl ||  m_AIState.m_AniState == AIData.eAniState.EAT)
        {
            hitPoint.y -= 2;
        }

        if (m_Effect)
        {   
            m_Effect.Effect(hitPoint, AIAction.m_Player);
        }

        if (m_Dmg)
        {
            // DamageNumber's result replaces damage, so the bar shrinks by the number it returns
            // rather than by the raw value.
            damage = m_Dmg.Damage((int)damage, (int)dmg, false);
        }
        
        m_HpBar.SetFillAmout(-(int)damage);

        // Death bookkeeping: the sensor is removed, the map icon is scaled to 0, the kill and
        // zombie counters are updated and the drop is handled at this transform.
        if (m_AIState.m_HP <= 0)
        {
            if (m_Sensor)
            {
                Destroy(m_Sensor.gameObject);
            }

            m_Icon.itsDataMapIcon.itsIconScale = 0;
            GameUI.Instance.SetKills(1);
            GameUI.Instance.SetZombieNumber(-1);
            m_DropItem.DropItem(transform);
            
            if (m_AIState.m_Type == AIData.eType.MELTY_ZOMBIE)
            {
                if (PlayerStats.Instance.GetSkillActive("Hide"))
                {
                    m_Hide.gameObject.SetActive(true);
                }
            }
        }
    }

    void DamageBlink() 
    {
        // Only ZOMBIE has m_ModelMat from RandomEnemy; UpdateCoroutine sets the colour to black
        // after 0.5 s.
        if (m_AIState.m_Type == AIData.eType.ZOMBIE)
        {
            m_DamageTime = 0.5f;
            m_ModelMat.color = Color.white;
        }
    }

    public void OnEventAttack()
    {
        if (!m_Stop)
        {  
            // Relayed by AnimationEvent.OnEventAttack; the int power becomes the projectile's
            // AttackCollision.m_Power.
            m_LongAttack.Attack(transform, AIAction.m_Player, m_AIState.m_Power);
        }
    }

    //암살 검에 피 나타남
    public void OnEventAssassinationEffect()
    {
        if (m_Effect)
        {
            m_Audio.PlayOneShot(m_KnifeSound);
            m_Effect.Effect(m_AssassinEffect.position, AIAction.m_Player);
        }
    }
}
