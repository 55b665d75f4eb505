/*
 * Holds the player's persistent state as a singleton: version, cleared chapter and stage, money,
 * tutorial and share counters, a name-keyed table of skill data, an item inventory, and a table of
 * stage records keyed "chapter_stage". SetStageInfo fills the stage table from a saved clear
 * point. UnLockNextStage then steps forward from m_CurStageInfo, marks the next record cleared and
 * saves the new clear point through DataManager. A singleton that Instance creates survives scene
 * loads, so its data is shared across scenes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PlayerStats : MonoBehaviour
{
	private static PlayerStats instance = null;
	private bool m_SkillActive;	// 버퍼 사용 유무

	public float GameVersion		{ get; set; }	// 게임 버전
	public int ClearChapterID		{ get; set; }	// 게임을 클리어한 챕터 ID
	public int ClearStageID			{ get; set; }	// 게임을 클리어한 스테이지 ID

	public int Money				{ get; set; }	// 돈

	public int Tutorial				{ get; set; }	// 튜토리얼 한번만 플레이 하기위해

	public int ShareYear			{ get; set; }	// 게임 보상 공유 시간 년
	public int ShareDay				{ get; set; }	// 게임 보상 공유 시간 일
	public int ShareMonth			{ get; set; }	// 게임 보상 공유 시간 월
	public int ShareHour			{ get; set; }	// 게임 보상 공유 시간 시
	public int ShareMinute			{ get; set; }	// 게임 보상 공유 시간 분

	public int ShareFaceBook		{ get; set; }	// 페이스북 공유 횟수
	public int ShareTwitter			{ get; set; }	// 트위터 공유 횟수

	public StageInfo m_CurStageInfo { get; set; }	// 현재 스테이지 정보
	public int m_ClearStageID		{ get; set; }	// 게임을 클리어한 최신 스테이지 ID

	public List<PlayerItemData> m_InvenList = new List<PlayerItemData>();

	public Hashtable m_SkillTable = new Hashtable();
	public Hashtable m_StageInfo = new Hashtable();

	// Get the singleton
	public static PlayerStats Instance
	{
		get
		{
			// Reuses a PlayerStats already in the scene before creating one; only a newly created
			// object is marked DontDestroyOnLoad.
			if (instance == null)
				instance = FindObjectOfType(typeof(PlayerStats)) as PlayerStats;

			if (instance == null)
			{
				GameObject go = new GameObject("PlayerStats");
				instance = go.AddComponent(typeof(PlayerStats)) as PlayerStats;
				DontDestroyOnLoad(go);
			}

			return instance;
		}
	}

	void Awake()
	{
		m_CurStageInfo = new StageInfo();
	}

	// Get Skill Buffer Active
	public bool GetSkillActive(string key)
	{
		// An unknown skill name reads as inactive here, as 0 in GetSkillValue and as null in
		// GetSkillData.
		if(m_SkillTable.ContainsKey(key))
		{
			PlayerSkillData player_skill_data = (PlayerSkillData)m_SkillTable[key];
			return player_skill_data.m_SkillActive;
		}
		return false;
	}

	// Get Skill Buffer Value
	public float GetSkillValue(string key)
	{
		if(m_SkillTable.ContainsKey(key))
		{
			PlayerSkillData player_skill_data = (PlayerSkillData)m_SkillTable[key];
			return player_skill_data.m_SkillVal;
		}
		return 0;
	}

	// Get Skill Buffer Value
	public PlayerSkillData GetSkillData(string key)
	{
		if(m_SkillTable.ContainsKey(key))
		{
			PlayerSkillData player_skill_data = (PlayerSkillData)m_SkillTable[key];
			return player_skill_data;
		}
		return null;
	}

	// 스킬 정보 넣기(버프 데이터)
	public void SetSkillTable(Skill data)
	{
		string StSkillName = data.transform.name;

		// An existing entry keyed by the skill object's name is updated in place, so repeated
		// calls never add a second entry.
		if(m_SkillTable.ContainsKey(StSkillName))
		{
			PlayerSkillData player_skill_data = (PlayerSkillData)m_SkillTable[StSkillName];
			player_skill_data.m_SkillActive = data.m_Active;
			player_skill_data.m_SkillVal = data.m_SkillVal;
		}
		else
		{
			PlayerSkillData player_skill_data = new PlayerSkillData();
			player_skill_data.m_SkillActive = data.m_Active;
			player_skill_data.m_SkillVal = data.m_SkillVal;
			m_SkillTable.Add(StSkillName, player_skill_data);
		}
	}
	// 스킬 정보 넣기(캐릭터 발사체 데이터)
	public void SetSkillData(string skillName, int val)
	{
		// A value of -1 means no value, and nothing is stored; Hashtable.Add throws if the name is
		// already present, unlike SetSkillTable, which updates.
		if(val != -1)
		{
			PlayerSkillData player_skill_data = new PlayerSkillData();
			player_skill_data.m_SkillActive = true;
			player_skill_data.m_SkillVal = val;
			m_SkillTable.Add(skillName, player_skill_data);
		}
	}
	// 스킬 정보 넣기(캐릭터 발사체 데이터)
	public void SetSkillData(string skillName, float val)
	{
		// The int -1 is compared as a float, so only exactly -1.0 is skipped.
		if(val != -1)
		{
			PlayerSkillData player_skill_data = new PlayerSkillData();
			player_skill_data.m_SkillActive = true;
			player_skill_data.m_SkillVal = val;
			m_SkillTable.Add(skillName, player_skill_data);
		}
	}

	public void AddInvenItem(PlayerItemData item)
	{
		// Items are unique by ID: an item whose ID is already in the list is dropped silently.
		List<PlayerItemData> searchList = m_InvenList.FindAll(itr => itr.m_ItemID.Equals(item.m_ItemID));

		if(searchList.Count == 0)
		{
			m_InvenList.Add(item);
		}
	}

	public void RemoveInvenItem(PlayerItemData item)
	{
		List<PlayerItemData> searchList = m_InvenList.FindAll(itr => itr.m_ItemID.Equals(item.m_ItemID));

		// Only the first matching entry is removed.
		if(1 <= searchList.Count)
		{
			PlayerItemData data = searchList[0];
			m_InvenList.Remove(data);
		}
	}

	public void EquipItem(PlayerItemData item)
	{
		List<PlayerItemData> searchList = m_InvenList.FindAll(itr => itr.m_ItemID.Equals(item.m_ItemID));

		// Changes the stored item with the matching ID, not the argument, and only when exactly
		// one item matches.
		if(1 == searchList.Count)
		{
			PlayerItemData data = searchList[0];
			data.m_Equip = true;
		}
	}

	public void UnEquipItem(PlayerItemData item)
	{
		List<PlayerItemData> searchList = m_InvenList.FindAll(itr => itr.m_ItemID.Equals(item.m_ItemID));

		if(1 == searchList.Count)
		{
			PlayerItemData data = searchList[0];
			data.m_Equip = false;
		}
	}

	public bool ContainsItem(int itemID)
	{
		List<PlayerItemData> searchList = m_InvenList.FindAll(itr => itr.m_ItemID.Equals(itemID));

		// Returns true only for exactly one match, which AddInvenItem's uniqueness keeps as the
		// normal case.
		if(1 == searchList.Count)
		{
			return true;
		}
		return false;
	}

	// 현재 클리어한 체인지 스테이지 정보를 바탕으로 전체 스테이지 정보를 설정
	public void SetStageInfo(int clearChapterID, int clearStageID)
	{
		// Builds 26 records: 7, 6, 6 and 7 stages for chapters 1 to 4. For example, clear point
		// 2,3 marks all of chapter 1 and stages 2_1 to 2_3 cleared, and the rest not cleared. Add
		// throws on an existing key, so this expects an empty table.
		for(int chp_i=1; chp_i<=4; chp_i++)
		{
			int total_stage_cnt = 7;
			if(2 == chp_i || 3 == chp_i)
			{
				total_stage_cnt = 6;
			}
			
			for(int st_i=1; st_i<=total_stage_cnt; st_i++)
			{
				StageInfo stageInfo = new StageInfo();
				string key = chp_i.ToString() + "_" + st_i.ToString();

				if(chp_i == clearChapterID && st_i <= clearStageID)
				{
					stageInfo.m_ChpaterID = chp_i;
					stageInfo.m_StageID = st_i;
					stageInfo.m_IsClear = true;
					m_StageInfo.Add(key, stageInfo);
				}
				else if( chp_i < clearChapterID )
				{
					stageInfo.m_ChpaterID = chp_i;
					stageInfo.m_StageID = st_i;
					stageInfo.m_IsClear = true;
					m_StageInfo.Add(key, stageInfo);
				}
				else
				{
					stageInfo.m_ChpaterID = chp_i;
					stageInfo.m_StageID = st_i;
					stageInfo.m_IsClear = false;
					m_StageInfo.Add(key, stageInfo);
				}
			}
		}
	}

	public bool UnLockNextStage()
	{
		// The target is the stage after m_CurStageInfo, and a chapter of 0 counts as chapter 1, so
		// chapter 0 with stage 0 targets "1_1".
		int nextChpaterID = m_CurStageInfo.m_ChpaterID;
		int nextStageID = m_CurStageInfo.m_StageID+1;

		// 초기 설정
		if(0 == nextChpaterID)
		{
			nextChpaterID = 1;
		}
		
		string key = nextChpaterID.ToString() + "_" + nextStageID.ToString();
		if(m_StageInfo.ContainsKey(key))
		{
			StageInfo stageInfo = (StageInfo)m_StageInfo[key];
			if(0 != stageInfo.m_ChpaterID && 0 != stageInfo.m_StageID)
			{
				if(stageInfo.m_IsClear)
				{
					return true;
				}
				else if(!stageInfo.m_IsClear)
				{
					// Marks the record cleared and saves its chapter and stage as the new clear
					// point; a record that is already cleared returns true without saving.
					stageInfo.m_IsClear = true;

					Dictionary<string, string> data = new Dictionary<string, string>();
					data.Add("ClearChapterID", stageInfo.m_ChpaterID + "");
					data.Add("ClearStageID", stageInfo.m_StageID + "");
					DataManager.Instance.SaveUserData(data);
					return true;
				}
			}
		}
		else
		{
			// When this chapter has no such stage, the target rolls over to stage 1 of the next
			// chapter, for example from 1_8 to "2_1". From chapter 4 it reaches chapter 5, past
			// the last chapter, and false is returned.
			nextChpaterID += 1;

			if(5 == nextChpaterID)
			{
				// 게임 엔딩
				return false;
			}

			nextStageID = 1;
			key = nextChpaterID.ToString() + "_" + nextStageID.ToString();

			if(m_StageInfo.ContainsKey(key))
			{
				StageInfo stageInfo1 = (StageInfo)m_StageInfo[key];
				if(0 != stageInfo1.m_ChpaterID && 0 != stageInfo1.m_StageID && !stageInfo1.m_IsClear)
				{
					stageInfo1.m_IsClear = true;

					Dictionary<string, string> data = new Dictionary<string, string>();
					data.Add("ClearChapterID", stageInfo1.m_ChpaterID + "");
					data.Add("ClearStageID", stageInfo1.m_StageID + "");
					DataManager.Instance.SaveUserData(data);
					return true;
				}
				else if(stageInfo1.m_IsClear)
				{
					return true;
				}
			}
		}
		
		// Reached when a found record has a zero ID, or when the next chapter's first record is
		// missing or has a zero ID.
		return false;
	}
}
