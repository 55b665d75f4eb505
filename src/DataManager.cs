/*
 * Bridges the game's player state and PlayFab's per-player storage. Player-only values go through
 * UpdateUserData, and item records go through UpdateUserPublisherData as four keys per item
 * (name_ID, name_Grade, name_Slot, name_Equip). LoadData requests both stores. Each result
 * callback either seeds defaults on a first run (an empty store) and writes them back, or parses
 * the stored strings into PlayerStats and its inventory. The two loaded flags are set only inside
 * callbacks, so callers must poll them rather than assume loading has finished when LoadData
 * returns. Every request failure goes to OnPlayFabError, which only logs.
 */
using UnityEngine;
using System.Collections.Generic;
using PlayFab;
using PlayFab.ClientModels;

/// <summary>
/// All PlayFab calls here are asynchronous, so a public Save method's return value only says
/// whether a request was sent.
/// </summary>
public class DataManager : MonoBehaviour {

	private static DataManager instance;

	static List<ItemInstance> Inventory = null;
	public static List<ItemInstance> InventoryConsumed = null;

	public static Dictionary<string, int> VirtualCurrency = null;

	/// <summary>
	/// Set true by SetTitleData after a full load, or by UserDataSaved once a default or version
	/// write succeeds; nothing here resets it to false.
	/// </summary>
	public bool m_UserDataLoaded{ get;set;}
	/// <summary>
	/// Set true by OnGetPublisher after parsing stored items, or by PublisherDataSaved once the
	/// first-run starter items are written; never reset here.
	/// </summary>
	public bool m_PublisherDataLoaded{get;set;}


	//버전이 틀린 경우 Update 버튼을 보여준다
	public bool m_Update = false;

	/// <summary>
	/// Reuses a DataManager already in the scene if one is found; otherwise it creates a GameObject
	/// carrying one and marks it DontDestroyOnLoad so it survives scene loads. An instance found in
	/// the scene is not marked by this getter.
	/// </summary>
	public static DataManager Instance
	{
		get
		{
			if (!instance)
			{
				instance = FindObjectOfType(typeof (DataManager)) as DataManager;
			}
			if(!instance)
			{
				GameObject container = new GameObject("DataManager");
				instance = container.AddComponent(typeof (DataManager)) as DataManager;
				
				DontDestroyOnLoad(container);
			}
			
			return instance;
		}
	}

	/// <summary>
	/// Sends an update whose Data dictionary is empty, and unlike the other save methods it does
	/// not check IsClientLoggedIn first.
	/// </summary>
	public void SaveUserData()
	{

		var request = new UpdateUserDataRequest()
		{
			Data = new Dictionary<string, string>(),
		};
		PlayFabClientAPI.UpdateUserData(request, PlayerDataSaved, OnPlayFabError);
	}


	/// <summary>
	/// Stores one item as four publisher-data keys built from key. For key "M4" the keys are M4_ID,
	/// M4_Grade, M4_Slot and M4_Equip, and the last holds bool.ToString() ("True" or "False"),
	/// which OnGetPublisher reads back with Convert.ToBoolean.
	/// </summary>
	public bool SaveWeaponData(string key, PlayerItemData item)
	{
		// A key equal to "Item(Clone)" is rejected before any request is built.
		if(key == "Item(Clone)")
			return false;

		var request = new UpdateUserDataRequest()
		{
			Data = new Dictionary<string, string>(),
		};
		
		string strKey = key + "_ID";
		request.Data.Add(strKey, item.m_ItemID.ToString());
		
		strKey = key + "_Grade";
		request.Data.Add(strKey, item.m_ItemGrade.ToString());
		
		strKey = key + "_Slot";
		request.Data.Add(strKey, item.m_ItemSlot.ToString());
		
		strKey = key + "_Equip";
		request.Data.Add(strKey, item.m_Equip.ToString());

		// True means the request was dispatched, not that it was stored; failures show up only in
		// OnPlayFabError.
		if(PlayFabClientAPI.IsClientLoggedIn())
		{
			PlayFabClientAPI.UpdateUserPublisherData(request, PlayerDataSaved, OnPlayFabError);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Deletes the same four keys SaveWeaponData writes, so calling this with the same key removes
	/// that item's whole record.
	/// </summary>
	public bool RemoveWeaponData(string key, PlayerItemData item)
	{
		if(key == "Item(Clone)")
			return false;
		
		var request = new UpdateUserDataRequest()
		{
			KeysToRemove = new List<string>(),
		};
		
		string strKey = key + "_ID";
		request.KeysToRemove.Add(strKey);
		
		strKey = key + "_Grade";
		request.KeysToRemove.Add(strKey);
		
		strKey = key + "_Slot";
		request.KeysToRemove.Add(strKey);
		
		strKey = key + "_Equip";
		request.KeysToRemove.Add(strKey);
		
		if(PlayFabClientAPI.IsClientLoggedIn())
		{
			PlayFabClientAPI.UpdateUserPublisherData(request, PlayerDataSaved, OnPlayFabError);
			return true;
		}
		return false;
	}


	/// <summary>
	/// OnGetPublisher treats every key in publisher data as part of an item record, so keys written
	/// here are also parsed by its loop.
	/// </summary>
	public bool SavePublisherData(string key, string value)
	{
		var request = new UpdateUserDataRequest()
		{
			Data = new Dictionary<string, string>(),
		};
		
		request.Data.Add(key, value);

		if(PlayFabClientAPI.IsClientLoggedIn())
		{
			PlayFabClientAPI.UpdateUserPublisherData(request, PlayerDataSaved, OnPlayFabError);
			return true;
		}

		return false;
	}

	//A way to save a value directly to the UserData of the client's PlayFab account.
	//A good way to save user data, but only if that user data should not be 
	//readable from any other users. This is an important distinction.
	//Example: Headshots is a good 'UserData' because only that player should 
	//ever need to see that value. Nobody else should, ever. 
	//Example 2: PlayerLevel is a good 'PublisherData', because we want to be able 
	//to see other Players levels in the game as they play, and they should be able 
	//to see ours.
	public bool SaveUserData(string key, string value)
	{
		var request = new UpdateUserDataRequest()
		{
			Data = new Dictionary<string, string>(),
		};

		request.Data.Add(key, value);

		if(PlayFabClientAPI.IsClientLoggedIn())
		{
			PlayFabClientAPI.UpdateUserData(request, PlayerDataSaved, OnPlayFabError);
			return true;
		}
		return false;
	}

	/// <summary>
	/// Uses the caller's dictionary itself as the request's Data, so all of its entries are sent in
	/// one update.
	/// </summary>
	public bool SaveUserData(Dictionary<string, string> dic)
	{
		var request = new UpdateUserDataRequest()
		{
			Data = dic,
		};

		if(PlayFabClientAPI.IsClientLoggedIn())
		{
			PlayFabClientAPI.UpdateUserData(request, PlayerDataSaved, OnPlayFabError);
			return true;
		}

		return false;
	}

	/// <summary>
	/// Success callback for ordinary saves; it only logs and leaves both loaded flags unchanged.
	/// </summary>
	private void PlayerDataSaved(UpdateUserDataResult result)
	{
		Debug.Log("Player Data saved.");
	}

	/// <summary>
	/// Success callback for the default and version writes made while loading, so a completed write
	/// marks user data loaded even when SetTitleData returned early.
	/// </summary>
	private void UserDataSaved(UpdateUserDataResult result)
	{
		m_UserDataLoaded = true;
		Debug.Log("Player Data saved.");
	}

	/// <summary>
	/// Success callback for the first-run starter item write; publisher data counts as loaded only
	/// after that write succeeds.
	/// </summary>
	private void PublisherDataSaved(UpdateUserDataResult result)
	{
		m_PublisherDataLoaded = true;
		Debug.Log ("Player Data saved.");
	}


	/// <summary>
	/// Starts both requests back to back; they complete asynchronously, and their callbacks may run
	/// in either order.
	/// </summary>
	public void LoadData()
	{
		LoadPublisherData();
		LoadUserData();
	}


	//Loads PublisherData 
	private void LoadPublisherData()
	{
		//데이터 로드 요청한다.
		PlayFabClientAPI.GetUserPublisherData(new GetUserDataRequest(), OnGetPublisher, OnPlayFabError);
	}
	
	
	//데이터 로드 결과 처리
	private void OnGetPublisher(GetUserDataResult result)
	{		
		//이곳에서 유저가 없으면 아이템을 추가해준다
		//게임 최초 플레이시에만 이곳으로 들어옴
		//각 아이템은 아이디와 등급, 슬롯 번호를 가지고 있음
		if(result.Data.Count == 0)
		{			
			// Empty publisher data means a first run. Three starter items are written back in one
			// request and are also added to PlayerStats' inventory right away, without waiting for
			// the write.
			var request = new UpdateUserDataRequest()
			{
				Data = new Dictionary<string, string>(),
			};

			//Autorifle
			request.Data.Add("M4_ID", "13");
			request.Data.Add("M4_Grade", "0");
			request.Data.Add("M4_Slot", "0");
			request.Data.Add("M4_Equip", "True");

			// This local item mirrors the strings above, so the two must be kept in step when a
			// starter item changes.
			PlayerItemData itemM4 = new PlayerItemData();
			itemM4.m_ItemID = 13;
			itemM4.m_ItemGrade = 0;
			itemM4.m_ItemSlot = 0;
			itemM4.m_Equip = true;
			PlayerStats.Instance.AddInvenItem(itemM4);
			
			//Handgun
			request.Data.Add("Mp5_ID", "11");
			request.Data.Add("Mp5_Grade", "0");
			request.Data.Add("Mp5_Slot", "3");
			request.Data.Add("Mp5_Equip", "True");
			
			PlayerItemData itemMp5 = new PlayerItemData();
			itemMp5.m_ItemID = 11;
			itemMp5.m_ItemGrade = 0;
			itemMp5.m_ItemSlot = 3;
			itemMp5.m_Equip = true;
			PlayerStats.Instance.AddInvenItem(itemMp5);

			//KNIFE
			request.Data.Add("Knife_ID", "21");
			request.Data.Add("Knife_Grade", "0");
			request.Data.Add("Knife_Slot", "5");
			request.Data.Add("Knife_Equip", "True");
			
			PlayerItemData itemKnife = new PlayerItemData();
			itemKnife.m_ItemID = 21;
			itemKnife.m_ItemGrade = 0;
			itemKnife.m_ItemSlot = 5;
			itemKnife.m_Equip = true;
			PlayerStats.Instance.AddInvenItem(itemKnife);


			// m_PublisherDataLoaded is set only when this write succeeds, through
			// PublisherDataSaved; on failure it stays false.
			PlayFabClientAPI.UpdateUserPublisherData(request, PublisherDataSaved, OnPlayFabError);

		}
		else
		{
			//게임 초기 Data Load

			string getSufix = string.Empty;
			// beforSuffix holds the current key's prefix up to and including the first underscore,
			// e.g. "M4_" for "M4_Grade"; getSufix holds the last key that started a new item.
			string beforSuffix = string.Empty;

			foreach (var eachData in result.Data)
			{
				string strKey = eachData.Key;
				UserDataRecord record = eachData.Value;

				//시리얼값에서 Suffix 추출
				int index = strKey.IndexOf("_");
				beforSuffix = strKey.Substring(0, index+1);

				// A new item is built when the last starting key does not contain this prefix.
				// With keys M4_ID, M4_Grade, Mp5_ID in that order, M4_ID builds M4, M4_Grade is
				// skipped because "M4_ID" contains "M4_", and Mp5_ID builds Mp5. If a prefix's
				// keys are interleaved with another prefix's keys, its item is built again each
				// time the prefix reappears.
				if(getSufix.Contains(beforSuffix) == false)
				{	
					getSufix = strKey;
				
					PlayerItemData itemData = new PlayerItemData();
						
					string strComp = beforSuffix + "ID";
					// Each field is looked up as prefix plus field name, so a missing field keeps
					// PlayerItemData's default; int.Parse throws on a non-numeric value.
					if(result.Data.ContainsKey(strComp))
					{
						itemData.m_ItemID = int.Parse(result.Data[strComp].Value);
					}
					
					strComp = beforSuffix + "Grade";
					if(result.Data.ContainsKey(strComp))
					{
						itemData.m_ItemGrade = int.Parse(result.Data[strComp].Value);
					}
					
					strComp = beforSuffix + "Slot";
					if(result.Data.ContainsKey(strComp))
					{
						itemData.m_ItemSlot = int.Parse(result.Data[strComp].Value);
					}
					
					strComp = beforSuffix + "Equip";
					if(result.Data.ContainsKey(strComp))
					{
						itemData.m_Equip = System.Convert.ToBoolean(result.Data[strComp].Value);
					}

					// A record with ID 0, or with no ID key, is not added to the inventory.
					if(itemData.m_ItemID != 0)
						PlayerStats.Instance.AddInvenItem(itemData);
				}//end if Reload
			}//end for

			m_PublisherDataLoaded = true;
		}//end if else null

	}//end OnGetPublisher


	//Loads data into the Client UserData that holds information for that player alone, and nobody else.
	//This is protected data, but is also the fastest way to read/write values for a single client, so is
	//good for scoring or meta information.
	public void LoadUserData()
	{
		// The result goes to SetTitleData, which parses this player's user data.
		PlayFabClientAPI.GetUserData(new GetUserDataRequest(), SetTitleData, OnPlayFabError);
	}
	
	
	private void SetTitleData(GetUserDataResult result)
	{

		// Empty user data means a first run. PlayerStats is set to chapter 1, stage 1, the local
		// time for the share fields and the newest version, and AddServerData writes matching
		// defaults.
		if(result.Data.Count == 0)
		{

			PlayerStats playerInfo = PlayerStats.Instance;
			playerInfo.ClearChapterID = 1;
			playerInfo.ClearStageID = 1;
			playerInfo.SetStageInfo(1, 1);
			playerInfo.m_CurStageInfo.m_ChpaterID = 1;
			playerInfo.m_CurStageInfo.m_StageID = 1;

			System.DateTime now = System.DateTime.Now;
			playerInfo.ShareYear = now.Year;
			playerInfo.ShareMonth = now.Month;
			playerInfo.ShareDay = now.Day;
			playerInfo.ShareHour = now.Hour;
			playerInfo.ShareMinute = now.Minute;

			playerInfo.GameVersion = DalrovelVersion.m_NewVersion;
			AddServerData();
		}
		else
		{
			PlayerStats playerInfo = PlayerStats.Instance;

			//version check!!
			if(result.Data.ContainsKey("DalrovelVersion") == false)
			{
				var request = new UpdateUserDataRequest()
				{
					Data = new Dictionary<string, string>(),
				};

				request.Data.Add("DalrovelVersion", "1.05");
				
				playerInfo.GameVersion = 1.03f;

				PlayFabClientAPI.UpdateUserData(request, UserDataSaved, OnPlayFabError);

			}
			else
			{
				// Invariant culture lets strings like "1.05" parse the same on devices whose
				// locale uses a comma as the decimal separator.
				playerInfo.GameVersion = float.Parse (result.Data["DalrovelVersion"].Value, System.Globalization.CultureInfo.InvariantCulture);
			}

			// Only ShareMonth's presence is checked. When it exists, all seven share keys are
			// read, so a missing one throws KeyNotFoundException from the dictionary indexer.
			if(result.Data.ContainsKey("ShareMonth") == false)
			{
				var request = new UpdateUserDataRequest()
				{
					Data = new Dictionary<string, string>(),
				};

				System.DateTime now = System.DateTime.Now;
				request.Data.Add("ShareYear", now.Year.ToString());
				request.Data.Add("ShareMonth", now.Month.ToString());
				request.Data.Add("ShareDay", now.Day.ToString());
				request.Data.Add("ShareHour", now.Hour.ToString());
				request.Data.Add("ShareMinute", now.Minute.ToString());
				request.Data.Add("ShareFaceBook", "0");
				request.Data.Add("ShareTwitter", "0");

				playerInfo.ShareYear = now.Year;
				playerInfo.ShareMonth = now.Month;
				playerInfo.ShareDay = now.Day;
				playerInfo.ShareHour = now.Hour;
				playerInfo.ShareMinute = now.Minute;
				playerInfo.ShareFaceBook = 0;
				playerInfo.ShareTwitter = 0;

				PlayFabClientAPI.UpdateUserData(request, UserDataSaved, OnPlayFabError);
			}else
			{
				System.DateTime now = System.DateTime.Now;
				playerInfo.ShareYear = int.Parse (result.Data["ShareYear"].Value);
				playerInfo.ShareMonth = int.Parse (result.Data["ShareMonth"].Value);
				playerInfo.ShareDay = int.Parse (result.Data["ShareDay"].Value);
				playerInfo.ShareHour = int.Parse (result.Data["ShareHour"].Value);
				playerInfo.ShareMinute = int.Parse (result.Data["ShareMinute"].Value);

				playerInfo.ShareFaceBook = int.Parse (result.Data["ShareFaceBook"].Value);
				playerInfo.ShareTwitter = int.Parse (result.Data["ShareTwitter"].Value);
			}

			//버전비교
			m_Update = DalrovelVersion.VersionCheck(playerInfo.GameVersion);
			if(m_Update)
			{
				var request = new UpdateUserDataRequest()
				{
					Data = new Dictionary<string, string>(),
				};
				
				float value = DalrovelVersion.m_NewVersion;
				request.Data.Add("DalrovelVersion", value.ToString(System.Globalization.CultureInfo.InvariantCulture));
				
				playerInfo.GameVersion = value;

				PlayFabClientAPI.UpdateUserData(request, UserDataSaved, OnPlayFabError);
				return;
			}
			
			// Load & Set		
			playerInfo.ClearChapterID = int.Parse(result.Data["ClearChapterID"].Value);
			playerInfo.ClearStageID = int.Parse(result.Data["ClearStageID"].Value);
			playerInfo.SetStageInfo(playerInfo.ClearChapterID, playerInfo.ClearStageID);

			// Load & Set         
			playerInfo.Money = int.Parse(result.Data["GameMoney"].Value);
			playerInfo.Tutorial = int.Parse(result.Data["Tutorial"].Value);

			playerInfo.SetSkillData("Life1", int.Parse(result.Data["Life1"].Value));
			playerInfo.SetSkillData("Life2", int.Parse(result.Data["Life2"].Value));
			playerInfo.SetSkillData("Life3", int.Parse(result.Data["Life3"].Value));

			// These values use float.Parse with the device's current culture, unlike the version
			// value.
			playerInfo.SetSkillData("RunSpeedUp1", float.Parse(result.Data["RunSpeedUp1"].Value));
			playerInfo.SetSkillData("RunSpeedUp2", float.Parse(result.Data["RunSpeedUp2"].Value));
			playerInfo.SetSkillData("RunSpeedUp3", float.Parse(result.Data["RunSpeedUp3"].Value));

			playerInfo.SetSkillData("AttackRange1", int.Parse(result.Data["AttackRange1"].Value));
			playerInfo.SetSkillData("AttackRange2", int.Parse(result.Data["AttackRange2"].Value));
			playerInfo.SetSkillData("AttackRange3", int.Parse(result.Data["AttackRange3"].Value));

			playerInfo.SetSkillData("Money1", int.Parse(result.Data["Money1"].Value));
			playerInfo.SetSkillData("Money2", int.Parse(result.Data["Money2"].Value));
			playerInfo.SetSkillData("Money3", int.Parse(result.Data["Money3"].Value));

			playerInfo.SetSkillData("AddMoney1", int.Parse(result.Data["AddMoney1"].Value));
			playerInfo.SetSkillData("AddMoney2", int.Parse(result.Data["AddMoney2"].Value));
			playerInfo.SetSkillData("AddMoney3", int.Parse(result.Data["AddMoney3"].Value));

			playerInfo.SetSkillData("Rifle1", int.Parse(result.Data["Rifle1"].Value));
			playerInfo.SetSkillData("Rifle2", int.Parse(result.Data["Rifle2"].Value));
			playerInfo.SetSkillData("Rifle3", int.Parse(result.Data["Rifle3"].Value));

			playerInfo.SetSkillData("Stun1", int.Parse(result.Data["Stun1"].Value));
			playerInfo.SetSkillData("Stun2", int.Parse(result.Data["Stun2"].Value));
			playerInfo.SetSkillData("Stun3", int.Parse(result.Data["Stun3"].Value));

			playerInfo.SetSkillData("Bullet1", int.Parse(result.Data["Bullet1"].Value));
			playerInfo.SetSkillData("Bullet2", int.Parse(result.Data["Bullet2"].Value));
			playerInfo.SetSkillData("Bullet3", int.Parse(result.Data["Bullet3"].Value));
			
			playerInfo.SetSkillData("RankUp", int.Parse(result.Data["RankUp"].Value));
			playerInfo.SetSkillData("Star2", int.Parse(result.Data["Star2"].Value));

			m_UserDataLoaded = true;
		}
	}
	
	/// <summary>
	/// Writes the full first-run user data set so the next SetTitleData finds every key it indexes.
	/// Skills start at -1 both on the server and in PlayerStats, and the share time is the local
	/// clock at this call.
	/// </summary>
	private void AddServerData()
	{
		var request = new UpdateUserDataRequest()
		{
			Data = new Dictionary<string, string>(),
		};
		
		//Add
		request.Data.Add("DalrovelVersion", DalrovelVersion.m_NewVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
		request.Data.Add("ClearChapterID", "1");
		request.Data.Add("ClearStageID", "1");
		request.Data.Add("GameMoney", "0");
		request.Data.Add("Tutorial", "0");

		System.DateTime now = System.DateTime.Now;

		request.Data.Add("ShareYear", now.Year.ToString());
		request.Data.Add("ShareMonth", now.Month.ToString());
		request.Data.Add("ShareDay", now.Day.ToString());
		request.Data.Add("ShareHour", now.Hour.ToString());
		request.Data.Add("ShareMinute", now.Minute.ToString());
		request.Data.Add("ShareFaceBook", "0");
		request.Data.Add("ShareTwitter", "0");
		
		request.Data.Add("Life1","-1");
		request.Data.Add("Life2","-1");
		request.Data.Add("Life3","-1");
		
		
		request.Data.Add("RunSpeedUp1","-1");
		request.Data.Add("RunSpeedUp2","-1");
		request.Data.Add("RunSpeedUp3","-1");
		
		request.Data.Add("AttackRange1","-1");
		request.Data.Add("AttackRange2","-1");
		request.Data.Add("AttackRange3","-1");
		
		request.Data.Add("Money1","-1");
		request.Data.Add("Money2","-1");
		request.Data.Add("Money3","-1");

		request.Data.Add("AddMoney1","-1");
		request.Data.Add("AddMoney2","-1");
		request.Data.Add("AddMoney3","-1");

		request.Data.Add("Rifle1","-1");
		request.Data.Add("Rifle2","-1");
		request.Data.Add("Rifle3","-1");
		
		request.Data.Add("Stun1","-1");
		request.Data.Add("Stun2","-1");
		request.Data.Add("Stun3","-1");
		
		request.Data.Add("Bullet1","-1");
		request.Data.Add("Bullet2","-1");
		request.Data.Add("Bullet3","-1");
		
		request.Data.Add("RankUp","-1");
		request.Data.Add("Star2","-1");
		
		
		//ply
		PlayerStats playerInfo = PlayerStats.Instance;
		playerInfo.SetSkillData("Life1", -1);
		playerInfo.SetSkillData("Life2", -1);
		playerInfo.SetSkillData("Life3", -1);
		
		playerInfo.SetSkillData("RunSpeedUp1", -1);
		playerInfo.SetSkillData("RunSpeedUp2", -1);
		playerInfo.SetSkillData("RunSpeedUp3", -1);
		
		playerInfo.SetSkillData("AttackRange1", -1);
		playerInfo.SetSkillData("AttackRange2", -1);
		playerInfo.SetSkillData("AttackRange3", -1);
		
		playerInfo.SetSkillData("Money1", -1);
		playerInfo.SetSkillData("Money2", -1);
		playerInfo.SetSkillData("Money3", -1);

		playerInfo.SetSkillData("AddMoney1", -1);
		playerInfo.SetSkillData("AddMoney2", -1);
		playerInfo.SetSkillData("AddMoney3", -1);

		playerInfo.SetSkillData("Rifle1", -1);
		playerInfo.SetSkillData("Rifle2", -1);
		playerInfo.SetSkillData("Rifle3", -1);
		
		playerInfo.SetSkillData("Stun1", -1);
		playerInfo.SetSkillData("Stun2", -1);
		playerInfo.SetSkillData("Stun3", -1);
		
		playerInfo.SetSkillData("Bullet1", -1);
		playerInfo.SetSkillData("Bullet2", -1);
		playerInfo.SetSkillData("Bullet3", -1);
		
		playerInfo.SetSkillData("RankUp", -1);
		playerInfo.SetSkillData("Star2", -1);

		// Local state is already set before this write; m_UserDataLoaded becomes true only when
		// the write succeeds.
		PlayFabClientAPI.UpdateUserData(request, UserDataSaved, OnPlayFabError);
	}

	public void LoadInternalData()
	{
	}

	/// <summary>
	/// Shared failure handler for every request here; it only logs, so no flag is set and nothing
	/// is retried.
	/// </summary>
	private void OnPlayFabError(PlayFabError error)
	{
		Debug.Log("Got an error: " + error.ErrorMessage);
	}

}//end class
