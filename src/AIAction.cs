/*
 * Drives a navmesh agent through an animation-state machine shared by zombies (tag TAG_ZOMBIE) and
 * people (tag TAG_PEOPLE). Init must run first, and Coroutine then starts two loops that poll
 * every 0.2 s. AIUpdate must be called once per frame because it counts its timers down with
 * Time.deltaTime. Collision, trigger and damage events come in through CollisionObstacle,
 * TriggerPlayer, TriggerStay and Damage. Every decision is passed to CheckState, which is empty at
 * this level; Action stores a state in AIData and plays it through EnemyAction or PeopleAction. A
 * static count of alerted agents, shared by all instances, turns the minimap alarm on and off.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class AIAction : MonoBehaviour 
{
	/// <summary>
	/// Seconds a DOWN agent waits in CheckDistance before it is sent to DIE, which happens only if
	/// its HP is still at or below zero.
	/// </summary>
	protected const float DIE_TIME = 15.0f;

	/// <summary>
	/// Says what m_AIState.m_Target points at. CheckTargeting uses it to pick the collider to test:
	/// a BoxCollider for Obstacle, a CapsuleCollider for Human. Null means no tracked target.
	/// </summary>
	public enum eTargetType
	{
		Null = 0,
		Human,
		Obstacle
	};

    /// <summary>
    /// When true, Damage still lowers HP but skips the whole retargeting and reaction block.
    /// </summary>
    public bool m_Crawl { get; set; }

    public AudioClip m_ZombieSound3;
    public AudioClip m_ZombieSound2;
    public AudioClip m_ZombieSound;
	public AudioClip m_AudioAlert2;
	public AudioClip m_AudioAlert;
	protected AudioSource m_Audio;
	Vector3 dir;

	public Material m_AlertMat;
	public Material m_DefaultMat;

	/// <summary>
	/// Shared by every instance. This class only reads it, in AIUpdate when the timer has run out
	/// and in TargetBaseCamp with isExposure.
	/// </summary>
	protected static Transform m_Player = null;
	/// <summary>
	/// Shared counter for avoidance priorities. Each agent that reaches Init with priority 0 takes
	/// the current value, and the counter then goes up by one. With three such agents the
	/// priorities are 0, 1 and 2, in Init order.
	/// </summary>
	protected static int m_AvoidanceVal;

	protected int m_AddStun;               // 기절확률로 인한 스킬 추가 비율
	protected bool m_IsStun;                // 기절끼가 있는지?
	[SerializeField]
	public float m_AniDmgTime;              // 피격 애니메이션 시간
	protected int m_AniLayer;
	/// <summary>
	/// Countdown in seconds for the current find or trace. It is refilled from m_FindTime or
	/// m_TraceTime, and when AIUpdate runs it down to zero the agent is sent to MISS.
	/// </summary>
	protected float m_UpdateTime;
	/// <summary>
	/// Pause at a waypoint. It is counted down only while m_bWait is true.
	/// </summary>
	protected float m_WaitTime;
	private float m_CurAniTime;				// 현재 애니메이션 시간
	/// <summary>
	/// When true, NextWayPoint sets the waypoint pause to zero.
	/// </summary>
	protected bool m_IsTargetBase;
	protected eTargetType m_TargetType;
	public AIData m_AIState;
	protected ControllerManager m_CtrlMgr;
	[SerializeField]
	public Transform m_Tr;                  // 순찰 루틴
	protected Timer m_Timer;
	protected Animator m_Ani;
	protected NavMeshAgent m_NvAgent;
	public ParticleSystem m_BurnoutSmoke;
	private AreaManager m_AreaMgr;
	/// <summary>
	/// True while the agent stands idle at a waypoint waiting for m_WaitTime to run out. It also
	/// keeps CheckDistance from calling NextWayPoint again during the pause.
	/// </summary>
	protected bool m_bWait;
    public SafeZone m_SafeZone { get; set; }

	/// <summary>
	/// These cached yield instructions are reused on every loop pass instead of building a new
	/// WaitForSeconds each time.
	/// </summary>
	private WaitForSeconds targetWait = new WaitForSeconds(0.2f);
	private WaitForSeconds aiFind = new WaitForSeconds(0.5f);
	private WaitForSeconds aiMiss = new WaitForSeconds(3.0f);
	private Animator m_AlertAni;
	private Image m_AlertImg;
	/// <summary>
	/// Last walk destination, used to return after a target is lost. Init sets it to the spawn
	/// position. In the MISS branch of CheckDistance, Vector3.zero means there is none, and a
	/// random waypoint is used instead.
	/// </summary>
	protected Vector3 m_PreTarget = Vector3.zero;
    
    /// <summary>
    /// Number of agents currently alerted, across all instances. It goes up in Alert and
    /// ReceiveMsgAlert and down when an alert expires, on MISS, or on death. It is clamped at 0,
    /// and at 0 or below the alarm display is switched off.
    /// </summary>
    public static int m_AlertZombieNum { get; set; }
	/// <summary>
	/// Marker whose material is switched between m_AlertMat and m_DefaultMat. Every use is
	/// null-checked, and it is destroyed when HP reaches zero.
	/// </summary>
	protected Transform m_Sensor;
	protected bool m_IsAlert;
	/// <summary>
	/// Alert countdown. AIUpdate runs it down only when no find or trace countdown is active.
	/// </summary>
	private float m_AlertTime;
	Color m_AlertColor = new Color(0.7f, 0.0f, 0.0f, 0.118f);
	Color m_DefaultColor = new Color(1.0f, 1.0f, 1.0f, 0.118f);

	public int TestID;

	/// <summary>
	/// Requires AIData, NavMeshAgent and AudioSource on this object, an Animator in its children,
	/// and an assigned m_BurnoutSmoke. It also needs objects tagged TAG_GAMEUI (with a TimePanel
	/// child holding a Timer), TAG_AREAMANAGER and TAG_CTRLMGR. If any of these is missing the
	/// lookup throws; only TAG_MINIMAP is optional.
	/// </summary>
	protected void Init() 
	{
		TestID = Random.Range(0, 1000);
		m_PreTarget = this.transform.position;
		m_AIState = this.GetComponent<AIData>();
		m_NvAgent = this.GetComponent<NavMeshAgent>();

		if(m_NvAgent.avoidancePriority == 0)
		{
			m_NvAgent.avoidancePriority = m_AvoidanceVal;	
			m_AvoidanceVal++;
		}

		Transform canvas = GameObject.FindGameObjectWithTag("TAG_GAMEUI").transform;
		m_Timer = canvas.FindChild("TimePanel").GetComponent<Timer>();

		m_Ani = GetComponentInChildren<Animator>();

		// Smoke starts off. Only running states such as TRACE and FINDRUN, and walking people,
		// turn it on.
		m_BurnoutSmoke.Stop();
		
		// 기절 스킬 여부 체크해서 기절 확률 증가
		m_AddStun = SkillData.GetSkill2("Stun");

		if(PlayerStats.Instance.GetSkillActive("Star2"))
		{
			// Worked example: if GetSkill2 returns 10 and Star2 is active, m_AddStun becomes 30.
			// The stun check in Damage then passes for rnd 0..31, which is 32 of its 100 values.
			m_AddStun += 20;
		}
		
		m_IsStun = PlayerStats.Instance.GetSkillActive("Stun1");
		
		m_AreaMgr = GameObject.FindGameObjectWithTag("TAG_AREAMANAGER").GetComponent<AreaManager>();
		m_CtrlMgr = GameObject.FindGameObjectWithTag("TAG_CTRLMGR").GetComponent<ControllerManager>();

		GameObject alertAlram = GameObject.FindGameObjectWithTag("TAG_MINIMAP");
		if(alertAlram)
		{
			m_AlertAni = alertAlram.GetComponent<Animator>();
			m_AlertAni.enabled = false;
            m_AlertImg = alertAlram.transform.FindChild("Canvas/Image").GetComponent<Image>();
		}

		m_Audio = this.GetComponent<AudioSource>();
    }

	/// <summary>
	/// Starts both polling loops. Call it only after Init, because each loop reads m_AIState in its
	/// condition before its first wait.
	/// </summary>
	public void Coroutine()
	{
		StartCoroutine("CheckDistance");
		StartCoroutine("CheckTargeting");
	}

	/// <summary>
	/// Hook for every decision in this class; it takes the state as an int and a target position.
	/// It does nothing here, so the agent only reacts through an override.
	/// </summary>
	protected virtual void CheckState(int state, Vector3 targetPos)
	{

	}

	/// <summary>
	/// Every 0.2 s, drops a target that has been destroyed or whose expected collider is disabled,
	/// then walks back to m_PreTarget. The second half of the loop condition is reached only when
	/// the state is DIE, so the loop runs until the state becomes DIE.
	/// </summary>
	private IEnumerator CheckTargeting()
	{
		while(m_AIState.m_AniState != AIData.eAniState.DIE || m_AIState.m_AniState == AIData.eAniState.DOWN)
		{
			yield return targetWait;

			if(m_TargetType == eTargetType.Obstacle)
			{
				BoxCollider coll = null;
				
				if(m_AIState.m_Target)
				{
					coll = m_AIState.m_Target.GetComponent<BoxCollider>();
				}

				// && binds tighter than ||, so the target is dropped when it is gone, or when it
				// has a BoxCollider that is disabled. A target with no BoxCollider is kept.
				if(m_AIState.m_Target == null || coll && coll.enabled == false)
				{
					CheckState((int)AIData.eAniState.WALK, m_PreTarget);
					m_TargetType = eTargetType.Null;
				}
			}
			else if(m_TargetType == eTargetType.Human)
			{
				CapsuleCollider coll = null;
				
				if(m_AIState.m_Target)
				{
					coll = m_AIState.m_Target.GetComponent<CapsuleCollider>();
				}

				if(m_AIState.m_Target == null || coll && coll.enabled == false)
				{
					CheckState((int)AIData.eAniState.WALK, m_PreTarget);
					m_TargetType = eTargetType.Null;
				}
			}
		}
	}

	/// <summary>
	/// Per-frame work in three parts: the alert countdown and the find/trace countdown (zombies
	/// only), then the waypoint pause (both kinds). DIE and DOWN skip all of it.
	/// </summary>
	protected void AIUpdate()
	{
		if(m_AIState.m_AniState == AIData.eAniState.DIE || m_AIState.m_AniState == AIData.eAniState.DOWN)
		{
			return;
		}

		if(this.tag.Equals("TAG_ZOMBIE"))
		{
			if(m_AIState.m_AniState == AIData.eAniState.DAMAGE)
			{
				// Advances the hit-reaction clock that the DAMAGE branch of CheckDistance compares
				// against m_AniDmgTime.
				m_CurAniTime += Time.deltaTime;
			}

            if (m_AlertTime > 0.0f && m_IsAlert == true && m_UpdateTime <= 0.0f)
            {
                m_AlertTime -= Time.deltaTime;

                if (m_AlertTime <= 0.0f && m_UpdateTime <= 0.0f)
                {
                    m_AlertZombieNum--;
                    m_IsAlert = false;

                    if (m_Sensor != null)
                    {
                        m_Sensor.GetComponent<MeshRenderer>().material = m_DefaultMat;
                    }

                    // This agent was the last one alerted. The counter is clamped to 0, the first
                    // child of the area manager's m_DestroyObj is hidden, the minimap image is
                    // made fully transparent and its animator is stopped. GetChild(0) requires
                    // m_DestroyObj to have at least one child.
                    if (m_AlertZombieNum <= 0)
                    {
                        m_AlertZombieNum = 0;

                        Transform alram = m_AreaMgr.m_DestroyObj.GetChild(0);
                        if (alram)
                        {
                            alram.gameObject.SetActive(false);
                        }

                        if (m_AlertImg != null)
                        {
                            m_AlertImg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                        }

                        if (m_AlertAni)
                        {
                            m_AlertAni.enabled = false;
                        }
                    }
                }
            }

			// When the countdown crosses zero it is pinned at 0 and MISS is sent. CheckDistance
			// then waits 3 s in MISS and walks back. For example, with m_FindTime at 5, MISS comes
			// after about 5 s of frames with no refresh.
			if(m_UpdateTime > 0.0f)
			{
				m_UpdateTime -= Time.deltaTime;

				if(m_UpdateTime <= 0.0f)
				{
                    m_UpdateTime = 0.0f;
                    CheckState((int)AIData.eAniState.MISS, Vector3.zero);
                    
                    if (m_IsAlert)
                    {
                        m_AlertZombieNum--;
                        m_IsAlert = false;
                        
                        if (m_Sensor != null)
                        {
                            m_Sensor.GetComponent<MeshRenderer>().material = m_DefaultMat;
                        }

                        // Same alarm reset as in the alert-countdown block, for when the chase
                        // timer is what ended the alert.
                        if (m_AlertZombieNum <= 0)
                        {
                            m_AlertZombieNum = 0;

                            Transform alram = m_AreaMgr.m_DestroyObj.GetChild(0);
                            if (alram)
                            {
                                alram.gameObject.SetActive(false);
                            }
                            
                            if (m_AlertImg != null)
                            {
                                m_AlertImg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
                            }
                            
                            if (m_AlertAni)
                            {
                                m_AlertAni.enabled = false;
                            }
                        }
                    }
				}
			}
		}

        if (m_bWait == true)
        {
            m_WaitTime -= Time.deltaTime;

            if (m_WaitTime <= 0.0f)
            {
                // Random.Range with ints excludes the upper bound, so values are 1..19. Each of
                // the three sounds has a 1 in 19 chance, and 16 in 19 times nothing plays.
                int sound = Random.Range(1, 20);

                if (sound == 1)
                {
                    m_Audio.PlayOneShot(m_ZombieSound);
                }
                else if (sound == 2)
                {
                    m_Audio.PlayOneShot(m_ZombieSound2);
                }
                else if (sound == 3)
                {
                    m_Audio.PlayOneShot(m_ZombieSound3);
                }

                m_bWait = false;

                // A new destination is picked only if the agent is still idle or walking after the
                // pause. If the timer's m_CurTime is at or below 0, the agent heads for the
                // player.
                if (m_AIState.m_AniState == AIData.eAniState.WALK || m_AIState.m_AniState == AIData.eAniState.IDLE)
                {
                    if(m_Timer.m_CurTime <= 0)
                    {
                        m_PreTarget = m_Player.transform.position;
                    }
                    else if(m_Tr)
                    {
                        // The range is WayPoint1..WayPointN for N children. For example, 4
                        // children give Random.Range(1, 5), which is 1..4. If no child has that
                        // name, the old m_PreTarget is kept.
                        int wayPointID = Random.Range(1, m_Tr.childCount + 1);

                        if (m_Tr.FindChild("WayPoint" + wayPointID.ToString()))
                        {
                            m_PreTarget = m_Tr.FindChild("WayPoint" + wayPointID.ToString()).transform.position;
                        }
                    }

                    CheckState((int)AIData.eAniState.WALK, m_PreTarget);
                }
            }
        }
    }

	/// <summary>
	/// Main 0.2 s decision loop, branching on the stored state. Some branches yield extra time (0.5
	/// s in FIND, 3 s in STANDUP and MISS, 15 s in DOWN), which delays the next check, and they
	/// read the state again after waiting because triggers may have changed it.
	/// </summary>
	private IEnumerator CheckDistance()
	{
		while(m_AIState.m_AniState != AIData.eAniState.DIE)
		{
			yield return targetWait;

			if(m_AIState.m_AniState == AIData.eAniState.TRACE || m_AIState.m_AniState == AIData.eAniState.ATTACK)
			{
				if(m_AIState.m_Target == null)
				{
					continue;
				}

                {
                    // The range is 1..29, so each tick has a 3 in 29 chance of a growl.
                    int sound = Random.Range(1, 30);

                    if (sound == 1)
                    {
                        m_Audio.PlayOneShot(m_ZombieSound);
                    }
                    else if (sound == 2)
                    {
                        m_Audio.PlayOneShot(m_ZombieSound2);
                    }
                    else if (sound == 3)
                    {
                        m_Audio.PlayOneShot(m_ZombieSound3);
                    }
                }
				
				float distance = Vector3.Distance(m_AIState.m_Target.position, this.transform.position);
				
				// Re-issued every tick with the target's current position, so the navmesh
				// destination follows a moving target every 0.2 s.
				if(distance <= m_AIState.m_AttackDis)
				{
                    CheckState((int)AIData.eAniState.ATTACK, m_AIState.m_Target.position);
				}
				else
				{
					CheckState((int)AIData.eAniState.TRACE, m_AIState.m_Target.position);
				}
			}
			else if(m_AIState.m_AniState == AIData.eAniState.WALK || m_AIState.m_AniState == AIData.eAniState.IDLE)
			{
				if (m_NvAgent.isOnNavMesh)
                {
                    // The agent has arrived within 0.2 units and is not already pausing. It then
                    // stays IDLE until AIUpdate finishes the pause.
                    if (m_NvAgent.remainingDistance <= 0.2f && m_bWait == false)
                    {
                        NextWayPoint();
                    }
                }
			}
			else if(m_AIState.m_AniState == AIData.eAniState.FIND)
			{
				yield return aiFind;
				
				// State is checked again after the 0.5 s wait, because the triggers may have moved
				// the agent on to another state in the meantime. The DOWN and STANDUP checks can
				// never fail once the state is FIND. A destroyed target is skipped, as in TRACE.
				if(m_AIState.m_AniState == AIData.eAniState.FIND && m_AIState.m_Target && m_AIState.m_AniState != AIData.eAniState.DOWN && m_AIState.m_AniState != AIData.eAniState.STANDUP)
				{
					CheckState((int)AIData.eAniState.FINDRUN, m_AIState.m_Target.position);
				}
			}
			else if(m_AIState.m_AniState == AIData.eAniState.FINDRUN)
			{
				// Within attack range, FINDRUN becomes TRACE, and the TRACE branch moves to ATTACK
				// on a later tick. Out of range, FINDRUN is re-issued with the fresh position.
				if(m_AIState.m_Target == null)
				{
					continue;
				}

				float distance = Vector3.Distance(m_AIState.m_Target.position, this.transform.position);
				
				if(distance <= m_AIState.m_AttackDis)
				{
					CheckState((int)AIData.eAniState.TRACE, m_AIState.m_Target.position);
				}
				else
				{
					CheckState((int)AIData.eAniState.FINDRUN, m_AIState.m_Target.position);
				}
			}
			else if(m_AIState.m_AniState == AIData.eAniState.DAMAGE)
			{
				// m_CurAniTime is reset when DAMAGE is played and advanced only in AIUpdate. Once
				// it reaches m_AniDmgTime the agent goes back to tracing its target.
				if(m_CurAniTime >= m_AniDmgTime && m_AIState.m_AniState != AIData.eAniState.DOWN && m_AIState.m_AniState != AIData.eAniState.STANDUP)
				{
					CheckState((int)AIData.eAniState.TRACE, m_AIState.m_Target.position);
				}
			}
			else if(m_AIState.m_AniState == AIData.eAniState.STANDUP)
			{
				// After 3 s, moves to FIND unless the agent is down or still standing up. If it is
				// still STANDUP, the next tick waits another 3 s.
				yield return aiMiss;

				if(m_AIState.m_AniState != AIData.eAniState.DOWN && m_AIState.m_AniState != AIData.eAniState.STANDUP)
				{
					CheckState((int)AIData.eAniState.FIND, m_AIState.m_Target.position);
				}
			}
			else if(m_AIState.m_AniState == AIData.eAniState.MISS || m_AIState.m_AniState == AIData.eAniState.RESET)
			{
				// MISS waits 3 s first, while RESET acts at once. In both cases the state is
				// checked again before the agent returns to its patrol.
				if(m_AIState.m_AniState == AIData.eAniState.MISS)
				{
					yield return aiMiss;
				}

				if(m_AIState.m_AniState == AIData.eAniState.MISS || m_AIState.m_AniState == AIData.eAniState.RESET)
				{
					if(m_AIState.m_AniState != AIData.eAniState.DOWN && m_AIState.m_AniState != AIData.eAniState.STANDUP)
					{
                        // Clears any waypoint pause, so AIUpdate does not pick its own destination
                        // over this one.
                        m_bWait = false;

						if(m_PreTarget != Vector3.zero)
						{
                            CheckState((int)AIData.eAniState.WALK, m_PreTarget);
						}
						else if(m_Tr)
						{
							int wayPointID = Random.Range(1, m_Tr.childCount + 1);
							Vector3 target = m_Tr.FindChild("WayPoint" + wayPointID.ToString()).transform.position;

                            CheckState((int)AIData.eAniState.WALK, target);
						}
					}
				}
			}
			else if(m_AIState.m_AniState == AIData.eAniState.DOWN)
			{
				// Waits DIE_TIME. If the agent was revived in the meantime (HP above 0), DIE is
				// skipped.
				yield return new WaitForSeconds(DIE_TIME);

				if(m_AIState.m_HP <= 0.0f)
				{
					CheckState((int)AIData.eAniState.DIE, Vector3.zero);
				}
			}
			else if(m_AIState.m_AniState == AIData.eAniState.EAT)
			{
				// EAT is left through RESET once the animator's IsEat bool has been cleared.
				if(m_Ani.GetBool("IsEat") == false)
				{
					CheckState((int)AIData.eAniState.RESET, Vector3.zero);
				}
			}
		}
	}
	
	/// <summary>
	/// Stops the agent and starts a pause. AIUpdate chooses the next destination when m_WaitTime
	/// runs out. Base-camp agents pause for 0 s; others pause for a random float from 2 to 3 s.
	/// </summary>
	void NextWayPoint()
	{
		m_bWait = true;
        CheckState((int)AIData.eAniState.IDLE, Vector3.zero);
        
		if(m_IsTargetBase)
		{
			m_WaitTime = 0.0f;
		}
		else
		{
			m_WaitTime = Random.Range(2.0f, 3.0f);
		}
	}

	/// <summary>
	/// Physical contact. A zombie touched by a player, person or knife notices it unless a
	/// PlayerController on the object or its parent has m_Assassination set. A person touched by a
	/// zombie or hand flees to one of its last two waypoints.
	/// </summary>
	protected void CollisionObstacle(Collision coll)
	{
		if(m_AIState.m_AniState == AIData.eAniState.DIE || m_AIState.m_AniState == AIData.eAniState.DOWN)
		{
			return;
		}

		if(this.tag.Equals("TAG_ZOMBIE"))
		{
			if(coll.collider.CompareTag("TAG_PLAYER") || coll.collider.CompareTag("TAG_PEOPLE") 
			|| coll.collider.CompareTag("TAG_KNIFE"))
			{
				PlayerController ply = coll.gameObject.GetComponent<PlayerController>();
                PlayerController parent = coll.gameObject.GetComponentInParent<PlayerController>();

				if(ply && ply.m_Assassination)
				{
					return;
				}

                if (parent && parent.m_Assassination)
                {
                    return;
                }

                // Contact alerts only an idle or walking zombie: it moves to FIND with a fresh
                // find countdown. This path does not run the sight check or Alert.
                if (m_AIState.m_AniState == AIData.eAniState.IDLE || m_AIState.m_AniState == AIData.eAniState.WALK)
                {
                    m_UpdateTime = m_AIState.m_FindTime;
                    m_AIState.m_Target = coll.transform;

                    if (m_AIState.m_Target)
                    {
                        CheckState((int)AIData.eAniState.FIND, coll.transform.position);
                    }
                }
			}
		}
		else if(this.tag.Equals("TAG_PEOPLE"))
		{
			if(coll.collider.tag.Equals("TAG_ZOMBIE") || coll.collider.tag.Equals("TAG_HAND"))
			{
				// Tries WayPoint(childCount-1) and then WayPoint(childCount), and takes the first
				// one that is not the current target. With 5 children: a target of WayPoint4 gives
				// WayPoint5, and any other target gives WayPoint4, so repeated hits alternate
				// between the two.
				int last = m_Tr.childCount + 1;
				Transform newTarget = null;
				
				for(int i=last - 2; i<last; i++)
				{
					newTarget = m_Tr.FindChild("WayPoint" + i.ToString());
					
					if(m_AIState.m_Target != newTarget)
					{
						m_AIState.m_Target = newTarget;
						break;
					}
				}
				
				if(newTarget)
				{
					CheckState((int)AIData.eAniState.WALK, newTarget.position);
				}
			}
		}
	}

	/// <summary>
	/// Trigger entry. A zombie may lock onto a finished wall or turret, or notice a human it can
	/// see. A person flees from zombies.
	/// </summary>
	protected void TriggerPlayer(Collider coll)
	{
		if(m_AIState.m_AniState == AIData.eAniState.DIE || m_AIState.m_AniState == AIData.eAniState.DOWN)
		{
			return;
		}

		// A zombie already attacking an obstacle ignores every trigger until that target is
		// dropped.
		if(this.tag.Equals("TAG_ZOMBIE") && m_TargetType == eTargetType.Obstacle && m_AIState.m_AniState == AIData.eAniState.ATTACK)
		{
			return;
		}

		int rnd = Random.Range(0, 100);

		if(this.tag.Equals("TAG_ZOMBIE"))
		{
			if(coll.CompareTag("TAG_DYNAMICWALL") || coll.CompareTag("TAG_TURRET"))
			{
                // rnd is 0..99, so this passes for 31 of 100 values. Whether or not the obstacle
                // is taken, the method returns here. Above 30, control falls through to the human
                // check, which ignores walls and turrets.
                if(rnd <= 30)
				{
					if(coll.CompareTag("TAG_TURRET"))
					{
						Turret_Normal turret = coll.GetComponent<Turret_Normal>();

						// Only completed structures with a solid (non-trigger) collider become
						// targets.
						if(turret.m_IsComplete && coll.isTrigger == false)
						{
							m_TargetType = AIAction.eTargetType.Obstacle;
							m_AIState.m_Target = coll.transform;
							
							CheckState((int)AIData.eAniState.TRACE, coll.transform.position);
						}
					}
					else if(coll.CompareTag("TAG_DYNAMICWALL"))
					{
						DragWalls dragWall = coll.GetComponent<DragWalls>();
						
						if(dragWall.m_IsComplete && coll.isTrigger == false)
						{
							m_TargetType = AIAction.eTargetType.Obstacle;
							m_AIState.m_Target = coll.transform;
							
							CheckState((int)AIData.eAniState.TRACE, coll.transform.position);
						}
					}

					return;
				}
			}
		}

		// A human in range sets the target type to Human even if it is not seen. An idle, walking
		// or eating zombie that sees it moves to FIND with the find countdown; a zombie in FINDRUN
		// that sees it moves to TRACE with the trace countdown.
		if(this.CompareTag("TAG_ZOMBIE") && m_TargetType != AIAction.eTargetType.Obstacle)
		{
			if(coll.CompareTag("TAG_PLAYER") || coll.CompareTag("TAG_PEOPLE"))
			{
                m_TargetType = AIAction.eTargetType.Human;
				
				if(m_AIState.m_AniState == AIData.eAniState.IDLE || m_AIState.m_AniState == AIData.eAniState.WALK 
				|| m_AIState.m_AniState == AIData.eAniState.EAT)
				{
					if(AlertSight(coll))
                    {
						m_UpdateTime = m_AIState.m_FindTime;
						m_AIState.m_Target = coll.transform;
						
						if(m_AIState.m_Target)
						{
                            CheckState((int)AIData.eAniState.FIND, coll.transform.position);
						}
					}
				}
				
				if(m_AIState.m_AniState == AIData.eAniState.FINDRUN)
				{
					if(AlertSight(coll))
                    {
						m_UpdateTime = m_AIState.m_TraceTime;
						m_AIState.m_Target = coll.transform;
						
						if(m_AIState.m_Target)
						{
							CheckState((int)AIData.eAniState.TRACE, coll.transform.position);
						}
					}
				}
			}
		}
		else if(this.CompareTag("TAG_PEOPLE"))
		{
			// Same flee choice between the last two waypoints as in CollisionObstacle.
			if(coll.CompareTag("TAG_ZOMBIE"))
			{
				int last = m_Tr.childCount + 1;
				Transform newTarget = null;
				
				for(int i=last - 2; i<last; i++)
				{
					newTarget = m_Tr.FindChild("WayPoint" + i.ToString());
					
					if(m_AIState.m_Target != newTarget)
					{
						m_AIState.m_Target = newTarget;
						break;
					}
				}
				
				if(newTarget)
				{
					CheckState((int)AIData.eAniState.WALK, newTarget.position);
				}
			}
		}
	}

	/// <summary>
	/// Raises the alert only when line of sight is confirmed, and reports whether it was.
	/// </summary>
	bool AlertSight(Collider other)
	{
		if(SightCheck(other))
		{
			Alert(other.transform);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Runs once per alert period because of the m_IsAlert guard. Random.Range(1, 4) gives 1..3, so
	/// one of the three sounds always plays. Both timers are set to m_TraceTime, the shared counter
	/// goes up, and the alarm, GameUI and minimap animation are switched on.
	/// </summary>
	void Alert(Transform target)
	{
		if(m_IsAlert == false)
		{
			int rnd = Random.Range(1, 4);
			
			if(rnd == 1)
			{
				m_Audio.PlayOneShot(m_ZombieSound);
			}
			else if(rnd == 2)
			{
				m_Audio.PlayOneShot(m_ZombieSound2);
			}
			else if(rnd == 3)
			{
				m_Audio.PlayOneShot(m_ZombieSound3);
			}

			if(m_Sensor != null)
			{
				m_Sensor.GetComponent<MeshRenderer>().material = m_AlertMat;
				m_Sensor.gameObject.SetActive(true);
			}

			m_AlertTime = m_AIState.m_TraceTime;
			m_UpdateTime = m_AIState.m_TraceTime;
			m_IsAlert = true;
            m_AlertZombieNum++;
            GameUI.Instance.SetAlert(1);

			Transform alram = m_AreaMgr.m_DestroyObj.GetChild(0);
			if(alram)
			{
				alram.gameObject.SetActive(true);
			}

            if (m_AlertAni)
            {
	            m_AlertAni.enabled = true;
				m_AlertAni.SetBool("IsAlert", true);
            }
			
			// Sends ReceiveMsgAlert to every collider within 20 units that has a Rigidbody and an
			// Enemy component, and only when this agent is a zombie. If this agent finds itself,
			// m_IsAlert is already true, so its own handler does nothing.
			Collider[] colls = Physics.OverlapSphere(this.transform.position, 20.0f);

			foreach(Collider coll in colls)
			{
				Rigidbody rigid = coll.GetComponent<Rigidbody>();

				if(rigid != null && this.tag.Equals("TAG_ZOMBIE"))
				{
					Enemy enemy = coll.GetComponent<Enemy>();

					if(enemy)
					{
						enemy.gameObject.SendMessage("ReceiveMsgAlert", target);
					}
				}
			}
		}
	}

	/// <summary>
	/// Casts a ray of unlimited length against the Default, Player and People layers. It succeeds
	/// only if the first hit is on Player or People, so a Default-layer object in between blocks
	/// sight. The ray starts 3 units up the agent's up axis but uses the pivot-to-pivot direction.
	/// </summary>
	bool SightCheck(Collider other)
	{
		dir = other.transform.position - this.transform.position;
		float angle = Vector3.Angle(dir, this.transform.forward);

		RaycastHit hit;

		int layerMask = 1 << LayerMask.NameToLayer("Default") | 1 << LayerMask.NameToLayer("Player") | 1 << LayerMask.NameToLayer("People");

		if(Physics.Raycast(this.transform.position + (this.transform.up * 3.0f), dir, out hit, Mathf.Infinity, layerMask))
		{
			if(hit.transform.gameObject.layer == LayerMask.NameToLayer("Player") || hit.transform.gameObject.layer == LayerMask.NameToLayer("People"))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Alert passed on from a nearby zombie. It is ignored when the object is inactive, dead, down
	/// or already alerted. The state is written straight to TRACE without CheckState, so nothing
	/// plays until CheckDistance's TRACE branch sends TRACE or ATTACK on its next tick. It does not
	/// broadcast again, so an alert spreads only one hop.
	/// </summary>
	void ReceiveMsgAlert(Transform target)
	{
        if(this.gameObject.activeSelf == false)
        {
            return;
        }

		if (m_AIState.m_AniState == AIData.eAniState.DIE || m_AIState.m_AniState == AIData.eAniState.DOWN)
        {
            return;
        }

        if (m_IsAlert == false)
        {
            int rnd = Random.Range(1, 4);

            if (rnd == 1)
            {
                m_Audio.PlayOneShot(m_ZombieSound);
            }
            else if (rnd == 2)
            {
                m_Audio.PlayOneShot(m_ZombieSound2);
            }
            else if (rnd == 3)
            {
                m_Audio.PlayOneShot(m_ZombieSound3);
            }

            m_IsAlert = true;
            m_AlertZombieNum++;

            if (m_Sensor != null)
            {
                m_Sensor.GetComponent<MeshRenderer>().material = m_AlertMat;
            }

            m_AlertTime = m_AIState.m_TraceTime;
            m_UpdateTime = m_AIState.m_TraceTime;
            m_AIState.m_Target = target;
            m_AIState.m_AniState = AIData.eAniState.TRACE;
            m_TargetType = AIAction.eTargetType.Human;
        }
	}

	/// <summary>
	/// Runs for as long as a collider stays in the trigger. People and the player sensor are
	/// ignored.
	/// </summary>
	protected void TriggerStay(Collider coll)
	{
		if(this.tag.Equals("TAG_PEOPLE") || coll.CompareTag("TAG_PLAYERSENSOR"))
		{
			return;
		}

		if(m_AIState.m_AniState == AIData.eAniState.DIE || m_AIState.m_AniState == AIData.eAniState.DOWN)
		{
			return;
		}

		if(this.tag.Equals("TAG_ZOMBIE"))
		{
			// While locked on an obstacle, staying in contact keeps refilling the countdown, so
			// the chase does not expire into MISS.
			if(m_TargetType == eTargetType.Obstacle)
			{
				if(m_AIState.m_AniState == AIData.eAniState.FINDRUN)
				{
					m_UpdateTime = m_AIState.m_FindTime;
				}
				else if(m_AIState.m_AniState == AIData.eAniState.ATTACK || m_AIState.m_AniState == AIData.eAniState.TRACE)
				{
					m_UpdateTime = m_AIState.m_TraceTime;
				}
			}
			else if(m_TargetType != eTargetType.Obstacle)
			{
				if(coll.tag.Equals("TAG_PLAYER") || coll.tag.Equals("TAG_PEOPLE"))
				{
					// A sighted human moves an idle, walking or eating zombie to FIND. In other
					// states, a sighted human only becomes the new target.
					if(m_AIState.m_AniState == AIData.eAniState.IDLE || m_AIState.m_AniState == AIData.eAniState.WALK 
						|| m_AIState.m_AniState == AIData.eAniState.EAT)
					{
						if(AlertSight(coll))
                        {
							m_UpdateTime = m_AIState.m_FindTime;
							m_AIState.m_Target = coll.transform;
							
							if(m_AIState.m_Target)
							{
                                CheckState((int)AIData.eAniState.FIND, coll.transform.position);
							}
						}
					}
					else if(AlertSight(coll)) 
					{
						m_TargetType = AIAction.eTargetType.Human;
						m_AIState.m_Target = coll.transform;
					}
				}
				// This refresh runs for any collider that stays, not only humans. A FINDRUN or
				// chasing zombie keeps its countdown full while anything remains inside.
				if(m_AIState.m_AniState == AIData.eAniState.FINDRUN)
				{
					m_UpdateTime = m_AIState.m_FindTime;
				}
				else if(m_AIState.m_AniState == AIData.eAniState.ATTACK || m_AIState.m_AniState == AIData.eAniState.TRACE)
				{
					m_UpdateTime = m_AIState.m_TraceTime;
				}
			}
		}
	}

	/// <summary>
	/// HP always drops first, unless the agent is already dead or down. The reaction needs m_Crawl
	/// false, no obstacle lock, and rnd (0..99) at or below m_AttackSence; for example, an
	/// m_AttackSence of 40 gives a 41% chance.
	/// </summary>
	protected void Damage(Transform target, float attackPower, eTargetType targetType, int stun)
	{
		if(m_AIState.m_AniState == AIData.eAniState.DIE || m_AIState.m_AniState == AIData.eAniState.DOWN)
		{
			return;
		}

		int rnd = Random.Range(0, 100);
		m_AIState.m_HP -= attackPower;

		if(m_Crawl == false && rnd <= m_AIState.m_AttackSence && m_TargetType != eTargetType.Obstacle)
		{
            m_AIState.m_Target = target;
            m_TargetType = targetType;

            // One-time stun for types other than ZOMBIE. rnd must also be at or below 1 +
            // m_AddStun, so the effective chance is the smaller of the two thresholds. m_IsStun is
            // then cleared, so later hits take the branches below.
            if (m_IsStun && rnd <= (1 + m_AddStun) && m_AIState.m_Type != AIData.eType.ZOMBIE)
            {
                CheckState((int)AIData.eAniState.DAMAGE, target.position);
                m_IsStun = false;
            }
            else if (m_AIState.m_Type == AIData.eType.ZOMBIE)
            {
                m_AIState.m_Target = target;
                m_TargetType = targetType;
                CheckState((int)AIData.eAniState.DAMAGE, target.position);
                
                Alert(target);
            }
            else if (m_AIState.m_AniState == AIData.eAniState.IDLE || m_AIState.m_AniState == AIData.eAniState.WALK
            || m_AIState.m_AniState == AIData.eAniState.EAT)
            {
                m_AIState.m_Target = target;
                m_TargetType = targetType;
                CheckState((int)AIData.eAniState.FIND, target.position);
                
                Alert(target);
            }
		}

		// Death: the sensor marker is destroyed, this agent's share of the alert count is
		// released, and the alarm is reset if no alerted agent remains. Unlike the AIUpdate
		// resets, this one checks m_DestroyObj for null.
		if(m_AIState.m_HP <= 0.0f)
		{
			if(m_Sensor != null)
			{
				Destroy(m_Sensor.gameObject);
			}

            if(m_IsAlert == true)
            {
                m_AlertZombieNum--;
            }
            
            m_IsAlert = false;

			if(m_AlertZombieNum <= 0)
			{
				if(m_AreaMgr.m_DestroyObj)
				{
					Transform alram = m_AreaMgr.m_DestroyObj.GetChild(0);
					if(alram)
					{
						alram.gameObject.SetActive(false);
					}
				}
				
				m_AlertZombieNum = 0;
				
				if(m_AlertImg != null)
				{
					m_AlertImg.color = new Color(0.0f, 0.0f, 0.0f, 0.0f);
				}
				
				if(m_AlertAni)
				{
					m_AlertAni.enabled = false;
				}
			}

            CheckState((int)AIData.eAniState.DOWN, target.position);
		}
	}

    /// <summary>
    /// Stores the new state before playing it, so the polling loops see it on their next tick. Once
    /// the state is DIE, every later call is ignored. Objects with neither tag only have the state
    /// stored.
    /// </summary>
    protected void Action(int state, Vector3 targetPos)
	{
		if(m_AIState.m_AniState == AIData.eAniState.DIE)
		{
			return;
		}

		m_AIState.m_AniState = (AIData.eAniState)state;

		if(this.tag.Equals("TAG_ZOMBIE"))
		{
			EnemyAction(state, targetPos);
		}
		else if(this.tag.Equals("TAG_PEOPLE"))
		{
			PeopleAction(state, targetPos);
		}
	}

	/// <summary>
	/// Sets the patrol root. With isExposure, the agent targets the shared player in TRACE; the
	/// state is set directly and CheckDistance carries it out. Base-camp mode cancels any running
	/// pause.
	/// </summary>
	public void TargetBaseCamp(Transform tr, bool targetBaseCamp, bool isExposure)
	{
		m_Tr = tr;
		m_IsTargetBase = targetBaseCamp;
		
		if(isExposure)
		{
			m_AIState.m_Target = m_Player;
			m_TargetType = AIAction.eTargetType.Human;
			m_AIState.m_AniState = AIData.eAniState.TRACE;
		}

		if(targetBaseCamp)
		{
			m_WaitTime = 0.0f;
			m_bWait = false;
		}
	}

	/// <summary>
	/// People handle only IDLE, WALK, DIE and DOWN; every other state is stored but plays nothing.
	/// Smoke runs only while walking.
	/// </summary>
	protected void PeopleAction(int state, Vector3 targetPos)
	{
		switch(state)
		{
			case (int)AIData.eAniState.IDLE:
				m_Ani.SetBool("IsWalk", false);
				m_NvAgent.Stop();
				m_BurnoutSmoke.Stop();
				break;
				
			case (int)AIData.eAniState.WALK:
				m_Ani.SetBool("IsWalk", true);
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.SetDestination(targetPos);
					m_NvAgent.speed = m_AIState.m_WalkSpeed;
					m_NvAgent.Resume();
				}

				m_BurnoutSmoke.Play();
				break;

			case (int)AIData.eAniState.DIE:
				m_BurnoutSmoke.Stop();
				StopAllCoroutines();
				this.GetComponent<CapsuleCollider>().enabled = false;
				Destroy(this.gameObject, 5.0f);
				break;
				
			case (int)AIData.eAniState.DOWN:
				m_Ani.SetBool("IsDie", true);
				this.GetComponent<CapsuleCollider>().enabled = false;
				m_BurnoutSmoke.Stop();
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.Stop();
					m_NvAgent.enabled = false;
				}
				break;
		}
	}
	
	/// <summary>
	/// Animator speed is reset to 1 on every call, and some cases then change it. Each case sets
	/// the animator bools itself so that the previous state's flags are cleared.
	/// </summary>
	protected void EnemyAction(int state, Vector3 targetPos)
	{
		m_Ani.speed = 1.0f;

		switch(state)
		{
			case (int)AIData.eAniState.IDLE:
				m_Ani.SetInteger("Attack", 0);
				m_Ani.SetBool("IsRun", false);
				m_Ani.SetBool("IsFind", false);
				m_Ani.SetBool("IsWalk", false);
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.Stop();
				}

				m_BurnoutSmoke.Stop();
				break;
				
			case (int)AIData.eAniState.WALK:
                if(m_AIState.m_Type == AIData.eType.ZOMBIE)
                {
                    m_Ani.speed = 0.5f;
                }

				m_Ani.SetInteger("Attack", 0);
				m_Ani.SetBool("IsRun", false);
				m_Ani.SetBool("IsFind", false);
				m_Ani.SetBool("IsWalk", true);
				m_BurnoutSmoke.Stop();
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.SetDestination(targetPos);
					m_NvAgent.speed = m_AIState.m_WalkSpeed;
					m_NvAgent.Resume();
				}
				break;
				
			case (int)AIData.eAniState.TRACE:
				m_Ani.SetInteger("Attack", 0);
				m_Ani.SetBool("IsRun", true);
                m_Ani.SetBool("IsEat", false);
				m_BurnoutSmoke.Play();
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.SetDestination(targetPos);
					m_NvAgent.speed = m_AIState.m_TraceSpeed;
					m_NvAgent.Resume();
				}
				break;
				
			case (int)AIData.eAniState.ATTACK:
				// The int range excludes 3, so the attack variant is 1 or 2. The agent is stopped
				// with speed 0 while the animation plays at m_AttackSpeed.
				int attack = Random.Range(1, 3);
				m_Ani.speed = m_AIState.m_AttackSpeed;
				m_Ani.SetInteger("Attack", attack);
				m_BurnoutSmoke.Stop();
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.Stop();
					m_NvAgent.speed = 0.0f;
				}
				break;
				
			case (int)AIData.eAniState.FIND:
                m_Ani.SetBool("IsEat", false);
				m_Ani.SetInteger("Attack", 0);
				m_Ani.SetBool("IsRun", false);
				m_Ani.SetBool("IsFind", true);
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.Stop();
				}
				break;
				
			case (int)AIData.eAniState.FINDRUN:
				m_Ani.SetInteger("Attack", 0);
				m_Ani.SetBool("IsRun", true);
                m_Ani.SetBool("IsEat", false);
				m_BurnoutSmoke.Play();
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.SetDestination(targetPos);
					m_NvAgent.speed = m_AIState.m_RunSpeed;
					m_NvAgent.Resume();
				}
				break;
				
			case (int)AIData.eAniState.MISS:
				m_Ani.SetInteger("Attack", 0);
				m_Ani.SetBool("IsFind", true);
				m_Ani.SetBool("IsRun", false);
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.Stop();
				}
				break;
				
			// Resets the clock that AIUpdate advances and CheckDistance compares with
			// m_AniDmgTime. The ZOMBIE type plays Damage1 or Damage2 at 0.6 speed; other types use
			// the IsDamage trigger.
			case (int)AIData.eAniState.DAMAGE:
				m_CurAniTime = 0.0f;
				
				if(m_AIState.m_Type == AIData.eType.ZOMBIE)
				{
					m_Ani.speed = 0.6f;
					int rndAni = Random.Range(1, 3);
					string targetAni = "Damage" + rndAni.ToString();

					m_Ani.SetTrigger(targetAni);
					m_Ani.SetBool("IsEat", false);
					m_BurnoutSmoke.Stop();

                    if (m_NvAgent.isOnNavMesh)
                    {
                        m_NvAgent.Stop();
                    }
				}
				else
				{
					m_Ani.SetTrigger("IsDamage");
					m_Ani.SetBool("IsEat", false);
					m_BurnoutSmoke.Stop();
                    
                    if(m_NvAgent.isOnNavMesh)
                    {
                        m_NvAgent.Stop();
                    }
				}
				break;

			case (int)AIData.eAniState.RESET:
				m_Ani.SetBool("IsWalk", false);
				m_Ani.SetBool("IsRun", false);
				m_Ani.SetBool("IsFind", false);
				m_Ani.SetInteger("Attack", 0);
				m_BurnoutSmoke.Stop();
				
				if(m_NvAgent.isOnNavMesh)
				{
					m_NvAgent.Stop();
				}
				break;
				
			case (int)AIData.eAniState.DIE:
				m_BurnoutSmoke.Stop();
				m_Ani.SetTrigger("IsDie");
                StopAllCoroutines();
				// A delay of 0 removes the object at the end of the current frame.
				Destroy(this.gameObject, 0.0f);
				break;
				
			case (int)AIData.eAniState.STANDUP:
				m_Ani.SetBool("IsStandUp", true);
				Vector3 pos = this.transform.position;
				// Moves the object 30 units up on the world Y axis.
				this.transform.position = pos + new Vector3(0.0f, 30.0f, 0.0f);
				m_NvAgent.Stop();
				m_BurnoutSmoke.Stop();
				break;
				
			// For both kinds, the agent and the capsule collider are switched off and all
			// coroutines are stopped, so the DOWN branch of CheckDistance ends too. The object is
			// removed 5 s later; the ZOMBIE type plays Down1 or Down2 at 0.6 speed.
			case (int)AIData.eAniState.DOWN:
                if (m_AIState.m_Type == AIData.eType.ZOMBIE)
                {
                    m_Ani.speed = 0.6f;

                    int rndAni = Random.Range(1, 3);
                    string targetAni = "Down" + rndAni.ToString();

                    m_Ani.SetTrigger(targetAni);

                    if (m_NvAgent.isOnNavMesh)
                    {
                        m_NvAgent.Stop();
                        m_NvAgent.enabled = false;
                    }

                    this.GetComponent<CapsuleCollider>().enabled = false;
                    m_BurnoutSmoke.Stop();
                    StopAllCoroutines();
                    Destroy(this.gameObject, 5.0f);
                }
                else
                {
                    m_Ani.SetTrigger("IsDown");

                    if (m_NvAgent.isOnNavMesh)
                    {
                        m_NvAgent.Stop();
                        m_NvAgent.enabled = false;
                    }

                    this.GetComponent<CapsuleCollider>().enabled = false;
                    m_BurnoutSmoke.Stop();
                    StopAllCoroutines();
                    Destroy(this.gameObject, 5.0f);
                }
			    break;
				
			// Switches off the agent and collider, but this case does not call Destroy.
			case (int)AIData.eAniState.ASSASSINATION:
				m_Ani.SetBool("IsAssassination", true);
				m_NvAgent.Stop();
				m_BurnoutSmoke.Stop();
				this.GetComponent<CapsuleCollider>().enabled = false;
				m_NvAgent.enabled = false;
				break;

            case (int)AIData.eAniState.EAT:
                // CheckDistance keeps the agent in EAT until this bool is cleared, then sends
                // RESET.
                m_Ani.SetBool("IsEat", true);
                m_NvAgent.Stop();
                m_BurnoutSmoke.Stop();
                break;
		}
	}
}
