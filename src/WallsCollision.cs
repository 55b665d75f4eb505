/*
 * Keeps a flag for wall contact that other code can set through its public setter. Only
 * OnCollisionExit changes it, clearing it when a wall or dynamic wall separates.
 */
using UnityEngine;

public class WallsCollision : MonoBehaviour
{
    public bool m_IsCollision { get; set; }

    public Vector3 m_CollisionPos { get; set; }

    void OnCollisionEnter(Collision coll)
    {

    }

    void OnCollisionStay(Collision coll)
    {

    }

    void OnCollisionExit(Collision coll)
    {
        if (coll.collider.tag == "TAG_WALL" ||
            coll.collider.tag == "TAG_DYNAMICWALL")
        {
            m_IsCollision = false;
        }
    }
}
