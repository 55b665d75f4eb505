/*
 * Runs the weapon shop screen. When it starts, it builds the player's inventory view from
 * PlayerStats; it also switches tabs and grade pages and sells items through a confirm dialog.
 * Catalog entries sit under m_Tab as tab, then grade, then slot children. Buying or restoring an
 * item copies the entry's picture, title and stat bars onto a new instance of the m_Item prefab
 * and hands that instance to ShopInven. A purchase runs OnClickPriceButton, then OnBuyWindow, then
 * OnBuyYes, which is wired as the Yes listener and reads m_TabID, m_Grade, m_SlotID and m_Price as
 * left by the earlier calls. Messages are picked by GameDefine.SysLanguage: Korean, Japanese,
 * Chinese, or English for anything else.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class Shop : MonoBehaviour 
{	
	public float test;
	Transform m_Tab;
	Transform m_Exit;	
	Hashtable m_WeaponTable;

	Button m_BuyYes;
	Image m_BuyYesImg;
	Text m_BuyYesText;
	Text m_BuyPriceText;	
	Text m_BuyHeadText;	

	Transform m_Info;
	Text m_MoneyText;	
	Transform m_Message;	

	Transform m_GradeRoot;	
	int m_Grade;
	int m_SlotID;

	public GameObject m_Item;
	ShopInven m_Inven;
	int m_Price;
	int m_TabID;
	public Transform m_BuyWindow {get; set;}

	void Start()
	{
		//무기 테이블 만들기	
		m_Tab = transform.FindChild("Panel/Panel_Item/ScrollView/ScrollContent");
		//m_Tab.GetChild(0) = 근접무기 부모, 1 = 총류 부모.. 2 = 코인
		m_Exit = transform.FindChild("Button_Exit");		
		// Panel_Message2 is the Yes/No purchase dialog, while m_Message (Panel_Message) is the
		// single-button notice.
		m_BuyWindow = transform.FindChild("Panel_Message2");
		Transform messageWindow = m_BuyWindow.FindChild("Image_Window");
		Transform messageButton = messageWindow.FindChild("Button_Yes");
		m_BuyYes = messageButton.GetComponent<Button>();
		m_BuyYesImg = messageButton.GetComponent<Image>();
		// Passing true includes inactive children, so the label is found even while the dialog is
		// hidden.
		m_BuyYesText = messageButton.GetComponentInChildren<Text>(true);
		m_BuyPriceText = messageWindow.FindChild("Text_Price").GetComponent<Text>();
		m_BuyHeadText = messageWindow.FindChild("Text_Head").GetComponent<Text>();
		m_Info = transform.FindChild("Panel/Panel_Info");
		m_MoneyText = m_Info.FindChild("Text").GetComponent<Text>();
		m_Message = transform.FindChild("Panel_Message");
		m_GradeRoot = transform.FindChild("Panel/Panel_Level");
		m_Inven = m_Tab.FindChild("Inven").GetComponent<ShopInven>();

		SetGoldText(PlayerStats.Instance.Money);	
		
		List<PlayerItemData> m_ItemInfo = PlayerStats.Instance.m_InvenList;		

		// An empty list means a first visit. Three starter items are created from grade 0, slots
		// 0, 5 and 3 of the current tab (m_TabID, still 0 here), recorded in PlayerStats and
		// equipped.
		if(m_ItemInfo.Count == 0)
		{
			Transform temp;
			
			temp = CreateWeaponToInven(0, 0);
			SlotInven slot = temp.GetComponent<SlotInven>();
			PlayerStats.Instance.AddInvenItem(slot.m_Item);
			m_Inven.EquipItem(temp, true);		

			temp = CreateWeaponToInven(0, 5);
			slot = temp.GetComponent<SlotInven>();
			PlayerStats.Instance.AddInvenItem(slot.m_Item);
			m_Inven.EquipItem(temp, true);	

			temp = CreateWeaponToInven(0, 3);
			slot = temp.GetComponent<SlotInven>();
			PlayerStats.Instance.AddInvenItem(slot.m_Item);
			m_Inven.EquipItem(temp, true);				
		}
		else
		{
			// Otherwise the view is cleared and rebuilt from each saved grade and slot. Only
			// entries flagged m_Equip are equipped, and PlayerStats is not written again.
			m_Inven.AllRemoveItem();

			for(int i = 0; i < m_ItemInfo.Count; i++)
			{
				PlayerItemData data = m_ItemInfo[i];
				Transform temp = CreateWeaponToInven(data.m_ItemGrade, data.m_ItemSlot);				
				
				if(data.m_Equip)
				{					
					m_Inven.EquipItem(temp, true);
				}
			}
		}
	}

	Transform CreateWeaponToInven(int itemGrade, int itemSlot)
	{
		Transform result = null;		
		// The catalog path is tab m_TabID, then grade, then slot. Example: (0, 5) with m_TabID 0
		// reads tab 0, grade 0, slot 5.
		Transform original = m_Tab.GetChild(m_TabID).GetChild(itemGrade).GetChild(itemSlot);

		if(original)
		{
			// The copy keeps the catalog name and item ID and is registered with ShopInven through
			// SetSlotItem, then AddInven.
			result = ItemDuplication(original);
			int itemID = original.GetComponent<ItemID>().m_ItemID;
			result.name = original.name;
			result.GetComponent<SlotInven>().m_ItemID = itemID;
			m_Inven.SetSlotItem(result, itemGrade, itemID, itemSlot);

			if(result)
			{
				m_Inven.AddInven(result);
			}
		}
		return result;
	}

	/// <summary>
	/// Returns true when Money covers gold. A negative gold is treated as 0 for the comparison.
	/// </summary>
	bool CheckPlayerGold(int gold)
	{
		if(gold < 0)
		{
			gold = 0;			
		}

		if(PlayerStats.Instance.Money >= gold)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// The display never shows a negative amount, and nothing is written when the money label is
	/// missing.
	/// </summary>
	void SetGoldText(int gold)
	{
		if(gold < 0)
		{
			gold = 0;
		}
		
		if(m_MoneyText)
			m_MoneyText.text = gold.ToString();
	}

	/// <summary>
	/// Shows only the chosen tab. Tabs 1 and 2 hide the grade selector; other tabs show it. m_TabID
	/// also decides which catalog OnBuyYes and CreateWeaponToInven read.
	/// </summary>
	public void OnTabButton(int tabID)
	{
		SoundMgr.Instance.ClickOption();
		m_TabID = tabID;

		for (int i = 0; i < m_Tab.childCount; i++)
		{
			m_Tab.GetChild(i).gameObject.SetActive(false);
		}

		m_Tab.GetChild(tabID).gameObject.SetActive(true);

		if(tabID == 1 || tabID == 2)
		{
			m_GradeRoot.gameObject.SetActive( false );
		}
		else
		{
			m_GradeRoot.gameObject.SetActive( true );
		}
	}

	public void Exit()
	{
		SoundMgr.Instance.ClickOption();
		// Returns to the lobby scene through AutoFade, with 0.5 and 0.5 timing arguments and
		// black.
		AutoFade.LoadLevel((int)GameDefine.eSceneID.eLobby, 0.5f, 0.5f, Color.black);
	}

	/// <summary>
	/// Shows only one grade page inside the current tab. OnTabButton leaves m_Grade unchanged, so a
	/// later purchase uses the last grade picked.
	/// </summary>
	public void OnClickGrade(int grade)
	{
		SoundMgr.Instance.ClickOption();
		m_Grade = grade;

		Transform tab = m_Tab.GetChild(m_TabID);

		for (int i = 0; i < tab.childCount; i++) 
		{
			tab.GetChild(i).gameObject.SetActive( false );
		}

		tab.GetChild(grade).gameObject.SetActive( true );
	}

	public void PurchaseComplete()
	{
		// Success is reported only when saving the current Money as GameMoney returns true; a
		// false result shows the log-in prompt instead.
		if(DataManager.Instance.SaveUserData("GameMoney", PlayerStats.Instance.Money.ToString()))
		{
			SetGoldText(PlayerStats.Instance.Money);
			string str = string.Empty;

			if(GameDefine.SysLanguage ==	SystemLanguage.Korean)
			{
				str = "성공적으로 구매 하였습니다.";
			}
			else if(GameDefine.SysLanguage ==	SystemLanguage.Japanese)
			{
				str = "正常に購入しました。";
			}
			else if(GameDefine.SysLanguage ==	SystemLanguage.Chinese)
			{
				str = "它已成功购买。";
			}
			else
			{
				str = "It has successfully purchased.";
			}
			Message(str);
		}
		else
		{
			string str = string.Empty;

			if(GameDefine.SysLanguage ==	SystemLanguage.Korean)
			{
				str = "로그인 해 주세요";
			}
			else if(GameDefine.SysLanguage ==	SystemLanguage.Japanese)
			{
				str = "ログインをしてください";
			}
			else if(GameDefine.SysLanguage ==	SystemLanguage.Chinese)
			{
				str = "请登录";
			}
			else
			{
				str = "Please log in";
			}
			Message(str);			
		}
	}	

	/// <summary>
	/// Opens the single-button notice with the given text. OnMsgOK closes it.
	/// </summary>
	public void Message(string str)
	{
		SoundMgr.Instance.InventoryOpen();
		m_Message.gameObject.SetActive(true);		
		Text text = m_Message.FindChild("Image_Window/Text_Head").GetComponent<Text>();
		text.text = str;
		// Japanese and Chinese both use one OS font name, other languages except Korean use
		// another, and Korean keeps the existing font. A new dynamic font is created on each call.
		if(GameDefine.SysLanguage == SystemLanguage.Japanese)
		{
			text.font = Font.CreateDynamicFontFromOSFont ("ZOMBIFIED", 26);
		}
		else if(GameDefine.SysLanguage == SystemLanguage.Chinese)
		{
			text.font = Font.CreateDynamicFontFromOSFont ("ZOMBIFIED", 26);
		}
		else if(GameDefine.SysLanguage != SystemLanguage.Korean)
		{
			text.font = Font.CreateDynamicFontFromOSFont ("OptimusPrincepsSemiBold", 26);
		}
	}	

	public void MessageYesNo( string str, bool activity, bool visiblePrice = false)
	{	
		SoundMgr.Instance.InventoryOpen();
		m_BuyWindow.gameObject.SetActive(true);		
		m_BuyHeadText.text = str;

		// When activity is true, Yes is enabled and drawn white; otherwise it is disabled and
		// drawn at 0.5 grey.
		if(activity)
		{
			Color color = new Color(1.0f, 1.0f, 1.0f);

			m_BuyYes.interactable = true;
			m_BuyYesImg.color = color;
			m_BuyYesText.color = color;
		}
		else
		{
			Color color = new Color(0.5f, 0.5f, 0.5f);

			m_BuyYes.interactable = false;
			m_BuyYesImg.color = color;
			m_BuyYesText.color = color;
		}

		// The price line reads m_Price, so OnBuyWindow stores the price before calling this.
		// Example: 200 is shown as "200 Gold".
		if(visiblePrice)
		{		
			string pricestr = m_Price.ToString() + " Gold";
			m_BuyPriceText.text = pricestr;
			m_BuyPriceText.gameObject.SetActive(true);
		}
		else
		{
			m_BuyPriceText.gameObject.SetActive(false);
		}
	}	

	public void MessageListenr(UnityEngine.Events.UnityAction call)
	{
		// Clearing first leaves exactly one Yes handler, so an earlier dialog's action cannot fire
		// again.
		m_BuyYes.onClick.RemoveAllListeners();
		m_BuyYes.onClick.AddListener( call );
	}

	public void OnMsgOK()
	{
		SoundMgr.Instance.ClickOption();
		m_Message.gameObject.SetActive(false);		
	}

	public void OnClickPriceButton(int id)
	{
		SoundMgr.Instance.ClickOption();
		// Remembers the catalog slot that the next OnBuyYes will buy.
		m_SlotID = id;
	}

	public void OnBuyWindow(int gold)
	{		
		// Nine or more children under the inventory count as full. This check comes before the
		// price check, so a full inventory never opens the buy dialog.
		if(m_Inven.transform.childCount >= 9)
		{
			string str = string.Empty;

			if(GameDefine.SysLanguage ==	SystemLanguage.Korean)
			{
				str = "인벤이 꽉 찼습니다. 아이템을 버리고 인벤공간을 확보하세요";
			}
			else if(GameDefine.SysLanguage ==	SystemLanguage.Japanese)
			{
				str = "インベントリがいっぱいです。アイテムを捨ててインベントリのスペースを確保してください";
			}
			else if(GameDefine.SysLanguage ==	SystemLanguage.Chinese)
			{
				str = "库存已满。丢弃的物品，请确保库存空间";
			}
			else
			{
				str = "Inventory is full. Discard the item, please ensure inventory space";
			}

			Message(str);
		}
		else
		{
			// Yes is wired to OnBuyYes in both branches, but when gold is short MessageYesNo
			// disables it and still shows the price.
			m_Price = gold;
			MessageListenr( OnBuyYes );	

			if( PlayerStats.Instance.Money < gold )
			{
				string str = string.Empty;

				if(GameDefine.SysLanguage ==	SystemLanguage.Korean)
				{
					str = "골드가 부족합니다.";
				}
				else if(GameDefine.SysLanguage ==	SystemLanguage.Japanese)
				{
					str = "ゴールドが不足します。";
				}
				else if(GameDefine.SysLanguage ==	SystemLanguage.Chinese)
				{
					str = "黄金是低的。";
				}
				else
				{
					str = "Gold is low.";
				}
				MessageYesNo( str, false, true );
			}
			else 
			{
				string str = string.Empty;

				if(GameDefine.SysLanguage ==	SystemLanguage.Korean)
				{
					str = "구입할까요?";
				}
				else if(GameDefine.SysLanguage ==	SystemLanguage.Japanese)
				{
					str = "購入するか？";
				}
				else if(GameDefine.SysLanguage ==	SystemLanguage.Chinese)
				{
					str = "我应该买它？";
				}
				else
				{
					str = "Should I buy it?";
				}
				MessageYesNo( str, true, true );
			}			
		}
	}

	public void OnBuyYes()
	{	
		SoundMgr.Instance.ClickOption();
		// Gold is checked again at confirm time. If it falls short, nothing happens except that
		// the dialog closes.
		if(CheckPlayerGold(m_Price))
		{			
			Transform currentObj = null;		
			Transform original = m_Tab.GetChild(m_TabID).GetChild(m_Grade).GetChild(m_SlotID);
			int itemID = original.GetComponent<ItemID>().m_ItemID;		

			// An item ID that PlayerStats already holds gives the "already have" message, and
			// nothing is charged.
			if(original && !PlayerStats.Instance.ContainsItem(itemID))
			{
				// Example: Money 500 and price 200 leave 300, which is shown and saved as
				// GameMoney before the item is created.
				PlayerStats.Instance.Money = PlayerStats.Instance.Money - m_Price;
				SetGoldText(PlayerStats.Instance.Money);
				DataManager.Instance.SaveUserData("GameMoney", PlayerStats.Instance.Money.ToString());

				currentObj = ItemDuplication(original);				
				SlotInven slot = currentObj.GetComponent<SlotInven>();
				slot.m_ItemID = itemID;
				
				m_Inven.SetSlotItem(currentObj,m_Grade, itemID, m_SlotID);
				PlayerStats.Instance.AddInvenItem(slot.m_Item);

				// Weapon data is saved under the catalog entry's name.
				DataManager.Instance.SaveWeaponData(original.name, slot.m_Item);
			}
			else
			{
				string str = string.Empty;

				if(GameDefine.SysLanguage == SystemLanguage.Korean)
				{
					str = "이미 보유하고 있는 아이템입니다.";
				}
				else if(GameDefine.SysLanguage ==	SystemLanguage.Japanese)
				{
					str = "既に保有しているアイテムです。";
				}
				else if(GameDefine.SysLanguage ==	SystemLanguage.Chinese)
				{
					str = "该项目你已经有了。";
				}
				else
				{
					str = "The items you already have.";
				}
				Message( str );
			}

			// currentObj is set only after a successful purchase, so the inventory add and success
			// message run only then.
			if(currentObj)
			{
				m_Inven.AddInven( currentObj );
				string str = string.Empty;

				if(GameDefine.SysLanguage == SystemLanguage.Korean)
				{
					str = "구매 하였습니다. 인벤에서 확인 가능합니다.";
				}
				else if(GameDefine.SysLanguage ==	SystemLanguage.Japanese)
				{
					str = "購入しました。インベントリで確認できます。";
				}
				else if(GameDefine.SysLanguage ==	SystemLanguage.Chinese)
				{
					str = "买的。您可以检查库存。";
				}
				else
				{
					str = "Bought. You can check the inventory.";
				}
				Message( str );
			}
		}		
		// The dialog closes in every case, including when gold is short.
		m_BuyWindow.gameObject.SetActive( false );		
	}

	Transform ItemDuplication(Transform original)
	{		
		// The new prefab instance is placed at the origin with no rotation, then given the
		// original's sprite, title text and the four stat rows Power, Range, Speed and Cri.
		GameObject obj = Instantiate(m_Item, Vector3.zero, Quaternion.identity);
		Transform currentObj = obj.transform;
		currentObj.name = original.name;

		Image img = currentObj.FindChild("Image_Item").GetComponent<Image>();
		Image orignalImage = original.FindChild("Image_Item").GetComponent<Image>();

		if(img && orignalImage)
		{
			img.sprite = orignalImage.sprite;
		}
		
		Text txt = currentObj.FindChild("Text_Head").GetComponent<Text>();
		Text orignalText = original.FindChild("Text_Head").GetComponent<Text>();

		if( txt && orignalText )
		{
			txt.text = orignalText.text;
 		}
		
		Transform curitemState = currentObj.FindChild("State").GetComponent<Transform>();
		Transform originalItemState = original.FindChild("State").GetComponent<Transform>();
		
		ItemStateDuplication(curitemState.FindChild("Power"),originalItemState.FindChild("Power"));
		ItemStateDuplication(curitemState.FindChild("Range"),originalItemState.FindChild("Range"));
		ItemStateDuplication(curitemState.FindChild("Speed"),originalItemState.FindChild("Speed"));
		ItemStateDuplication(curitemState.FindChild("Cri"),originalItemState.FindChild("Cri"));		

		return currentObj;
	}	

	void ItemStateDuplication(Transform duplication, Transform orginal)
	{
		// A stat row missing on either side is skipped. Otherwise its text and its bar's fill
		// amount are copied.
		if(orginal == null || duplication == null)
			return;

		Text cloneText = duplication.FindChild("Text").GetComponent<Text>();
		Text orginalText = orginal.FindChild("Text").GetComponent<Text>();
		if(cloneText && orginalText)
		{
			cloneText.text = orginalText.text;
		}

		Image cloneImg = duplication.FindChild("Image").GetComponent<Image>();
		Image orginalImg = orginal.FindChild("Image").GetComponent<Image>();
		if(cloneImg && orginalImg)
		{
			cloneImg.fillAmount = orginalImg.fillAmount;
		}
	}

	public void OnBuyNo()
	{	
		SoundMgr.Instance.ClickOption();
		// Closes the dialog without changing money or inventory.
		m_BuyWindow.gameObject.SetActive( false );
	}
}
