/*
 * A fence piece, dragged into place and then built, has an HP bar and is destroyed by damage.
 * Start prepares the explosion, animator, see-through shader, HP bar and build speed. While
 * m_IsBuildStop is true, Update keeps moving m_Obj to the point on the Land layer. Trigger
 * callbacks set the progress bar speed while the player builds and track overlaps with turrets or
 * walls. Collisions subtract HP, and at zero HP the fence plays its destruction and removes itself
 * after four seconds.
 */
using UnityEngine;

public class DragWalls : Build
{ 
    private EnmeyHpBar m_HpBar;
    public float m_ProgressSpeed = 0;
	// Use this for initialization
	void Start () {
        m_Explosion = m_ObjExplosion.GetComponent<ParticleSystem>();
        // Paused here so the explosion only plays when HP reaches zero in OnCollisionEnter.
        m_Explosion.Pause(true);
        Transform model = transform.Find("model"); 
        m_DestroyAni = model.GetComponent<Animator>();
        m_MeshRen = model.GetComponent<MeshRenderer>();
        // Additive shader stays until BuildComplete swaps in Mobile/Bumped Diffuse.
        m_MeshRen.material.shader = Shader.Find("Mobile/Particles/Additive");
        Transform hpBarPos = transform.FindChild("HPBarPos/Canvas/Objecct_Hp_Panel");
        m_HpBar = hpBarPos.GetComponent<EnmeyHpBar>();
        // The skill bonus is added before the bar is set, so the bar's max includes it: base 100
        // plus bonus 20 gives max and current 120.
        m_Hp += SkillData.AddFence();
        m_HpBar.m_MaxHp = m_Hp;
        m_HpBar.m_CurHp = m_Hp;
        // Given the whole HP here, while hits pass negative damage.
        m_HpBar.SetFillAmout(m_Hp);
        // This value becomes the progress bar speed in OnTriggerStay while the player builds.
        m_ProgressSpeed += SkillData.GetSkillToFloat("BuildTimeDown");
    }

    void Update()
    {
        m_Canvas.LookAt(m_MainCamera);
        if (m_IsBuildStop)
        {
            ObjectMove();
        }        
    }
    public override void BuildCancle()
    {
        Destroy(m_Obj);
    }
    public override bool Building()
    {     
        // The layer is switched to Fence before the base building step runs.
        gameObject.layer = LayerMask.NameToLayer("Fence");
        return base.Building();
    }
    public override void BuildComplete()
    {
        base.BuildComplete();
        m_MeshRen.material.shader = Shader.Find("Mobile/Bumped Diffuse");
        m_Player.BuildComplete();
    }
    void ObjectMove()
    {
       base.ObjectMove();

        // Mask from the layer index: if Land were layer 8, the mask is 256, so GetWorldPoint gets
        // only that layer.
        int layerMask = 1 << LayerMask.NameToLayer("Land");
        m_Obj.transform.position = GetWorldPoint(layerMask);
    }

    void OnTriggerEnter(Collider coll)
    {
      
    }
    void OnCollisionEnter(Collision coll)
    {
        if (coll.collider.CompareTag("TAG_HAND"))
        {
            // Hands hurt the fence only while their AIData state is ATTACK, so touching outside an
            // attack does nothing.
            AIData.eAniState state = coll.transform.GetComponentInParent<AIData>().m_AniState;
            if(state == AIData.eAniState.ATTACK)
            {
                int damage = coll.collider.GetComponentInParent<AIData>().m_Power;
                m_Hp -= damage;
                m_HpBar.SetFillAmout(-damage);
                // Disabling the obstacle and collider frees navigation and stops further hits
                // during the four-second delay for the animation and explosion.
                if (m_Hp <= 0)
                {              
                    m_Destroy = true;
                    m_Explosion.Play(true);
                    m_DestroyAni.enabled = true;
                    m_DestroyAni.SetTrigger("IsDestroy");
                    GetComponent<NavMeshObstacle>().enabled = false;
                    GetComponent<BoxCollider>().enabled = false;
                    Destroy(gameObject, 4);
                }
            }            
        }
        else if (coll.collider.CompareTag("TAG_ATTACKOBJ"))
        {
            AttackCollision attackColl = coll.transform.GetComponent<AttackCollision>();
            int damage = (int)attackColl.m_Power;
            m_Hp -= damage;
            m_HpBar.SetFillAmout(-damage);
            // The attack object is removed on every hit, whether or not the fence survives.
            Destroy(coll.gameObject);

            if (m_Hp <= 0)
            {
                m_Destroy = true;
                m_Explosion.Play(true);
                m_DestroyAni.enabled = true;
                m_DestroyAni.SetTrigger("IsDestroy");
                GetComponent<NavMeshObstacle>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;
                Destroy(gameObject, 4);
            }
        }
    }

    public void Destroy()
    {
        Destroy(gameObject);
        Destroy(m_Obj);
    }

    void OnTriggerStay(Collider coll)
    {
        // While the theater plays, progress is held at zero and the rest, including the overlap
        // flag, is skipped.
        if(TheaterMgr.Instance.IsPlaying())
        {
            m_ProgressBar.ProgressSpeed = 0;
            return;
        }
        if (!m_IsBuildStop)
        {
            if (coll.tag.Equals("TAG_PLAYER"))
            {
                // Progress runs only while the player's m_Build is set; otherwise speed drops to
                // zero and build animations stop.
                if (!m_Player.m_Build)
                {
                    m_ProgressBar.ProgressSpeed = 0;
                    if (m_Ani.gameObject.activeSelf) m_Ani.SetBool("IsBuilding", false);
                    if (m_BuildAni) m_BuildAni.SetBool("IsBuild", false);
                }
                else
                {
                    m_ProgressBar.ProgressSpeed = m_ProgressSpeed;
                    m_Ani.SetBool("IsBuilding", true);
                    m_BuildAni.SetBool("IsBuild", true);
                }
            }
        }
        // Overlap flag is cleared again in OnTriggerExit.
        if (coll.tag.Equals("TAG_TURRET") || coll.tag.Equals("TAG_WALL"))
        {
            m_IsColliding = true;
        }
    }
    void OnTriggerExit(Collider coll)
    {
        if (!m_IsBuildStop)
        {
            if (coll.tag.Equals("TAG_PLAYER"))
            {
                // Leaving stops progress only when m_Panel is active.
                if (m_Panel.gameObject.activeSelf)
                {
                    m_ProgressBar.ProgressSpeed = 0;
                    if (m_Ani.gameObject.activeSelf) m_Ani.SetBool("IsBuilding", false);
                    if (m_BuildAni.gameObject.activeSelf) m_BuildAni.SetBool("IsBuild", false);
                }
            }
        }
        if (coll.tag.Equals("TAG_TURRET") || coll.tag.Equals("TAG_WALL"))
        {
            m_IsColliding = false;
        }
    }
}
