/*
 * Holds the waypoints placed as children of this zone and hands out a random one.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPoint
{
    public Vector3 pos;
    public bool check;
}
public class SafeZone : MonoBehaviour
{
    public Dictionary<int, WayPoint> m_DicWayPoint = new Dictionary<int, WayPoint>();

    int m_TargetZoneID;

    Vector3 m_Pos;
    // Use this for initialization
    void Start()
    {
        Parsing();
    }

    void Parsing()
    {
        for (int i = 0; i < this.transform.childCount; i++)
        {
            // Children must be named WayPoint0 up to WayPoint followed by the child count minus
            // one; the loop index, not child order, picks each one.
            Vector3 pos = this.transform.FindChild("WayPoint" + i.ToString()).transform.position;

            WayPoint wayPoint = new WayPoint();
            wayPoint.pos = pos;
            wayPoint.check = true;
            m_DicWayPoint.Add(i, wayPoint);
        }
    }

    public Vector3 GetWayPoint()
    {
        Vector3 returnVal = Vector3.zero;

        // Random.Range with int bounds excludes the upper one, so idx covers every key. An empty
        // set, or a waypoint whose check is false, yields Vector3.zero.
        int idx = Random.Range(0, m_DicWayPoint.Count);
        if (m_DicWayPoint.ContainsKey(idx))
        {
            WayPoint findVal = m_DicWayPoint[idx];

            if (findVal.check)
            {
                returnVal = findVal.pos;
            }
        }

        return returnVal;
    }
}
