/*
 * Runs a buildable turret built on Build. While being placed, it follows the pointer over Land.
 * Its build progress advances only while the player stands in its trigger and is building.
 * BuildComplete turns on the TurretSensor and the bullet counter, and from then on the sensor's
 * Attack calls rotate the turret, fire the Gun and refresh the ammo display. Hits from attacking
 * zombie hands or attack objects lower its hp. At zero it explodes, disables its obstacle and
 * collider, and removes itself four seconds later.
 */
using UnityEngine;
using UnityEngine.UI;

public class Turret_Normal : Build
{
    /// <summary>
    /// Used as a Slerp factor scaled by Time.deltaTime. With a delta of 0.02 s, t is 0.14, so each
    /// Attack call turns the turret 14% of the remaining angle toward the target.
    /// </summary>
    public const float m_RotSpeed = 7f;

    /// <summary>
    /// Applied to the progress bar only while the player is inside the trigger and building;
    /// otherwise the speed is set to 0.
    /// </summary>
    public float m_ProgressSpeed;
    private Animator m_BulletUI;
    private Transform m_BulletNum;
    private Text m_BulletMax;
    private Text m_BulletCur;
    private EnmeyHpBar m_HpBar;

    private TurretSensor m_Sensor;

    private readonly WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.CANVAS_UPDATE_TIME);

    private Gun m_Gun;

    // Use this for initialization
    void Start()
    {
        m_Sensor = transform.FindChild("AutoCannon/Gyroscope/Sensor").GetComponent<TurretSensor>();
        // The sensor stays inactive until BuildComplete, so an unfinished turret cannot acquire
        // targets.
        m_Sensor.gameObject.SetActive(false);

        m_Gun = GetComponent<Gun>();

        m_DestroyAni = GetComponent<Animator>();

        m_Explosion = m_ObjExplosion.GetComponent<ParticleSystem>();
        // The explosion particles are held paused until hp reaches zero.
        m_Explosion.Pause(true);

        m_BulletNum = transform.FindChild("Canvas_BulletNum");
        m_BulletCur = m_BulletNum.FindChild("Panel/CurrentNum").GetComponent<Text>();
        m_BulletMax = m_BulletNum.FindChild("Panel/MaxNum").GetComponent<Text>();

        Transform hpbar = transform.FindChild("HPBarPos/Canvas/Objecct_Hp_Panel");
        m_HpBar = hpbar.GetComponent<EnmeyHpBar>();

        this.m_Destroy = false;
    }

    /// <summary>
    /// Gives the turret and both bar values the same number, so the bar starts full. This needs
    /// Start to have run, because m_HpBar is assigned there.
    /// </summary>
    public void SetHp(int hp)
    {
        m_Hp = m_HpBar.m_MaxHp = m_HpBar.m_CurHp = hp;
        m_HpBar.SetFillAmout(hp);
    }

    void Update()
    {
#region //인식 UI 및 BulletNum UI
        // Both canvases are turned toward the camera every frame so they stay readable.
        this.m_Canvas.LookAt(m_MainCamera);
        m_BulletNum.LookAt(m_MainCamera);
#endregion

        // While this flag is set, the placement object is moved each frame to the point
        // GetWorldPoint returns on the Land layer.
        if (m_IsBuildStop)
            ObjectMove();
    }

    public void Attack(Transform target)
    {
        // Calls are ignored until the build is complete and after the turret is destroyed, since
        // m_Destroy is set when hp reaches zero.
        if (!this.m_IsComplete)
            return;
        if (this.m_Destroy) return;

        Gun gun = GetComponent<Gun>();
        // With no bullets left, the rotation, shoot animation, firing and UI update are all
        // skipped.
        if (gun.m_CurBulletNum > 0)
        {
            Quaternion rot = Quaternion.LookRotation(target.position - transform.position);
            transform.rotation = Quaternion.Slerp(transform.rotation, rot, m_RotSpeed * Time.deltaTime);

            TurretAnimation("IsShoot", true);

            gun.m_Missile.m_Shooter = this.transform;
            m_Gun.AttackCheck(true, 0);

            SetBulletUI(gun);
        }
    }

    void SetBulletUI(Gun gun)
    {
        // The low-ammo threshold is a tenth of the maximum, using integer division. With a maximum
        // of 30 it is 3, so the count shows yellow from 3 down to 1 and red at 0.
        int lowAmmo = gun.m_BulletMax / 10;
        if (gun.m_CurBulletNum <= 0)
            m_BulletCur.color = Color.red;
        else if (gun.m_CurBulletNum <= lowAmmo)
            m_BulletCur.color = Color.yellow;
        m_BulletMax.text = gun.m_BulletMax.ToString();
        m_BulletCur.text = gun.m_CurBulletNum.ToString();
    }

    public void TurretAnimation(string name, bool flag)
    {
        m_DestroyAni.SetBool(name, flag);
    }

    public override void BuildCancle()
    {
        base.BuildCancle();
    }

    public override bool Building()
    {
        // The layer switches to Turret as soon as building starts, before the base logic runs.
        this.gameObject.layer = LayerMask.NameToLayer("Turret");

        return base.Building();
    }

    public override void BuildComplete()
    {
        base.BuildComplete();

        // Enabling the sensor here is what lets targeting begin.
        m_Sensor.gameObject.SetActive(true);

        TurretAnimation("IsComplete", true);

        Gun gun = GetComponent<Gun>();
        // The bullet counter is shown only if the turret carries a Gun.
        if (gun)
        {
            m_BulletNum.gameObject.SetActive(true);
            m_BulletMax.text = gun.m_BulletMax.ToString();
            m_BulletCur.text = gun.m_CurBulletNum.ToString();
        }

        // The player is notified last, after the turret's own state and UI are set.
        m_Player.BuildComplete();
    }

    void ObjectMove()
    {
        base.ObjectMove();

        // The shift turns a layer index into a bit mask. If Land were layer 8, the mask would be
        // 256.
        int layerMask = 1 << LayerMask.NameToLayer("Land");
        this.m_Obj.transform.position = GetWorldPoint(layerMask);
    }

    void OnCollisionEnter(Collision coll)
    {
        // Hand contacts deal damage only while the attacker's animation state is ATTACK; other
        // states do nothing.
        if (coll.collider.CompareTag("TAG_HAND"))
        {
            AIData ai = coll.transform.GetComponentInParent<AIData>();
            AIData.eAniState state = ai.m_AniState;

            switch (state)
            {
                case AIData.eAniState.ATTACK:
                    {
                        int dmg = ai.m_Power;

                        // Hp falls by the attacker's power, and the bar is given the negative
                        // amount.
                        m_Hp -= dmg;
                        m_HpBar.SetFillAmout(-dmg);
                        if (m_Hp <= 0)
                        {
                            // Setting m_Destroy first stops Attack from firing again. The object
                            // is removed 4 seconds later, which leaves time for the explosion and
                            // the destroy animation.
                            m_Destroy = true;
                            m_Explosion.Play(true);
                            TurretAnimation("IsShoot", false);
                            TurretAnimation("IsDestroy", true);
                            m_BulletNum.gameObject.SetActive(false);
                            // Disabling the NavMeshObstacle and collider stops the wreck from
                            // blocking navigation or taking further hits.
                            GetComponent<NavMeshObstacle>().enabled = false;
                            GetComponent<BoxCollider>().enabled = false;
                            Destroy(this.gameObject, 4f);
                        }
                    }
                    break;
            }
        }
        else if (coll.collider.CompareTag("TAG_ATTACKOBJ"))
        {
            AttackCollision attack = coll.transform.GetComponent<AttackCollision>();
            int dmg = (int)(attack.m_Power);
            m_Hp -= dmg;
            m_HpBar.SetFillAmout(-dmg);

            // The projectile is removed on impact even when the hit does not destroy the turret.
            Destroy(coll.gameObject);

            if (m_Hp <= 0)
            {
                m_Destroy = true;
                m_Explosion.Play(true);
                // The animator is enabled before the IsDestroy trigger is set, so the trigger can
                // take effect.
                m_DestroyAni.enabled = true;
                m_DestroyAni.SetTrigger("IsDestroy");
                GetComponent<NavMeshObstacle>().enabled = false;
                GetComponent<BoxCollider>().enabled = false;
                Destroy(this.gameObject, 4);
            }
        }
    }

    /// <summary>
    /// Removes the turret and its placement object m_Obj at once, with no delay or explosion.
    /// </summary>
    public void Destroy()
    {
        Destroy(this.gameObject);
        Destroy(m_Obj);
    }

    void OnTriggerStay(Collider coll)
    {
        // While a theater sequence plays, build progress is frozen no matter who is inside.
        if(TheaterMgr.Instance.IsPlaying())
        {
            m_ProgressBar.ProgressSpeed = 0;
            return;
        }

        if (!m_IsBuildStop)
        {
            if (coll.tag.Equals("TAG_PLAYER"))
            {
                // If the player is inside but not building, progress stops and both build
                // animations are switched off.
                if (!m_Player.m_Build)
                {
                    m_ProgressBar.ProgressSpeed = 0;
                    if (m_Ani.gameObject.activeSelf)
                    {
                        m_Ani.SetBool("IsBuilding", false);
                    }
                    if (m_BuildAni)
                    {
                        m_BuildAni.SetBool("IsBuild", false);
                    }
                }
                else
                {
                    m_ProgressBar.ProgressSpeed = m_ProgressSpeed;
                    if (m_Ani)
                    {
                        m_Ani.SetBool("IsBuilding", true);
                    }
                    if (m_BuildAni)
                    {
                        m_BuildAni.SetBool("IsBuild", true);
                    }
                    // The destroy animator is re-enabled whenever building progresses.
                    m_DestroyAni.enabled = true;
                }
            }
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (!m_IsBuildStop)
        {
            // Progress is stopped only if the panel is visible when the player leaves.
            if (coll.tag.Equals("TAG_PLAYER") && m_Panel.gameObject.activeSelf)
            {
                m_ProgressBar.ProgressSpeed = 0;
                if (m_Ani.gameObject.activeSelf)
                {
                    m_Ani.SetBool("IsBuilding", false);
                }
                if (m_BuildAni)
                {
                    m_BuildAni.SetBool("IsBuild", false);
                }
            }
        }

        // Leaving any turret or wall clears m_IsColliding, whichever object it is.
        if (coll.tag.Equals("TAG_TURRET") ||
            coll.tag.Equals("TAG_WALL"))
        {
            m_IsColliding = false;
        }
    }
}
