/*
 * Fires a projectile for ranged attacks. Each Attack spawns m_ResourceObj at the child
 * LongAttackPos and stores the power on its AttackCollision. It then pushes the projectile's
 * Rigidbody along the pivot's forward with force m_Speed and destroys it after m_DestroyTime
 * seconds.
 */
using UnityEngine;

public class LongAttack : MonoBehaviour {

    public float m_DestroyTime;
    public float m_Speed;

    public GameObject m_ResourceObj;
    
    //생성될 장거리 공격 오브젝트
    private GameObject m_AttackObj;
    private Rigidbody m_Rigid;

    public void Attack(Transform pivot, Transform target, float power)
    {   
        // Must run first, because it assigns m_Rigid for this shot.
        CreateAttackObject(power);
        m_Rigid.AddForce(pivot.forward * m_Speed);

        Destroy(m_AttackObj, m_DestroyTime);
    }
    
    //장거리 공격 오브젝트 생성 시 파워값, ResourceObject 전달
    private void CreateAttackObject(float power)
    {
        Vector3 createPos = transform.FindChild("LongAttackPos").position;
        m_AttackObj = Instantiate(m_ResourceObj, createPos, Quaternion.identity);
        m_AttackObj.GetComponentInChildren<AttackCollision>().m_Power = power;
        m_Rigid = m_AttackObj.GetComponentInChildren<Rigidbody>();
    }
}
