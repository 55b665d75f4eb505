/*
 * Gives a parent Turret_Normal a trigger sensor that locks onto one zombie-tagged collider. While
 * that target stays inside, it asks the turret to Attack on every physics step unless a theater
 * sequence is playing. Update drops the lock and stops the shoot animation once the target is
 * gone, lacks a CapsuleCollider or has it disabled.
 */
using UnityEngine;

public class TurretSensor : MonoBehaviour
{
    public bool m_IsTargeting { get; set; }
    public Transform m_Target { get; set; }

    private Turret_Normal m_Turret;

    void Start()
    {
        m_Turret = GetComponentInParent<Turret_Normal>();
        m_IsTargeting = false;
    }

    void Update()
    {
        if (m_Target == null ||
            m_Target.GetComponent<CapsuleCollider>() == null ||
            !m_Target.GetComponent<CapsuleCollider>().enabled)
        {
            m_IsTargeting = false;
            m_Turret.TurretAnimation("IsShoot", false);
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        // While a target is held, newly entering zombies are ignored.
        if (m_IsTargeting) return;

        if (coll.tag.Equals("TAG_ZOMBIE"))
        {
            m_Target = coll.transform;
            m_IsTargeting = true;
        }
    }

    void OnTriggerStay(Collider coll)
    {
        // A zombie already inside can be picked up here after the lock is released, without having
        // to leave and re-enter.
        if (!m_IsTargeting && coll.tag.Equals("TAG_ZOMBIE"))
        {
            m_Target = coll.transform;
            m_IsTargeting = true;
        }

        // Only the locked target triggers Attack; other zombies in range are ignored.
        if (coll.tag.Equals("TAG_ZOMBIE") && m_Target.Equals(coll.transform) &&
            TheaterMgr.Instance.IsPlaying() == false)
        {
            m_Turret.Attack(coll.transform);
        }
    }

    void OnTriggerExit(Collider coll)
    {
        if (coll.transform == m_Target)
        {
            m_IsTargeting = false;
            m_Turret.TurretAnimation("IsShoot", false);
        }
    }
}
