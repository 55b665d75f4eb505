/*
 * Keeps one zombie locked as the current target and tracks an aim/attack state for it. The trigger
 * callbacks lock onto the first zombie-tagged collider while nothing is targeted and the state is
 * not eNull. CheckAttack asks CheckState whether that target is still active, and CheckState
 * clears the lock when the target is down or idle. A cleared lock lets the trigger callbacks pick
 * a new zombie. AttackRayCast runs a separate line-of-sight test.
 */
using UnityEngine;

public class AttackSensor : MonoBehaviour
{       
    public enum eState
    {
        eNull,
        eWait,
        eAim,
        Attack
    }

    public eState m_State { get; set; }
    public Transform m_Enemy { get; set; }
    public bool m_IsTargeting { get; set; }

    /// <summary>
    /// A true result promotes only eAim to Attack; any other state stays as it is.
    /// </summary>
    public bool CheckAttack(Transform player)
    {
        bool res = CheckState();

        if (m_State == eState.eAim && res)
        {
            m_State = eState.Attack;            
        }

        return res;
    }

    public bool AttackRayCast(Transform enemyPos, Transform player)
    {
        Vector3 direction = enemyPos.position - player.position;
        float angle = Vector3.Angle(direction, player.forward);

        RaycastHit hit;
        // The Default layer is in the mask, so geometry on it can block the ray; only a first hit
        // tagged zombie or hand counts.
        int layerMask = (1 << LayerMask.NameToLayer("Zombie")) | (1 << LayerMask.NameToLayer("Hand")) | (1 << LayerMask.NameToLayer("Default"));
		// The ray starts 3 units up the player's up axis, with a direction taken from the player's
		// base toward the enemy.
		if(Physics.Raycast(player.position + player.up * 3.0f, direction.normalized, out hit, 1000.0f, layerMask)) 
        {
            if (hit.transform.CompareTag("TAG_ZOMBIE") || hit.transform.CompareTag("TAG_HAND")) return true;
        }

        return false;
    }

    void OnTriggerEnter(Collider coll)
    {
        // The lock keeps the first zombie; later ones are ignored until CheckState clears it.
        if (m_IsTargeting) return;

        if (coll.CompareTag("TAG_ZOMBIE") && m_State != eState.eNull) 
        {
            m_IsTargeting = true;   
            m_Enemy = coll.transform;
            m_State = eState.eAim;            
        }
    }

    /// <summary>
    /// This repeats the Enter logic, so a zombie already inside the trigger is picked up once the
    /// lock is released.
    /// </summary>
    void OnTriggerStay(Collider coll)
    {
        if (m_IsTargeting) return;
        if (coll.CompareTag("TAG_ZOMBIE") && m_State != eState.eNull)
        {
            m_IsTargeting = true;
            m_Enemy = coll.transform;
            m_State = eState.eAim;                       
        }
    }

    int CheckDistance(Transform enemy, Transform player)
    {
        float distance = Vector3.Distance(enemy.position, player.position);
        WeaponMgr ins = WeaponMgr.Instance;
        ins.SetRoot(player);
        ins.PreWeapon();
        Gun curgun = ins.m_CurGun;
        curgun.m_Missile.m_Shooter = player;
        return curgun.AttackCheck(true, distance);
    }

    bool CheckState()
    {
        if (m_Enemy) 
        {
            Enemy targetstate = m_Enemy.GetComponent<Enemy>();
            AIData aiData = targetstate.m_AIState;

            if (aiData.m_AniState == AIData.eAniState.DOWN) 
            {
                m_IsTargeting = false;
                return false;
            }            

            // These four animation states count as engaged; any other state falls through and
            // releases the lock.
            if (aiData.m_AniState == AIData.eAniState.ATTACK 
                || aiData.m_AniState == AIData.eAniState.FINDRUN 
                || aiData.m_AniState == AIData.eAniState.TRACE
                || aiData.m_AniState == AIData.eAniState.DAMAGE) return true;
        }
        
        m_IsTargeting = false;
        return false;
    }
}
