/*
 * Drives the chapter and stage selection screen: it finds its UI panels by path, restores the last
 * chapter and stage from PlayerStats, and fills the title, stage list, stage details, map and
 * reward from StageData components under the chosen chapter. OnClickChapter must run before
 * OnClickStage, because it sets m_ChapterRoot, which OnClickStage and ShowStageList read. Play
 * records the chosen chapter and stage back into PlayerStats before loading the stage scene, so
 * the next Start reopens the same selection.
 */
using UnityEngine;

using KGFUtils.Settings;
using UnityEngine.UI;

public class ChapterSelect : MonoBehaviour {

	/// <summary>
	/// Current chapter, counted from 1 once set; it names the "ChapterN" child and forms the first
	/// part of stage keys.
	/// </summary>
	int m_ChapterID;
	int m_StageID;
	string m_CurStageID;

	Transform m_TitleRoot , m_ChapterRoot;
	Transform m_StageData;

	Transform m_StageList;
	Transform m_StageInfo;

	Transform m_StageMap;

	Text m_RewardText;
	public bool m_MapLock {get;set;}
	void Start () {
		Transform stage = GameObject.Find("Panel_Stage").transform;
		m_StageData = transform.FindChild("Panel_Chapter/Chapter/ChapterData");
		m_StageList = stage.FindChild("Panel_StageList/ScrollView/ScrollContent");
		m_StageInfo = stage.FindChild("Panel_StageInfo");
		m_TitleRoot = stage.FindChild("Panel_Chapter/Chapter/Title");
		m_StageMap = stage.FindChild("Panel_MapImage");
		Transform reward = stage.FindChild("Panel_StageReward");
		m_RewardText = reward.FindChild("Money/Text").GetComponent<Text>();

		StageInfo info = PlayerStats.Instance.m_CurStageInfo;

		// A stored ID of 0 counts as unset and becomes 1. Since m_ChapterID starts at 0,
		// OnClickChapter(n) here adds n and lands on chapter n, clamped to the chapters that
		// exist.
		if(info != null)
		{
			if(info.m_StageID == 0)
			{
				info.m_StageID = 1;
			}
			if(info.m_ChpaterID == 0)
			{
				info.m_ChpaterID = 1;
			}

			OnClickChapter(info.m_ChpaterID);
			OnClickStage(info.m_StageID);

			string stageID = "Stage"+info.m_ChpaterID.ToString()+"_"+info.m_StageID.ToString();
			m_CurStageID = stageID;
			
		}
	}

	//Stage Start button
	public void OnClickPlay()
	{
		PlayerStats pStats = PlayerStats.Instance;
		// Progress key, for example chapter 2 stage 3 gives "2_3"; the scene loaded is "Stage2_3".
		string key = m_ChapterID.ToString() + "_" + m_StageID.ToString();
		StageInfo info = (StageInfo)pStats.m_StageInfo[key];
		if(info != null)
		{
			// Only loads when the stage's m_IsClear flag is set; otherwise the click does nothing.
			if(info.m_IsClear == true)
			{
				StageInfo cur = pStats.m_CurStageInfo;
				cur.m_ChpaterID = m_ChapterID;
				cur.m_StageID = m_StageID;
				SoundMgr.Instance.ClickOption();
				Loading.Instance.LoadScene("Stage" + key);
			}
		}
	}
	public void OnClickSkill()
	{
		SoundMgr.Instance.ClickOption();
		AutoFade.LoadLevel((int)GameDefine.eSceneID.eSkillTree, 0.5f, 0.5f, Color.black );
	}
	public void OnClickShop()
	{
		SoundMgr.Instance.ClickOption();
		AutoFade.LoadLevel((int)GameDefine.eSceneID.eShop, 0.5f, 0.5f, Color.black );
	}
	public void OnClickLobby()
	{
		SoundMgr.Instance.ClickOption();
		AutoFade.LoadLevel((int)GameDefine.eSceneID.eLobby, 0.5f, 0.5f, Color.black ); 
	}

	/// <summary>
	/// Steps the chapter by val (for example +1 or -1) and clamps it; with 3 chapter children, 3
	/// plus 1 gives 4, which becomes 3, and 1 minus 1 gives 0, which becomes 1.
	/// </summary>
	public void OnClickChapter(int val)
	{
		SoundMgr.Instance.ClickOption();
		m_ChapterID += val;

		if(m_ChapterID > m_StageData.childCount)
		{
			m_ChapterID = m_StageData.childCount;
		}
		else if( m_ChapterID > m_StageList.childCount)
		{
			m_ChapterID = m_StageData.childCount;
		}
		else if( m_ChapterID < 1)
		{
			m_ChapterID = 1;
		}
		string chapterStage = "Chapter" + m_ChapterID.ToString();
		m_ChapterRoot = m_StageData.FindChild(chapterStage);

		if(m_ChapterRoot)
		{
			Text chapterTitle = m_ChapterRoot.FindChild("Text").GetComponent<Text>();
			Text titleText = m_TitleRoot.GetComponentInChildren<Text>();
			// The header copies the text and color of the chapter's own title label.
			titleText.text = chapterTitle.text;
			titleText.color = chapterTitle.color;
			ShowStageList();
		}
		else
		{
			Debug.Log("can not find ID:"+ m_ChapterID.ToString());
		}
	}

	void ShowStageList()
	{
		// Hides the first seven list slots, so the list is expected to hold at least seven
		// children; slots past the chapter's stage count stay hidden.
		for( int i = 0 ; i < 7 ; i++)
		{
			Transform stage = m_StageList.GetChild(i);
			stage.gameObject.SetActive(false);
		}
		Transform stageContent = m_ChapterRoot.FindChild("StageContent");
		for( int i = 0 ; i < stageContent.childCount; ++i)
		{
			StageData sData = stageContent.GetChild(i).GetComponent<StageData>();
			Transform stageSelect = m_StageList.GetChild(i);

			// Stage keys count from 1 while slots count from 0, so slot 0 of chapter 2 reads
			// progress "2_1".
			string stageName = m_ChapterID.ToString()+"_"+(i+1).ToString();
			StageInfo info = (StageInfo)PlayerStats.Instance.m_StageInfo[stageName];
			Transform icon = stageSelect.FindChild("Lock");

			// The lock icon shows only when progress exists and is not cleared; a missing entry
			// leaves it hidden.
			if(info != null)
			{
				if(info.m_IsClear == false)
				{
					if(icon)
					{
						icon.gameObject.SetActive(true);
					}
				}
				else
				{
					if(icon)
					{
						icon.gameObject.SetActive(false);
					}
				}
			}

			else
			{
				if(icon)
				{
					icon.gameObject.SetActive(false);
				}
			}
			if(sData && stageSelect)
			{
				stageSelect.gameObject.SetActive(true);
				stageSelect.GetComponentInChildren<Text>().text = sData.m_StageName;
			}
			else if (stageSelect)
			{
				stageSelect.gameObject.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Looks up the child "Stage{chapter}_{id}" under the current chapter's StageContent and copies
	/// its data into the info, map and reward panels.
	/// </summary>
	public void OnClickStage(int id)
	{
		m_StageID = id;
		SoundMgr.Instance.ClickOption();
		string stageName = "Stage"+m_ChapterID.ToString()+"_"+id.ToString();
		m_CurStageID = stageName;
		Transform StageContent = m_ChapterRoot.FindChild("StageContent");
		StageData stage = StageContent.FindChild(stageName).GetComponent<StageData>();
		if(stage)
		{
			Transform alert = m_StageInfo.FindChild("Alert");
			if(alert)
			{
				// Kill stages show the clear time and hide the alert; other stages show the alert
				// text and hide the time.
				if( stage.m_IsKillStage)
				{
					alert.gameObject.SetActive(false);
				}
				else
				{
					alert.gameObject.SetActive(true);
					alert.GetComponentInChildren<Text>().text = stage.m_Alert.ToString();
				}
			}
			Transform time = m_StageInfo.FindChild("Time");
			if(time)
			{
				if( stage.m_IsKillStage == false)
				{
					time.gameObject.SetActive(false);
				}
				else
				{
					time.gameObject.SetActive(true);
					time.GetComponentInChildren<Text>().text = stage.m_ClearTime.ToString();
				}
			}
			Transform grade = m_StageMap.FindChild("Grade");
			if(grade)
			{
				grade.GetComponentInChildren<Text>().text = stage.m_ClearRank;
			}
			Transform mapImg = m_StageMap.FindChild("MapImage");
			if(mapImg)
			{
				mapImg.GetComponentInChildren<Image>().sprite = stage.m_MapImg;
			}
			if(m_RewardText)
			{
				m_RewardText.text = stage.m_ClearMoney.ToString();
			}
		}
		else
		{
			Debug.Log("can not find stage:" + stageName);
		}


				
	}
}
