/*
 * Spawns m_ResourceObj at the position of whatever this object hits; m_Power holds the damage that
 * NPC reads.
 */
using UnityEngine;

public class AttackCollision : MonoBehaviour {

    public GameObject m_ResourceObj;

    //파워 값 설정
    public float m_Power
    {
        get;
        set;
    }

    private void OnCollisionEnter(Collision coll)
    {
        Instantiate(m_ResourceObj, coll.transform.position, Quaternion.identity);
    }
}
