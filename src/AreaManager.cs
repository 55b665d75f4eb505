/*
 * Runs a level built from area objects, the children of this transform, taken in order by
 * m_CurAreaID. Start reads the current area's AreaInfo and points the respawner, item dropper,
 * bombs, safe zone, timer and move counter at that area. A coroutine then polls. Once the area
 * timer reaches zero, it starts the area theater and timed enemy respawns. On every pass it asks
 * the bombs whether cleanup is done, which advances the area index and finishes the result screen.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AreaManager : MonoBehaviour
{
	const string PATH_ITEM = "Respawn_Item";

	private AreaRespawn m_Respawn;
	private Bombs m_Bomb;
	private DropItemArea m_DropItem;
	private AreaClearBonusUI m_BonusUI;
	private SafeZone m_SafeZone;
	private ResultBrige m_Result;
	/// <summary>
	/// Child index of the active area, starting at 0. A value at or above childCount means no area
	/// is left, and the coroutine then only stops the timer.
	/// </summary>
	private int m_CurAreaID;
	private int m_StartItemCount;
	public Timer m_Timer{ get; set;}
	public Transform m_DestroyObj{ get; set;}

	private Coroutine m_Coroutine;

	WaitForSeconds coroutingWait = new WaitForSeconds(0.001f);

	// Use this for initialization
	void Start () {
		m_Respawn = GetComponent<AreaRespawn>();

		Transform rootGameUI = GameObject.FindGameObjectWithTag("TAG_GAMEUI").transform;
		m_Timer = rootGameUI.FindChild("TimePanel").GetComponent<Timer>();

		Transform area = transform.GetChild(m_CurAreaID);

		m_SafeZone = area.FindChild("SafeZone").GetComponent<SafeZone>();
		// The safe zone is handed over before StartRespawn, which gives it to each enemy it
		// spawns.
		m_Respawn.m_SafeZone = m_SafeZone;
		m_Respawn.StartRespawn(m_CurAreaID);
		
		m_DropItem = GetComponent<DropItemArea>();
		m_DropItem.m_Root = area.FindChild(PATH_ITEM);

		m_Bomb = area.FindChild("Bombs").GetComponent<Bombs>();
		m_DestroyObj = area.FindChild("DestroyObjects");

		m_BonusUI = GetComponent<AreaClearBonusUI>();

		// One more than the skill total, so a total of 2 gives 3 bonus items.
		m_StartItemCount = SkillData.TotalStartItem() + 1;

		AreaInfo areaInfo = area.GetComponent<AreaInfo>();

		m_DropItem.m_Root = area.FindChild(PATH_ITEM);
		m_DropItem.BonusItem(m_StartItemCount);
		m_DropItem.m_ItemCount = areaInfo.m_RespawnCount_Item;

		m_Timer.m_CurTime = areaInfo.m_Timer;

		m_Respawn.m_GameMgr = GameObject.Find("GameManager").GetComponent<GameManager>();
		// The survivor count is the skill total plus 2, so a total of 3 spawns 5.
		m_Respawn.AddSuvivorRespawn(SkillData.TotalSuvivorCount()+2);

		GameUI.Instance.m_MaxMoveCount = areaInfo.m_MoveCount;
		GameUI.Instance.SetMoveCount(areaInfo.m_MoveCount);

		m_Result = GameObject.Find("AllClear").GetComponent<ResultBrige>();
	}

	/// <summary>
	/// Spawns count enemies of the named type at enemy position 3000 in the current area, with
	/// exposure on. A count of 0 or less spawns none.
	/// </summary>
	public void AppointRespawn(int count)
	{
		for(int i=0; i<count; i++)
		{
            m_Respawn.AppointRespawn(m_CurAreaID, 3000, "MeltyZombie", false, true);
		}
	}

	void OnEnable()
	{
		m_Coroutine = StartCoroutine("UpdateCoroutine");
	}

	void OnDisable()
	{
		if(m_Coroutine != null)
		{
			StopCoroutine("UpdateCoroutine");
		}
	}

	IEnumerator UpdateCoroutine()
	{
		while(true)
		{
			yield return coroutingWait;

			if(m_CurAreaID < transform.childCount)
			{
				// The cast truncates, so any remaining time below one second counts as expired.
				if((int)m_Timer.m_CurTime <= 0)
				{
					TheaterMgr.Instance.ActionAreaTheater(m_CurAreaID, true);
					if(m_Respawn.RespawnCount() > 0)
					{
						GameUI.Instance.Notice("Zombies are coming", 46);
					}
					m_Respawn.UpdateTimeRespawn();
				}

				BombDestroy();
			}
			else
			{
				m_Timer.m_IsStop = true;
			}
		}
	}

	private void BombDestroy()
	{
		// This is skipped when the area has no Bombs component. A true result ends the area: the
		// index moves past it and the result screen is finished.
		if(m_Bomb && m_Bomb.UpdateBomb())
		{
			Notice notice = GameUI.Instance.m_NoticeUI;
			notice.NoticePlayTime("Complete cleanup", 3.0f, 0);

			m_CurAreaID++;

			m_Result.Finish();
		}
	}

	private void AreaClear()
	{
		Notice notice = GameUI.Instance.m_NoticeUI;
		notice.NoticePlayTime("Complete cleanup", 3.0f, 0);
		
		m_BonusUI.AreaBonuse(m_CurAreaID);

		NextRespawnActive();

		TheaterMgr.Instance.m_PlayOnce = true;
	}

	/// <summary>
	/// Advances the index and, if a child area exists there, rewires survivors, timer, safe zone,
	/// enemies, items and bombs to it.
	/// </summary>
	private void NextRespawnActive()
	{
		m_CurAreaID++;
		if(m_CurAreaID >= transform.childCount)
		{
			return;
		}
		
		m_Respawn.m_CurAreaID = m_CurAreaID;

		Transform area = transform.GetChild(m_CurAreaID);

		int count = SkillData.TotalSuvivorCount()+2;
		GameUI.Instance.RewardItem("Reward_Survivor", count);
		
		m_Respawn.AddSuvivorRespawn(count);

		AreaInfo areaInfo = area.GetComponent<AreaInfo>();

		m_Timer.m_CurTime = areaInfo.m_Timer;

		m_SafeZone = area.FindChild("SafeZone").GetComponent<SafeZone>();
		m_Respawn.m_SafeZone = m_SafeZone;
		m_Respawn.StartRespawn(m_CurAreaID);

		m_DropItem.m_Root = area.FindChild(PATH_ITEM);
		m_DropItem.m_ItemCount = areaInfo.m_RespawnCount_Item;
		m_DropItem.BonusItem(m_StartItemCount);

		m_Bomb = area.FindChild("Bombs").GetComponent<Bombs>();
		m_DestroyObj = area.FindChild("DestroyObjects");
	}

	public void AddSuvivor()
	{
		m_Respawn.AddSuvivorRespawn(SkillData.TotalSuvivorCount()+1);
	}
}
