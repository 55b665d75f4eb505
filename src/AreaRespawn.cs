/*
 * Spawns enemies and survivor NPCs into area objects, the children of this transform, using the
 * AIRespawn helpers. Awake caches each child's AreaInfo in child order, so the area IDs here are
 * child indices. Every spawn method first sets flags on the target AreaInfo. UpdateTimeRespawn
 * keeps its elapsed time in m_Time across calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AreaRespawn : AIRespawn
{
	const string PATH_ENEMY = "Respawn_Enemy/Pos";
	const string PATH_NPC = "Respawn_NPC/Pos";	

	public int m_CurAreaID{ get; set;}
	public SafeZone m_SafeZone{ get; set;}
	public GameManager m_GameMgr{ get; set;}

    protected float m_Time;
	protected List<AreaInfo> m_ListRespawn = new List<AreaInfo>();

	// Use this for initialization
	void Awake()
	{
		m_CurAreaID = 0;
		AddArea();
	}

	public void AddSuvivorRespawn(int count)
	{
		for(int i=0; i<count; i++)
		{
			// Survivors cycle through five kinds. A count of 7 spawns People_0 to People_4 and
			// then People_0 and People_1, at position IDs 2000 to 2004.
			int index = i % 5;

			int id = 2000 + index;
			string objName = "People_" + index;

			GameObject res = AppointNPCRespawn(
				m_CurAreaID,
				id,
				objName,
				false, false);
			// A failed spawn is skipped and is not registered with the game or weapon manager.
			if(res == null)
			{
				continue;
			}
			m_GameMgr.m_ListTr.Add(res.transform);
			WeaponMgr.Instance.SetRoot(res.transform);
			WeaponMgr.Instance.AddBullet();
			WeaponMgr.Instance.AddKnife();
		}
	}
    public void StartRespawn(int areaID)
    {
    	AreaInfo area = m_ListRespawn[areaID];
		area.m_IsTargetBaseCamp = false;

    	Transform respawns = area.transform.FindChild("Respawn_Enemy");
		
		// The loop starts at 1, so the first child of Respawn_Enemy gets no enemy. Each other
		// child index is passed as the position.
		for(int i=1; i<respawns.childCount; i++)
		{
			GameObject res = RespawnRandom(PATH_ENEMY, area, i);
    		if(res != null)
    		{
	    		res.GetComponent<AIAction>().m_SafeZone = m_SafeZone;
    		}
		}
    }

	public GameObject AppointNPCRespawn(int areaID, int posID, string objName, bool targetBase, bool exposure = false)
	{
		AreaInfo area = m_ListRespawn[areaID];
		area.m_IsTargetBaseCamp = targetBase;
		area.m_IsExposure = exposure;

		return Respawn(PATH_NPC, area, posID, objName);
	}
	public void AppointRespawn(int areaID, int posID, string objName, bool targetBase, bool exposure = false)
	{
		AreaInfo area = m_ListRespawn[areaID];
		area.m_IsTargetBaseCamp = targetBase;
		area.m_IsExposure = exposure;

		Respawn(PATH_ENEMY, area, posID, objName);
	}

    private void AddArea()
    {
    	for(int i=0; i<transform.childCount; i++)
    	{
	    	AreaInfo area = transform.GetChild(i).GetComponent<AreaInfo>();
	    	m_ListRespawn.Add(area);
    	}
    }

	public void UpdateTimeRespawn()
	{
		m_Time += Time.deltaTime;

		AreaInfo area = m_ListRespawn[m_CurAreaID];
		area.m_IsTargetBaseCamp = true;
		int respawnDown = RespawnDown(area);
		// An enemy spawns only when the elapsed time passes the current interval and more enemies
		// remain than the skill holds back. Each spawn uses up one from the count, resets the
		// clock and picks a new random interval.
		if(m_Time > area.m_RespawnTime_Enemy 
			&& area.m_RespawnCount_Enemy > respawnDown)
		{
			area.m_RespawnCount_Enemy--;
    		GameObject res = RespawnRandom(PATH_ENEMY, area, area.m_RespawnPosID_Enemy);
    		if(res != null)
    		{
	    		res.GetComponent<AIAction>().m_SafeZone = m_SafeZone;
    		}
			m_Time = 0f;			
			area.m_RespawnTime_Enemy = UnityEngine.Random.Range(area.m_RespawnMin_Enemy, area.m_RespawnMax_Enemy);
		}
	}

	private int RespawnDown(AreaInfo area)
	{
		int ret = 0;
		if(PlayerStats.Instance.GetSkillActive("EnemyRespawnDown1"))
		{
			int respawnDown = SkillData.GetSkill2("EnemyRespawnDown");
			if(area)
			{
				// This holds back a percentage of the remaining count, at least 1 while the skill
				// is active. A value of 30 with 10 left gives 3. With 2 left, 0.6 truncates to 0
				// and is raised to 1.
				ret = (int)(area.m_RespawnCount_Enemy * respawnDown * 0.01f);
				if(ret <= 0) ret = 1;
			}
		}
		return ret;
	}

	public int RespawnCount()
	{
		int ret = 0;
		AreaInfo area = m_ListRespawn[m_CurAreaID];
		if(area)
		{
			ret = area.m_RespawnCount_Enemy;
		}
		return ret;
	}
}
