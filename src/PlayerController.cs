/*
 * Controls one player character that moves on a NavMesh, fights, builds and disguises itself as a
 * zombie. Tapping sets a nav destination through TargetPoint. Two coroutines then run each
 * GameDefine.UPDATE_TIME seconds: UpdateCoroutine chooses m_State in AnimationState and checks
 * attack range through AttackSensor or CheckDistance, which sets m_AttackFlag, and PlayerAction
 * applies that state's animator flags, agent stop or resume and smoke. Collisions take damage from
 * the HpBar and call Die at zero, and Reset restores the character afterwards. OnHide swaps in the
 * zombie model, with a countdown in HideTime. Awake caches the components that OnEnable, Start and
 * the coroutines rely on.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityStandardAssets.Cameras;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Advertisements;

public class PlayerController : MonoBehaviour
{
    /// <summary>
    /// Behaviour state. AnimationState chooses it and PlayerAction acts on it. Die ends the
    /// PlayerAction and HideTime loops, and only Reset sets it back to Idle.
    /// </summary>
    public enum ePlayerState
    {
        Null = 0,
        Idle,
        Run,
        Attack,
        WalkAttack,
        Build,
        Assassination,
        Hide,
        Aim,
        Die
    }
    public ePlayerState m_State { get; set; }

    /// <summary>
    /// Input mode. The shown code assigns only Null, Select and MoveAttack, and MoveAttack is the
    /// mode that lets UpdateCoroutine run CheckDistance and CheckTaken.
    /// </summary>
    public enum eActiveState
    {
        Null = 0, // 비활성화
        Select,   // 캐릭터 선택
        Move,     // 이동 활성화
        Wait,     // 대기상태
        Attack,   // 공격
        Defence,  // 설치
        MoveAttack,  // 이동공격
        Aim
    }
    public eActiveState m_ActiveState { get; set; }
    
    /// <summary>
    /// Gates the knife assassination in CheckDistance. Awake and Reset set it to true.
    /// </summary>
    public bool m_SkillAssassin;

    public AudioClip m_HitSound;
    public AudioClip m_DieSound;
    public AudioClip m_FootStep;

    private Transform m_Continue; // 이어서 하기 팝업

    private HpBar m_HpBar;

    private Inventory mainInventory;

    public bool m_bSurvivalKit { get; set; }      // 생존키트 소유 여부.
    public AudioSource m_Audio { get; set; }
    private float m_WeaponAngle;        // 무기 회전 각도.

    public bool m_bInSafeZone{ get; set; }
    public ParticleSystem BurnoutSmoke; 
    private ParticleSystem m_HideEffect;

    private KGFMapSystem m_Map;
    private Transform m_Tr;
    private Rigidbody rbody;

    private Animator m_TutorialAni;
    private Transform m_Camera;
    private Vector3 m_OriginalCameraPos;

    public bool m_bDie { get; set; }
    public bool m_bHide { get; set; }
    /// <summary>
    /// Full length of the disguise countdown in seconds, 25 from Awake. HideTime counts m_CurTime
    /// down from it, and HideOff and Reset refill it.
    /// </summary>
    public float m_HideTime { get; set; }
    private float m_CurTime { get; set; }
    private DamageNumber m_Dmg;
    private Transform m_HideOff;
    protected TargetPoint m_TargetPoint;
    protected Text m_MoveText;
    protected Animator m_Animator { get; set; }
    protected NavMeshAgent m_Nav;
    protected HitEffect m_Effect;

    private Coroutine m_Coroutine;
    public float moveSpeed { get; set; }

    /// <summary>
    /// Target pose for OtherPlayer's interpolation, which moves toward it over m_SyncDelay seconds
    /// as m_SyncTime grows.
    /// </summary>
    private Vector3 curPos = Vector3.zero;
    private Quaternion curRot = Quaternion.identity;
    private float m_LastSyncTime = 0f;
    private float m_SyncDelay = 0f;
    private float m_SyncTime = 0f;
    /// <summary>
    /// Gun.AttackCheck sets this. AnimationState turns 1 into Attack and 2 into Aim, and Shot turns
    /// the body toward the target for either.
    /// </summary>
    private int m_AttackFlag = 0;   // 공격판정. (0 : 무기없음, 1 : 근접, 2 : 원거리)
    /// <summary>
    /// Seconds counted while an assassination is under way. CheckTaken ends the assassination once
    /// this reaches 2.
    /// </summary>
    private float m_TakeTime = 0;
    /// <summary>
    /// Timer and buffer for the preview path, which is recalculated once elapsed passes 0.15 and
    /// drawn by m_line.
    /// </summary>
    float elapsed;
    NavMeshPath path;
    public bool m_Build { get; set; }
    public bool m_Assassination { get; set; }

    private LineRenderer m_line;
    private MeshRenderer m_CircleRender;
    private Animator m_CircleAni;
    private AutoCam m_AutoCam;
    private AttackSensor m_AttackSensor;
    private Tutorial m_Tutorial;
    public float shakeDuration = 2f;
    public float shakeAmount = 0.7f;
    public float decreaseFactor = 1f;
    /// <summary>
    /// One cached wait that all three coroutines share, so each of their ticks is
    /// GameDefine.UPDATE_TIME apart.
    /// </summary>
    private WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.UPDATE_TIME);

    private ControllerManager m_CtrlMgr;
    
    /// <summary>
    /// Needs a LineRenderer, a "Circle" child with MeshRenderer and Animator, an EventTrigger, and
    /// an object tagged TAG_CTRLMGR. A missing one throws on the lookups below.
    /// </summary>
    void Start(){
        
        path = new NavMeshPath();
        elapsed = 0.0f;

        m_line = GetComponent<LineRenderer>();
        Transform circle = transform.FindChild("Circle");
        m_CircleRender = circle.GetComponent<MeshRenderer>();
        
        m_CircleAni = circle.GetComponent<Animator>();
        m_AttackSensor = GetComponentInChildren<AttackSensor>();
     
        m_Audio = GetComponent<AudioSource>();
    
        // Adds one to the survivor count, and Die takes one away again.
        GameUI.Instance.SetSuvivorNum(1);
     
        m_CtrlMgr = GameObject.FindGameObjectWithTag("TAG_CTRLMGR").GetComponent<ControllerManager>();

        // Adds a new trigger entry so pointer events on this character go to
        // ControllerManager.OnClickDown.
        EventTrigger trigger = transform.GetComponent<EventTrigger>();
        EventTrigger.Entry entry = new EventTrigger.Entry();
        EventTrigger.TriggerEvent triggerEvent = new EventTrigger.TriggerEvent();
        triggerEvent.AddListener(m_CtrlMgr.OnClickDown);
        entry.callback = triggerEvent;
        trigger.triggers.Add(entry);
    }

    /// <summary>
    /// Caches components and scene objects found by tag or name. Awake runs before OnEnable and
    /// Start, which use these fields.
    /// </summary>
    void Awake(){
        m_State = ePlayerState.Idle;
        m_Tr = GetComponent<Transform>();
        rbody = GetComponent<Rigidbody>();
        m_Animator = GetComponentInChildren<Animator>();
        m_Nav = GetComponent<NavMeshAgent>();
        m_Effect = GetComponent<HitEffect>();

        Transform effect = m_Tr.FindChild("Effect/HideEffect");
        if (effect) m_HideEffect = effect.GetComponent<ParticleSystem>();
        
        GameObject gameUI = GameObject.FindGameObjectWithTag("TAG_GAMEUI");
        m_HideOff = gameUI.transform.FindChild("HideOff_Button");

        Transform ui = GameObject.Find("UI").transform;
        m_TargetPoint = ui.FindChild("TargetPoint").GetComponent<TargetPoint>();
        m_MoveText = m_TargetPoint.transform.FindChild("Move/Canvas/Text").GetComponent<Text>();
        m_Tutorial = gameUI.transform.FindChild("Tutorail_Panel").GetComponent<Tutorial>();

        curPos = m_Tr.position;
        curRot = m_Tr.rotation;
        // Smoke starts stopped, and PlayerAction plays it only in the Run state.
        BurnoutSmoke.Stop();
        GameObject _mainInventory = GameObject.FindGameObjectWithTag("MainInventory");
        if (_mainInventory != null)
        {
            mainInventory = _mainInventory.GetComponent<Inventory>();
        }

        m_Assassination = false;
        m_Build = false;
        
        GameObject miniMap;
        float upSpeed;

        Transform tutorial_panel;

        // hiddenTime first holds the hide duration. Further down it is reused for the movement
        // speed.
        float hiddenTime = 25.0f; // 25

        m_HideTime = hiddenTime;
        m_CurTime = hiddenTime;
        m_bHide = false;
        miniMap = GameObject.FindGameObjectWithTag("TAG_MINIMAP");
        if(miniMap) m_Map = miniMap.GetComponent<KGFMapSystem>();

        // Example: a RunSpeedUp of 20 gives upSpeed 2, so the agent speed and moveSpeed are both
        // 9.
        upSpeed = SkillData.GetSkillToFloat("RunSpeedUp") * 0.1f;
        hiddenTime = 7f + upSpeed;

        m_Nav.speed = hiddenTime;
        moveSpeed = hiddenTime;

        m_SkillAssassin = true;

        m_Continue = gameUI.transform.FindChild("Continue_Panel");

        tutorial_panel = gameUI.transform.FindChild("Tutorail_Panel");
        if (tutorial_panel) m_TutorialAni = tutorial_panel.GetComponent<Animator>();

        // The camera's resting local position, which Shot puts back when aiming starts.
        m_Camera = Camera.main.transform;
        m_OriginalCameraPos = m_Camera.localPosition;

        m_AutoCam = GameObject.Find("MultipurposeCameraRig").GetComponent<AutoCam>();
        
        m_Dmg = GetComponentInChildren<DamageNumber>();
    }

    /// <summary>
    /// Starts both loops each time the object is enabled. PlayerAction's handle is kept so its own
    /// Die case can stop it.
    /// </summary>
    void OnEnable()
    {
        m_Coroutine = StartCoroutine("PlayerAction");
        StartCoroutine("UpdateCoroutine");

        Transform hpbarPanel = transform.FindChild("HPBarPos/Canvas/Objecct_Hp_Panel");
        if (hpbarPanel)
        {
            m_HpBar = hpbarPanel.GetComponent<EnmeyHpBar>();
            // Max HP is 1000 plus the Life skill: Life 200 gives 1200.
            int maxHp = 1000 + SkillData.GetSkill("Life");
            m_HpBar.SetHp(maxHp);
            m_HpBar.SetFillAmout(maxHp);
        }
    }

    /// <summary>
    /// Brings the character back after death. PlayerAction has stopped itself on Die, so it is
    /// started again here. UpdateCoroutine is not started again because its loop never exits by
    /// itself.
    /// </summary>
    public void Reset()
    {
        int maxHp = 1000 + SkillData.GetSkill("Life");
        m_HpBar.SetHp(maxHp);
        m_HpBar.SetFillAmout(maxHp);

        float upSpeed = SkillData.GetSkillToFloat("RunSpeedUp") * 0.1f;
        // Same speed formula as Awake, so any change made by RunIdel or WalkAttack is undone.
        moveSpeed = m_Nav.speed = 7 + upSpeed;
        m_SkillAssassin = true;

        m_State = ePlayerState.Idle;
        GetComponent<CapsuleCollider>().enabled = true;
        m_Assassination = false;
        m_Animator.SetBool("IsAssassination", false);
        m_Animator.SetBool("IsShoot", false);
        m_Animator.SetBool("IsDie", false);
        m_Animator.SetBool("IsRun", false);
        m_Animator.SetBool("IsBuild", false);
        
        // Every action flag is cleared before the Restart trigger, so the animator does not fall
        // straight back into death or shooting.
        m_Animator.SetTrigger("Restart");
        
        
        m_CurTime = m_HideTime;
        m_TakeTime = 0;
        m_bHide = false;
        m_Build = false;
        m_bDie = false;
        m_LastSyncTime = 0;
        m_SyncDelay = 0;
        m_SyncTime = 0;

        // The player model is turned back on before OnHide switches the models.
        Transform Player = rbody.transform.FindChild("Model/LOD_2-anims-separated");
        Player.gameObject.SetActive(true);

        m_Coroutine = StartCoroutine("PlayerAction");
        // With m_State now Idle, OnHide(false) puts the character into the zombie disguise, and
        // HideTime counts down from the refilled m_CurTime.
        OnHide(false);
        GameUI.Instance.SetMoveCount(GameUI.Instance.m_MaxMoveCount);
    }

    /// <summary>
    /// Runs for the object's whole life. While the character is dead or a theater sequence is
    /// playing, it only halts the agent, and the path preview is still updated.
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while(true){
            yield return coroutingWait;
            if (m_State == ePlayerState.Die || TheaterMgr.Instance.IsPlaying())
            {
                if (m_Nav.isOnNavMesh) m_Nav.Stop();
            }
            else 
            {
                AnimationState();
    
                // 발사각 체크
                if (m_AttackSensor && m_AttackSensor.m_State != AttackSensor.eState.eNull)
                {
                    WeaponMgr weapon = WeaponMgr.Instance;
                    weapon.SetRoot(m_Tr);
                    weapon.PreWeapon();                   
    
                    // The enemy must pass both the sensor's range check and its raycast.
                    // AttackCheck(true, dis) then gives the flag, and Shot turns the character to
                    // face the enemy.
                    if (m_AttackSensor.CheckAttack(transform))
                    {
                        if (m_AttackSensor.AttackRayCast(m_AttackSensor.m_Enemy, transform))
                        {
                            Vector3 enemyPos = m_AttackSensor.m_Enemy.position;
                            float dis = Vector3.Distance(enemyPos, m_Tr.position);
                            Gun gun = weapon.m_CurGun;
                            if (gun && gun.m_Missile)
                            {
                                gun.m_Missile.m_Shooter = m_Tr;
                                m_AttackFlag = gun.AttackCheck(true, dis);
                                Shot(m_AttackSensor.m_Enemy);
                            }
                        }
                    }
                    else
                    {
                        // Clearing the flag lets AnimationState fall back to Run, Build or Idle on
                        // this tick.
                        m_AttackFlag = 0;
                    }
                }
                else
                {
                    // 공격판정.
                    if (!m_bHide && m_ActiveState == eActiveState.MoveAttack)
                    {
                        CheckDistance();

                        CheckTaken();                        
                    }
                }

                // A target whose HP has reached zero is dropped, and the destination is set to the
                // current position so the agent stops chasing it.
                if (m_TargetPoint.m_IsEnemey) {
                    
                    AIData enemy = m_TargetPoint.m_EnemyTrans.GetComponent<AIData>();

                    if (enemy.m_HP <= 0)
                    {
                        m_TargetPoint.m_IsEnemey = false;
                        m_Nav.destination = m_Tr.position;
                    }
                }
            }

            elapsed += Time.deltaTime;

            if (elapsed > 0.15f)
            {
                elapsed = 0.0f;
                // Area mask -1 allows every NavMesh area. The end point is the same TargetPoint
                // localPosition that TargetToMove uses as the destination.
                NavMesh.CalculatePath(transform.position, m_TargetPoint.transform.localPosition, -1, path);
            }

            // 이동 경로.
            for(var i = 0; i < path.corners.Length - 1; i++){
                m_line.SetVertexCount(path.corners.Length);
                m_line.SetPositions(path.corners);
            }
        }        
    }

    /// <summary>
    /// Clears the attack flag and both states, so the next tick recomputes them with the new
    /// weapon.
    /// </summary>
    public void ChangeWeapon()
    {
        m_AttackFlag = 0;
        m_ActiveState = eActiveState.Null;
        m_State = ePlayerState.Idle;
    }

    // 공격버튼 눌렀을시
    public void Attack()
    {
        // Ignored while disguised.
        if (!m_bHide)
        {
            m_ActiveState = eActiveState.MoveAttack;
            
        }
    }

    /// <summary>
    /// Called each MoveAttack tick. Two seconds into an assassination the target is dropped, and
    /// the assassination ends unless the enemy is still in ASSASSINATION. In that case m_TakeTime
    /// restarts and the check runs again two seconds later.
    /// </summary>
    private void CheckTaken()
    {
        if (m_Assassination)
        {
            m_TakeTime += Time.deltaTime;
            if (m_TakeTime >= 2.0f)
            {
                m_TargetPoint.m_IsEnemey = false;
                m_TakeTime = 0;
                if (m_TargetPoint.m_EnemyTrans)
                {
                    AIData aidat = m_TargetPoint.m_EnemyTrans.GetComponent<AIData>();
                    if (aidat && aidat.m_AniState != AIData.eAniState.ASSASSINATION)
                    {
                        OnEventAssassinationFinish();
                    }
                }
            }
        }
    }

    /// <summary>
    /// Turns m_State into animation, agent and smoke changes on each tick. While disguised it
    /// handles only Idle, Run and Die, using IsWalk in place of IsRun. The other states change
    /// nothing then.
    /// </summary>
    private IEnumerator PlayerAction() 
    {
        while (m_State != ePlayerState.Die)
        {
            yield return coroutingWait;
            if (m_bHide)
            {
                switch (m_State)
                {
                    case ePlayerState.Idle:
                        m_Animator.SetBool("IsWalk", false);
                        BurnoutSmoke.Stop();
                        break;

                    case ePlayerState.Run:
                        m_Nav.Resume();
                        m_Animator.SetBool("IsWalk", true);
                        if (BurnoutSmoke.isStopped) BurnoutSmoke.Play();
                        break;

                    case ePlayerState.Die:
                        if (m_Nav.isOnNavMesh) m_Nav.Stop();
                        m_Animator.SetBool("IsDie", true);
                        BurnoutSmoke.Stop();
                        // The Die case runs at most once, because stopping m_Coroutine ends this
                        // loop.
                        StopCoroutine(m_Coroutine);
                        GetComponent<CapsuleCollider>().enabled = false;
                        break;
                }
            }
            else
            {
                switch (m_State)
                {

                    case ePlayerState.Idle:
                        m_Animator.SetBool("IsAssassination", false);
                        m_Animator.SetBool("IsBuild", false);
                        m_Animator.SetBool("IsWalkShoot", false);
                        m_Animator.SetBool("IsShoot", false);
                        m_Animator.SetBool("IsRun", false);
                        BurnoutSmoke.Stop();
                        break;

                    case ePlayerState.Attack:
                        m_Nav.Stop();
                        m_Animator.SetBool("IsBuild", false);
                        m_Animator.SetBool("IsRun", false);
                        m_Animator.SetTrigger("Shoot");
                        BurnoutSmoke.Stop();
                        break;

                    case ePlayerState.Aim:
                        m_Nav.Stop();
                        m_Animator.SetTrigger("Aim");
                        BurnoutSmoke.Stop();
                        break;

                    case ePlayerState.WalkAttack:
                        // Walking shots slow the agent to 3.5. The Run case sets moveSpeed again.
                        m_Nav.speed = 3.5f;
                        m_Animator.SetBool("IsShoot", false);
                        m_Animator.SetTrigger("WalkShoot");
                        BurnoutSmoke.Stop();
                        break;

                    case ePlayerState.Run:
                        m_Nav.speed = moveSpeed;
                        m_Nav.Resume();
                        m_Animator.SetBool("IsBuild", false);
                        m_Animator.SetBool("IsWalkShoot", false);
                        m_Animator.SetBool("IsShoot", false);
                        m_Animator.SetBool("IsRun", true);
                        if (BurnoutSmoke.isStopped) BurnoutSmoke.Play();
                        break;

                    case ePlayerState.Build:
                        m_Nav.Stop();
                        m_Animator.SetBool("IsBuild", true);
                        BurnoutSmoke.Stop();
                        break;

                    case ePlayerState.Assassination:
                        if (m_Nav.isOnNavMesh) m_Nav.Stop();
                        m_Animator.SetBool("IsAssassination", true);
                        BurnoutSmoke.Stop();
                        break;

                    case ePlayerState.Die:
                        if (m_Nav.isOnNavMesh) m_Nav.Stop();
                        m_Animator.SetBool("IsBuild", false);
                        m_Animator.SetBool("IsRun", false);
                        m_Animator.SetBool("IsAssassination", false);
                        m_Animator.SetBool("IsShoot", false);
                        m_Animator.SetBool("IsDie", true);
                        BurnoutSmoke.Stop();
                        StopCoroutine(m_Coroutine);
                        GetComponent<CapsuleCollider>().enabled = false;
                        break; 
                }
            }
        }    
    }

    /// <summary>
    /// Chooses the state by priority: death, then assassination, melee flag 1, ranged flag 2,
    /// moving, building, and finally idle near the destination. If no case matches the state stays
    /// as it was, for example with flag 0, no path, m_Build false and the destination 3 units away.
    /// </summary>
    private void AnimationState()
    {
        if (m_State == ePlayerState.Die) return;

        float distance = Vector3.Distance(m_Nav.destination, m_Tr.position);

        // Die() sets m_bDie, and this turns it into the Die state on the next tick.
        if (m_bDie)
        {
            m_State = ePlayerState.Die;
            m_Assassination = false;
            m_TakeTime = 0;
            m_bHide = false;
            m_Build = false;
        }
        else if (m_Assassination && !m_bHide)
        {
            m_Audio.Pause();
            m_State = ePlayerState.Assassination;
            m_Build = false;
        }
        else if (m_AttackFlag == 1 && !m_bHide)
        {
            WeaponMgr weapon = WeaponMgr.Instance;
            weapon.SetRoot(m_Tr);
            weapon.PreWeapon();
            Gun gun = weapon.m_CurGun;

            // While the flag stays 1, the fire clip restarts on every tick.
            m_Audio.clip = gun.m_FireSound;
            m_Audio.volume = 0.7f;
            m_Audio.loop = false;
            m_Audio.Play();

            m_State = ePlayerState.Attack;
            m_Build = false;
        }
        else if (m_AttackFlag == 2 && !m_bHide)
        {
            WeaponMgr weapon = WeaponMgr.Instance;
            weapon.SetRoot(m_Tr);
            weapon.PreWeapon();
            Gun gun = weapon.m_CurGun;

            // 장전중 이라면.
            if (gun.m_CurBulletNum <= 0)
            {
                // Only the sound stops, and the state still becomes Aim.
                m_Audio.Pause();
            }

            m_State = ePlayerState.Aim;
            m_Build = false;
        }
        else if (m_Nav.desiredVelocity != Vector3.zero || (m_Nav.hasPath && m_AttackFlag == 0))
        {
            m_State = ePlayerState.Run;
            m_Build = false;
        }
        else if (m_Build && m_State != ePlayerState.Run && m_AttackFlag == 0)
        {
            m_Audio.Pause();
            m_State = ePlayerState.Build;
        }
        else if (distance < 1 && m_AttackFlag == 0 && m_State != ePlayerState.Build)
        {
            WeaponMgr weapon = WeaponMgr.Instance;
            weapon.SetRoot(m_Tr);
            weapon.PreWeapon();
            Gun gun = weapon.m_CurGun;

            if (gun && m_Audio.clip != gun.m_FireSound) m_Audio.Pause();
            else if (m_Audio.clip == m_FootStep) m_Audio.Pause();

            m_State = ePlayerState.Idle;
        }
    }

    /// <summary>
    /// Stops the agent where it is and zeroes moveSpeed, so later Run ticks also move at 0. The
    /// character is then retagged as a zombie.
    /// </summary>
    public void RunIdel()
    {
        m_Nav.SetDestination(m_Tr.position);
        moveSpeed = 0;
        tag = "TAG_ZOMBIE";
    }

    public void BuildComplete()
    {
        m_Build = false;
        m_State = ePlayerState.Idle;
    }

    // 버튼 눌렀을 때.
    public void PointDown(BaseEventData data){
    }

    /// <summary>
    /// Sets the sensor to eNull while the character is selected and to eWait otherwise, which
    /// chooses between UpdateCoroutine's two attack branches. Either way the minimap and camera are
    /// pointed at this character, and the path line shows only while it is selected.
    /// </summary>
    public void SelectCharacter(bool visible){
        if (visible)
        {
            SoundMgr.Instance.ClickSound();
            m_ActiveState = eActiveState.Select;
            if (m_AttackSensor) m_AttackSensor.m_State = AttackSensor.eState.eNull;
        }
        else {
            if (m_AttackSensor) m_AttackSensor.m_State = AttackSensor.eState.eWait;
            m_ActiveState = eActiveState.Null;
        }

        m_CircleAni.SetBool("isActive", visible);
        if (m_Map) m_Map.SetTarget(transform.gameObject);
        m_AutoCam.SetTarget(transform);

        m_line.enabled = visible;
    }

    /// <summary>
    /// Ignored during an assassination, after death or during a theater sequence.
    /// </summary>
    public void TargetToMove(){
        if (m_Assassination || m_State == ePlayerState.Die || TheaterMgr.Instance.IsPlaying()) return;

        if (m_TutorialAni && m_Tutorial.gameObject.activeSelf) m_TutorialAni.SetBool("FadeIn", true);

        // The mask joins the bits of the Land and Zombie layers, so the raycast can pick either
        // ground or an enemy.
        int mask = 1 << LayerMask.NameToLayer("Land") | 1 << LayerMask.NameToLayer("Zombie");

        m_TargetPoint.Raycast(mask);

        Vector3 point = m_TargetPoint.transform.localPosition;

        m_Nav.SetDestination(point);
        m_Nav.Resume();
        GameUI.Instance.SetMoveCount(1);
        m_MoveText.text = GameUI.Instance.m_MoveCount.ToString();
        
        m_ActiveState = eActiveState.MoveAttack;

        // The footstep clip loops at full volume until AnimationState pauses it on arrival.
        m_Audio.Stop();
        m_Audio.loop = true;
        m_Audio.volume = 1.0f;
        m_Audio.clip = m_FootStep;
        m_Audio.Play();
    }

    // 적까지의 거리 체크.
    private void CheckDistance()
    {
        Vector3 enemy = m_TargetPoint.transform.position;

        float distance = Vector3.Distance(enemy, m_Tr.position);

        // 근접공격 / 어쌔신.
        WeaponMgr weapon = WeaponMgr.Instance;
        // The distance is truncated to an int before the test, so 2.9 becomes 2 and still
        // triggers.
        if (m_SkillAssassin && (int)distance <= 2 && m_State != ePlayerState.Assassination)
        {
            weapon.SetRoot(m_Tr);
            weapon.PreWeapon();

            // The knife assassination also needs a non-tyrant target, a remaining count on the
            // current gun, a target that is not crawling, and an enemy that is idle, walking or in
            // MISS. It uses one count, refreshes the item's inventory slot and starts the
            // assassination.
            if (weapon.m_Weapon.m_IsKnife && m_TargetPoint.m_IsEnemey)
            {
                Gun gun = weapon.m_CurGun;
                AIData enemyData = m_TargetPoint.m_EnemyTrans.GetComponent<AIData>();

                if (enemyData.m_Type != AIData.eType.TYRANT_ZOMBIE && gun && gun.m_CurBulletNum > 0)
                {
                    bool crawl = m_TargetPoint.m_EnemyTrans.GetComponent<Enemy>().m_Crawl;

                    if (!crawl)
                    {
                        if (enemyData.m_AniState == AIData.eAniState.IDLE || enemyData.m_AniState == AIData.eAniState.WALK || enemyData.m_AniState == AIData.eAniState.MISS)
                        {
                            // 뒤돌아보는 쪽을 바라보도록 각도 돌리기. ( 어쌔신 )
                            SoundMgr.Instance.Hold();
                            Quaternion _rot = Quaternion.LookRotation(m_TargetPoint.transform.position - m_Tr.position);
                            m_Tr.rotation = _rot;

                            gun.m_CurBulletNum--;
                            m_Assassination = true;
                            mainInventory.ItemRefresh(WeaponMgr.Instance.m_ConsumeItem.m_SlotNum);
                        }
                    }
                }
            }
        }

        weapon.SetRoot(m_Tr);
        weapon.PreWeapon();
        Gun wGun = weapon.m_CurGun;

        // Only non-knife guns with a missile update the flag. Otherwise the flag from an earlier
        // tick is kept for Shot below.
        if (wGun && !weapon.m_Weapon.m_IsKnife && wGun.m_Missile)
        {
            wGun.m_Missile.m_Shooter = m_Tr;
            m_AttackFlag = wGun.AttackCheck(m_TargetPoint.m_IsEnemey, distance);
        }
        
        Shot(m_TargetPoint.transform);
    }

    /// <summary>
    /// Each call turns the character part of the way toward the target. With a deltaTime of 0.02, t
    /// is 0.2, so each tick closes 20% of the remaining angle. Both flags also stop the agent.
    /// </summary>
    private void Shot(Transform target)
    {
        if (m_AttackFlag == 1)
        {
            mainInventory.ItemRefresh(WeaponMgr.Instance.m_ConsumeItem.m_SlotNum);

            m_Nav.Stop();
            
            Quaternion _rot = Quaternion.LookRotation(target.position - m_Tr.position);
            m_Tr.rotation = Quaternion.Slerp( m_Tr.rotation , _rot, 10.0f * Time.deltaTime);            
        }
        else if (m_AttackFlag == 2)
        {
            shakeDuration = 1.0f;
            m_Camera.localPosition = m_OriginalCameraPos;
            m_Nav.Stop();

            Quaternion rot = Quaternion.LookRotation(target.position - m_Tr.position);
            m_Tr.rotation = Quaternion.Slerp(m_Tr.rotation, rot, 10.0f * Time.deltaTime);
        }
    }    

    // 타 플레이어 처리.
    private void OtherPlayer()
    {
        m_SyncTime += Time.deltaTime;

        m_Tr.position = Vector3.Lerp(m_Tr.position, curPos, m_SyncTime / m_SyncDelay);
        m_Tr.rotation = Quaternion.Slerp(m_Tr.rotation, curRot, m_SyncTime / m_SyncDelay);
    }

    /// <summary>
    /// Only marks the death. AnimationState then switches to Die and PlayerAction stops, and the
    /// continue popup offers Reset.
    /// </summary>
    public void Die()
    {
        m_Audio.Stop();
        m_Audio.PlayOneShot(m_DieSound);
        GameUI.Instance.SetSuvivorNum(-1);
        m_bDie = true;
        GameUI.Instance.Notice("The survivor died.", 32);
        m_Continue.gameObject.SetActive(true);
    }

    // 캐릭터의 좀비에게 공격당할 때.
    void OnCollisionEnter(Collision coll)
    {
        if (m_State == ePlayerState.Die || TheaterMgr.Instance.IsPlaying())
        {
            return;
        }

        if (coll.collider.CompareTag("TAG_HAND"))
        {
            AIData.eAniState eState = coll.transform.GetComponentInParent<AIData>().m_AniState;

            if (eState == AIData.eAniState.ATTACK)
            {
                m_Audio.PlayOneShot(m_HitSound);
                int damage = coll.collider.GetComponentInParent<AIData>().m_Power;

                // Random.Range(int, int) excludes its upper bound, so a power of 50 deals between
                // 41 and 50. The negative value passed to SetFillAmout lowers the bar.
                damage -= Random.Range(0, 10);
                m_HpBar.SetFillAmout(-damage);
                ContactPoint[] contacts = coll.contacts;
                m_Effect.Effect(contacts[0].point, m_Tr);

                if (m_Dmg) m_Dmg.Damage(damage, damage, true);

                if (m_HpBar.m_CurHp <= 0) Die();
            }

        }
        else if (coll.collider.CompareTag("TAG_ATTACKOBJ"))
        {
            m_Audio.PlayOneShot(m_HitSound);
            AttackCollision attack = coll.transform.GetComponent<AttackCollision>();

            int damage = (int)attack.m_Power;

            damage -= Random.Range(0, 10);
            m_HpBar.SetFillAmout(-damage);
            // The attack object is destroyed on contact even if the hit does not kill.
            Destroy(coll.gameObject);

            ContactPoint[] contacts = coll.contacts;
            m_Effect.Effect(contacts[0].point, m_Tr);
            if (m_Dmg) m_Dmg.Damage(damage, damage, true);

            if (m_HpBar.m_CurHp <= 0) Die();
        }
    }

    /// <summary>
    /// Sets m_Build while the character is idle or already building inside a buildable trigger that
    /// is not stopped, or inside a hiding spot. AnimationState then switches to Build.
    /// </summary>
    void OnTriggerStay(Collider coll){
        if (m_State == ePlayerState.Die || TheaterMgr.Instance.IsPlaying() || m_Assassination)
        {
            return;
        }

        // 건축.
        if (coll.tag.Equals("TAG_DYNAMICWALL") ||
            coll.tag.Equals("TAG_TURRET") ||
            coll.tag.Equals("TAG_BOMBS"))
        {
            Build build = coll.GetComponent<Build>();

            if (!build.m_IsBuildStop)
            {
                if (m_State == ePlayerState.Idle ||
                    m_State == ePlayerState.Build)
                {
                    m_Build = true;
                }
            }
        }
        else if (coll.tag.Equals("TAG_HIDE"))
        {
            if (m_State == ePlayerState.Idle ||
                    m_State == ePlayerState.Build)
            {
                m_Build = true;
            }
        }
    }

    /// <summary>
    /// Ends an assassination and goes back to Idle. CheckTaken calls it when the two seconds run
    /// out.
    /// </summary>
    public void OnEventAssassinationFinish()
    {
        m_Assassination = false;
        m_Animator.SetBool("IsAssassination", false);
        m_State = ePlayerState.Idle;
    }

    // 평소 모습.
    public void OnHide(bool isPlayer)
    {
        if (m_State == ePlayerState.Die) return;
        m_bHide = !isPlayer;

        GameObject playerModel = m_Tr.FindChild("Model/LOD_2-anims-separated").gameObject;
        playerModel.SetActive(isPlayer);

        GameObject zombieModel = m_Tr.FindChild("Model/low melty zombie").gameObject;
        zombieModel.SetActive(!isPlayer);
        // The animator is fetched again because the active model has changed, and
        // GetComponentInChildren skips inactive objects by default.
        m_Animator = GetComponentInChildren<Animator>();

        if (isPlayer)
        {
            m_Nav.speed = moveSpeed;
            m_Animator.speed = 1;
            
            m_Tr.root.tag = "TAG_PLAYER";
            m_Tr.gameObject.layer = LayerMask.NameToLayer("Player");
            m_HideOff.gameObject.SetActive(false);
        }
        else
        {
            m_Nav.speed = 3;
            m_Animator.speed = 2;
            StartCoroutine("HideTime");

            m_Tr.root.tag = "TAG_HIDEZOMBIE";
            m_Tr.gameObject.layer = LayerMask.NameToLayer("HideZombie");
            m_HideOff.gameObject.SetActive(true);
        }

        m_HideEffect.gameObject.SetActive(true);
        m_HideEffect.Play();
    }

    /// <summary>
    /// Refills the timer and shows the player model again. When HideTime calls this, stopping
    /// "HideTime" also ends that calling coroutine.
    /// </summary>
    public void HideOff()
    {
        m_CurTime = m_HideTime;
        OnHide(true);

        StopCoroutine("HideTime");
        GameUI.Instance.GameInfoNotice("Hide Time", false);
    }

    /// <summary>
    /// While no theater sequence is playing, counts m_CurTime down and shows the whole seconds:
    /// 24.7 is shown as 24. At zero it calls HideOff.
    /// </summary>
    private IEnumerator HideTime()
    {
        while(m_State != ePlayerState.Die)
        {
            yield return coroutingWait;
            if (!TheaterMgr.Instance.IsPlaying())
            {
                m_CurTime -= Time.deltaTime;

                int time = (int)m_CurTime;
                string str = "Hide Time : " + time.ToString();
                GameUI.Instance.GameInfoNotice(str, true);

                if (m_CurTime <= 0)
                {
                    HideOff();
                }
            }
        }
    }
}
