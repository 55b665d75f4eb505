    /*
     * Base for placeable objects. Awake collects the nav obstacle, radial progress bar, collider,
     * canvas, panel animators and camera, finds the player by tag, and leaves the object unbuilt:
     * build stopped, obstacle off, collider a trigger. Building starts construction unless
     * m_IsColliding is set, and BuildComplete makes the object solid, turns the obstacle on and
     * hides the panel. GetWorldPoint turns the first touch into a ground point, remembering the
     * last hit as a fallback.
     */
    using UnityEngine;
using ProgressBar;

public class Build : MonoBehaviour 
{
    #region 변수
    public bool m_Destroy{ get; set; }
    /// <summary>
    /// Awake starts every built object at 1000.
    /// </summary>
    public int m_Hp{ get; set; }

    [HideInInspector]
    public bool m_IsBuildStop{ get; set; }
    /// <summary>
    /// Building clears this reference and BuildCancle destroys whatever it holds.
    /// </summary>
    public GameObject m_Obj{ get; set; }
    public bool m_IsComplete{ get; set; }

    /// <summary>
    /// While true, Building refuses and returns false.
    /// </summary>
    protected bool m_IsColliding = false;

    public ParticleSystem m_ObjExplosion = null;

    protected Collider m_Coll = null;
    protected NavMeshObstacle m_NavObs = null;
    protected ProgressRadialBehaviour m_ProgressBar = null;
    protected Transform m_Canvas = null;
    protected Transform m_MainCamera = null;
    protected Animator m_Ani = null;
    protected Animator m_BuildAni = null;
    protected Animator m_DestroyAni = null;
    protected Transform m_Panel = null;
    protected ParticleSystem m_Explosion = null;
    protected MeshRenderer m_MeshRen = null;
    protected PlayerController m_Player = null;

    /// <summary>
    /// Starts at Vector3.zero, so GetWorldPoint returns the origin until a first raycast hit.
    /// </summary>
    private Vector3 m_PrePos;  // 직전의 좌표
    #endregion

    #region 함수
    void Awake()
    {
        m_Hp = 1000;

        m_NavObs = GetComponent<NavMeshObstacle>();

        m_ProgressBar = GetComponentInChildren<ProgressRadialBehaviour>();
        // Progress stays still until a builder in the trigger sets a speed.
        m_ProgressBar.ProgressSpeed = 0f;

        // Subclass trigger handlers check this flag, so contacts do nothing until Building clears
        // it.
        m_IsBuildStop = true;

        // Agents can path through the object until BuildComplete enables the obstacle.
        m_NavObs.enabled = false;
        m_IsComplete = false;

        // The first collider found on this object or its children; it stays a trigger until
        // completion.
        m_Coll = GetComponentInChildren<Collider>();
        m_Coll.isTrigger = true;

        m_Canvas = transform.FindChild("Canvas");
        m_Panel = m_Canvas.FindChild("Panel");
        // Needs a camera tagged MainCamera.
        m_MainCamera = Camera.main.transform;

        m_Ani = m_Panel.FindChild("ProgressRadialHollow").GetComponent<Animator>();
        m_BuildAni = m_Panel.FindChild("BuildingUI").GetComponent<Animator>();

        // Looks for TAG_PLAYER first, then TAG_HIDEZOMBIE; if neither exists, m_Player stays null.
        if (GameObject.FindGameObjectWithTag("TAG_PLAYER"))
        {
            m_Player = GameObject.FindGameObjectWithTag("TAG_PLAYER").GetComponent<PlayerController>();
        }
        else if (GameObject.FindGameObjectWithTag("TAG_HIDEZOMBIE"))
        {
            m_Player = GameObject.FindGameObjectWithTag("TAG_HIDEZOMBIE").GetComponent<PlayerController>();
        }
    }

    /// <summary>
    /// 건설
    /// </summary>
    public virtual bool Building()
    {
        if (m_IsColliding)
            return false;

        m_IsBuildStop = false;

        // Every build starts the bar full.
        m_ProgressBar.Value = 100;

        m_Obj = null;

        return true;
    }

    /// <summary>
    /// 취소
    /// </summary>
    public virtual void BuildCancle()
    {
        Destroy(m_Obj);
    }

    /// <summary>
    /// 설치완료
    /// </summary>
    public virtual void BuildComplete()
    {
        // Completion order: block navigation, make the collider solid, mark complete, hide the
        // build panel.
        m_NavObs.enabled = true;

        m_Coll.isTrigger = false;

        m_IsComplete = true;

        transform.FindChild("Canvas/Panel").gameObject.SetActive(false);
    }

    /// <summary>
    /// 오브젝트 이동
    /// </summary>
    protected void ObjectMove()
    {
    }

    /// <summary>
    /// 월드 좌표 구하기
    /// </summary>
    protected Vector3 GetWorldPoint(int layerMask)
    {
        // UI 이벤트 처리 중이라면 이벤트 패스.
        GameObject _goEventSystem = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
        // While a selected UI object sits on the InvenUI layer, the last position is returned so
        // using the inventory does not move the object.
        if (_goEventSystem != null && LayerMask.LayerToName(_goEventSystem.layer) == "InvenUI")
        {
            return m_PrePos;
        }

        Camera _touchCam = Camera.main;
        Ray ray;
        RaycastHit hitInfo;
        // Raycast for terrain 
        Vector3 vecResult;

        // Without a touch the object keeps the last position.
        if (Input.touchCount == 0) return m_PrePos;
        // Only the first touch is used.
        Touch _touch = Input.GetTouch(0);
        ray = _touchCam.ScreenPointToRay(_touch.position);

        // Hits count only on layers in layerMask and within 1000 units.
        if (Physics.Raycast(ray, out hitInfo, 1000f, layerMask))
        {
            // Each hit also becomes the fallback position for later misses.
            vecResult = m_PrePos = hitInfo.point;
            return vecResult;
        }
        else
        {
            return m_PrePos;
        }
    }
    #endregion
}
