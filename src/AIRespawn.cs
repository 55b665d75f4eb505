/*
 * Spawns pooled AI objects at child transforms named by a prefix plus a numeric ID. RespawnRandom
 * rolls a zombie type. When the area's m_RespawnList_Enemy lacks the rolled type, it falls back to
 * a plain Zombie, then copies that type's stats from AreaInfo onto the spawned AI. CreateObject
 * takes the object from ObjectPoolMgr, places and activates it, and hands it the spawn point and
 * the area's flags. Callers get null when there is no spawn point, no allowed type or no pooled
 * object.
 */
using UnityEngine;

public class AIRespawn : MonoBehaviour {
    protected void Respawn(string objName, int posID = 0)
    {
        if (posID == 0)
        {
            int size = transform.childCount;
            // With no ID given, the integer Random.Range excludes its upper bound, so four
            // children give an ID of 1 to 3.
            posID = UnityEngine.Random.Range(1, size);
        }

        Transform tr = transform.FindChild("Pos" + posID.ToString());
        if (tr == null)
        {
            return;
        }
    }

    protected GameObject Respawn(string path, AreaInfo area, int posID, string objName)
    {
        // The child looked up is path followed by posID, e.g. path "Pos" and ID 2 give "Pos2"; a
        // missing child returns null without spawning.
        Transform tr = area.transform.FindChild(path + posID.ToString());
        if (tr != null)
        {
            return CreateObject(objName, tr, area);
        }
        return null;
    }

    //PosID Random 값 랜덤으로 전달받으면 됨
    protected GameObject RespawnRandom(string path, AreaInfo area, int posID)
    {
        GameObject obj = null;

        Transform tr = area.transform.FindChild(path + posID.ToString());
        if (tr != null)
        {
            // Values run 0 to 99, so the bands below cover 11, 15, 25 and 49 of them: Tyrant,
            // Reaper, Melty, then plain Zombie.
            int zombieRand = UnityEngine.Random.Range(0, 100);

            if (zombieRand <= 10)
            {
                //타이탄 좀비
                if (area.m_RespawnList_Enemy.Contains("TyrantZombie"))
                {
                    obj = CreateObject("TyrantZombie", tr, area);
                    EnemyState(obj, area.m_THp, area.m_TPower, area.m_TWalkSpeed, area.m_TRunSpeed);
                }

                //위에 없으면 일반 좀비
                else if (area.m_RespawnList_Enemy.Contains("Zombie"))
                {
                    obj = CreateObject("Zombie", tr, area);
                    EnemyState(obj, area.m_ZHp, area.m_ZPower, area.m_ZWalkSpeed, area.m_ZRunSpeed);
                }
            }
            else if(zombieRand <= 25)
            {
                //리아퍼 좀비
                if (area.m_RespawnList_Enemy.Contains("ReaperZombie"))
                {
                    obj = CreateObject("ReaperZombie", tr, area);
                    EnemyState(obj, area.m_RHp, area.m_RPower, area.m_RWalkSpeed, area.m_RRunSpeed);
                }

                //위에 없으면 일반 좀비
                else if (area.m_RespawnList_Enemy.Contains("Zombie"))
                {
                    obj = CreateObject("Zombie", tr, area);
                    EnemyState(obj, area.m_ZHp, area.m_ZPower, area.m_ZWalkSpeed, area.m_ZRunSpeed);
                }
            }
            else if (zombieRand <= 50)
            {
                //감염된 좀비
                if (area.m_RespawnList_Enemy.Contains("MeltyZombie"))
                {
                    obj = CreateObject("MeltyZombie", tr, area);
                    EnemyState(obj, area.m_MHp, area.m_MPower, area.m_MWalkSpeed, area.m_MRunSpeed);
                }

                //위에 없으면 일반 좀비
                else if (area.m_RespawnList_Enemy.Contains("Zombie"))
                {
                    obj = CreateObject("Zombie", tr, area);
                    EnemyState(obj, area.m_ZHp, area.m_ZPower, area.m_ZWalkSpeed, area.m_ZRunSpeed);
                }
            }

            //50% 확률로 일반 좀비
            else
            {
                if (area.m_RespawnList_Enemy.Contains("Zombie"))
                {
                    obj = CreateObject("Zombie", tr, area);
                    EnemyState(obj, area.m_ZHp, area.m_ZPower, area.m_ZWalkSpeed, area.m_ZRunSpeed);
                }
            }
        }

        // Stays null when the spawn point is missing, when neither the rolled type nor Zombie is
        // in the list, or when the pool has no object.
        return obj;
    }

    /// <summary>
    /// Runs after CreateObject has already activated the object, so these per-area values replace
    /// the stats the AI carried when it was enabled.
    /// </summary>
    private void EnemyState(GameObject obj, int hp, int power, float walkSpeed, float runSpeed)
    {
        if (obj)
        {
            AIAction ai = obj.GetComponent<AIAction>();
            if (ai)
            {
                ai.m_AIState.m_HP = hp;
                ai.m_AIState.m_Power = power;
                ai.m_AIState.m_WalkSpeed = walkSpeed;
                ai.m_AIState.m_RunSpeed = runSpeed;
            }
        }
    }

    //GameObject 리턴용 생성, 생성되면 리턴
    protected GameObject CreateObject(string objName, Transform tr, AreaInfo area)
    {
        // Random yaw in whole degrees from 0 to 359, since the integer overload excludes 360.
        Vector3 rotate = new Vector3(0, UnityEngine.Random.Range(0, 360), 0);

        GameObject obj = ObjectPoolMgr.GetGameObject(objName);
        if (obj)
        {
            // Position and rotation are set before SetActive, so the OnEnable of Enemy or NPC
            // records this spawn point as m_PreTarget.
            obj.transform.position = tr.position;
            obj.transform.rotation = Quaternion.Euler(rotate);
            obj.SetActive(true);

            AIAction ai = obj.GetComponent<AIAction>();
            if (ai)
            {
                // Passes the spawn point and the area's base-camp and exposure flags to the AI.
                ai.TargetBaseCamp(tr, area.m_IsTargetBaseCamp, area.m_IsExposure);
            }
        }
        return obj;
    }
}
