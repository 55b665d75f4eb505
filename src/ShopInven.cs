/*
 * Manages an inventory panel whose children are SlotInven item slots. AddInven moves a shop item
 * into the panel, shows its equip button, hides its buy button and wires the equip and throw
 * buttons through EventTrigger entries. Equip caps equipped items at three through m_EquipCount,
 * then updates PlayerStats, the saved weapon data, the button label, the cover and the throw
 * button. Throwing stores the slot in m_ThrowObj and opens a Shop yes/no dialog whose confirm
 * callback deletes it. DefaultItemEquip marks the first three children equipped directly, without
 * Equip, so it changes neither m_EquipCount nor PlayerStats.
 */
using UnityEngine;
using UnityEngine.UI;
using ProgressBar;
using UnityEngine.Advertisements;
using UnityEngine.EventSystems;

public class ShopInven : MonoBehaviour
{
    /// <summary>
    /// Equip limit; the refusal messages also say three.
    /// </summary>
    private const int EquipNum = 3;
    /// <summary>
    /// Kept between 0 and EquipNum by clamping in Equip.
    /// </summary>
    int m_EquipCount = 0;

    Shop m_Shop = null;
    Text m_Equip = null;
    /// <summary>
    /// Slot waiting for the yes/no answer; set by ItemThrow and read by OnClickYesButton.
    /// </summary>
    GameObject m_ThrowObj = null;

    // Use this for initialization
    void Start()
    {
        // The Shop must sit on the root of this hierarchy.
        m_Shop = transform.root.GetComponent<Shop>();
    }

    public void AllRemoveItem()
    {
        // Destroy takes effect at the end of the frame, so childCount does not shrink while this
        // loop runs.
        for(int i = 0; i < transform.childCount; i++)
        {
            Transform child = transform.GetChild(i);
            if(child != null)
            {
                Destroy(child.gameObject);
            }
        }
    }

    /// <summary>
    /// 기본 아이템 장착
    /// 칼, 청소기, 지폐 수정자
    /// </summary>
    public void DefaultItemEquip()
    {
        // 칼
        Transform itemRoot = transform.GetChild(0);
        // Needs at least three children; children 0, 1 and 2 get slot numbers 0, 5 and 3.
        DefaultSlotItem(itemRoot, 0);

        // 청소기
        itemRoot = transform.GetChild(1);
        DefaultSlotItem(itemRoot, 5);

        // 지폐 수정자
        itemRoot = transform.GetChild(2);
        DefaultSlotItem(itemRoot, 3);
    }

    /// <summary>
    /// 디폴트 슬롯 아이템 장착
    /// 게임 시작시 기본으로 장착된 아이템들
    /// </summary>
    private void DefaultSlotItem(Transform item, int slotNum)
    {
        SlotInven invenItem = item.GetComponent<SlotInven>();

        invenItem.m_Equip = true;

        // Grade 0 data built from the slot's own m_ItemID; the data's m_Equip is not set here.
        PlayerItemData saveDatas = new PlayerItemData();
        saveDatas.m_ItemGrade = 0;
        saveDatas.m_ItemID = invenItem.m_ItemID;
        saveDatas.m_ItemSlot = slotNum;

        invenItem.m_Item = saveDatas;
    }

    /// <summary>
    /// 슬롯안 아이템 세팅
    /// </summary>
    public PlayerItemData SetSlotItem(Transform root, int grade, int itemID, int slotNum)
    {
        // The same instance is stored on the slot and returned to the caller.
        PlayerItemData weaponData = new PlayerItemData();
        weaponData.m_ItemGrade = grade;
        weaponData.m_ItemID = itemID;
        weaponData.m_ItemSlot = slotNum;

        SlotInven slotItem = root.GetComponent<SlotInven>();       

        slotItem.m_Item = weaponData;

        return weaponData;
    }

    /// <summary>
    /// 아이템 장착 정보 변경
    /// 아이템 sys파일 변경
    /// 사운드 변경
    /// </summary>
    public void EquipItem(Transform root, bool equip)
    {       
        // The flag is set before Equip runs; Equip then sets it again to the result, clearing it
        // if the limit refuses the item.
        SlotInven slotItem = root.GetComponent<SlotInven>();
        slotItem.m_Equip = equip; 

        Equip(root, equip);
    }

    public void OnClickYesButton()
    {
        SoundMgr.Instance.ClickOption();
        // The object is only removed at frame end, so reading its SlotInven below still works.
        Destroy(m_ThrowObj);

        m_Shop.m_BuyWindow.gameObject.SetActive(false);
        SlotInven item = m_ThrowObj.GetComponent<SlotInven>();

        // Removes the item from the player's inventory and from saved data keyed by the slot
        // object's name.
        PlayerStats.Instance.RemoveInvenItem(item.m_Item);
        DataManager.Instance.RemoveWeaponData(m_ThrowObj.name, item.m_Item);
    }

    void ButtonListener(Transform itemRoot)
    {
        if(itemRoot)
        {
            // 장착 버튼
            Button equip = itemRoot.FindChild("Button_Equip").GetComponent<Button>();
            if(equip)
            {
                // The button must already carry an EventTrigger component.
                EventTrigger triggerEvent = equip.GetComponent<EventTrigger>();

                EventTrigger.Entry Event = new EventTrigger.Entry();
                EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();

                // TriggerEvent passes BaseEventData, so this binds the BaseEventData overload of
                // OnClickEquip.
                trigger.AddListener(OnClickEquip);
                Event.callback = trigger;
                // Each call appends another entry, so wiring the same item twice registers the
                // handler twice.
                triggerEvent.triggers.Add(Event);

            }

            // 버리기 버튼
            Button itemThrow = itemRoot.FindChild("Button_Throw").GetComponent<Button>();
            if(itemThrow)
            {
                EventTrigger triggerEvent = itemThrow.GetComponent<EventTrigger>();

                EventTrigger.Entry Event = new EventTrigger.Entry();
                EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();

                // Binds the BaseEventData overload, which refuses to throw equipped items.
                trigger.AddListener(ItemThrow);
                Event.callback = trigger;
                triggerEvent.triggers.Add(Event);
            }
        }
    }

    void Equip(Transform root, bool activity)
    {
        SlotInven item = root.GetComponent<SlotInven>();
        if (item == null)
            return;

        // 장착 수가 맥스일경우에 장착 불가
        if (m_EquipCount >= EquipNum && activity == true)
        {           
            // Example: with 3 equipped, a fourth equip shows the message and is undone;
            // unequipping is allowed at any count.
            if (m_Shop)
            {
                SoundMgr.Instance.InventoryOpen();

                string text = string.Empty;
                // Languages other than Korean, Japanese and Chinese fall back to English.
                if (GameDefine.SysLanguage == SystemLanguage.Korean)
                    text = "장착은 3개까지 가능합니다";
                else if (GameDefine.SysLanguage == SystemLanguage.Japanese)
                    text = "装着は3個まで可能です";
                else if (GameDefine.SysLanguage == SystemLanguage.Chinese)
                    text = "安装可能最多三个";
                else
                    text = "Mounting is possible up to three";

                m_Shop.Message(text);
            }
            // EquipItem has already set the flag; a refused item stays unequipped.
            item.m_Equip = false;
            return;
        }
       

        item.m_Equip = activity; 

        // 장착
        if (activity)
        {           
            // The data is marked equipped and saved under the slot object's name.
            PlayerItemData saveData = root.GetComponent<SlotInven>().m_Item;
            saveData.m_Equip = true;

            PlayerStats.Instance.EquipItem(saveData);
            DataManager.Instance.SaveWeaponData(root.name, saveData);

            // Equipped로 글씨 변경
            Text text = root.FindChild("Button_Equip/Text").GetComponent<Text>();
            text.text = "Equipped item";
            // 이미지 커버
            root.FindChild("Cover").gameObject.SetActive(true);
            
            // 장착수 증가
            ++m_EquipCount;
            // Clamp so the count never exceeds EquipNum.
            if (m_EquipCount >= EquipNum)
                m_EquipCount = EquipNum;
            // 버리기 버튼 비활성화
            ActivetyThrowButton(root, false);


        }
        // 해제
        else
        {
            // Mirror of the equip path: flag cleared, stats updated, data saved under the same
            // name.
            PlayerItemData saveData = root.GetComponent<SlotInven>().m_Item;
            saveData.m_Equip = false;

            PlayerStats.Instance.UnEquipItem(saveData);
            DataManager.Instance.SaveWeaponData(root.name, saveData);

            // Use 글씨 변경
            Text text = root.FindChild("Button_Equip/Text").GetComponent<Text>();
            text.text = "Use";
            // 이미지 커버
            root.FindChild("Cover").gameObject.SetActive(false);

            // 버리기 버튼 활성화
            ActivetyThrowButton(root, true);

            // 장착수 감소
            --m_EquipCount;
            // Unequipping a default item, which was never counted, leaves the count at 0 instead
            // of going negative.
            if (m_EquipCount <= 0)
            {
                m_EquipCount = 0;
            }
        }
    }

    void ActivetyThrowButton(Transform root, bool activity)
    {
        // Every toggle plays the click sound as well as changing the button.
        SoundMgr.Instance.ClickOption();
        // 버리기 버튼 비활성화
        Transform throwTransform = root.FindChild("Button_Throw");
        Button itemThrow = throwTransform.GetComponent<Button>();
        itemThrow.interactable = activity;

        Image img = throwTransform.GetComponent<Image>();

        // White means throwable, grey means disabled.
        if (activity)
            img.color = Color.white;
        else
            img.color = new Color(0.5f, 0.5f, 0.5f);
    }
	
    /// <summary>
    /// 방생하지 않은 아이템 버리기
    /// </summary>
    public void ItemThrow(GameObject obj)
    {
        // Unlike the event overload, this takes the object as given and does not check m_Equip.
        SoundMgr.Instance.InventoryOpen();

        m_ThrowObj = obj;
        // Registers OnClickYesButton as the confirm action before the dialog opens.
        m_Shop.MessageListenr(OnClickYesButton);

        string text = string.Empty;
        if (GameDefine.SysLanguage == SystemLanguage.Korean)
            text = "정말 버리시겠습니까?";
        else if (GameDefine.SysLanguage == SystemLanguage.Japanese)
            text = "本当に捨てますか？";
        else if (GameDefine.SysLanguage == SystemLanguage.Chinese)
            text = "真你确定要发送？";
        else
            text = "Are you sure you want to send?";

        m_Shop.MessageYesNo(text, true, false);

    }

    /// <summary>
    /// 방생하지 않은 아이템 버리기
    /// </summary>
    public void ItemThrow(BaseEventData data)
    {
        // The pressed button is the selected object; GetComponentInParent climbs from it to its
        // slot.
        GameObject obj = data.selectedObject;

        if(obj)
        {
            SlotInven slotInven = obj.GetComponentInParent<SlotInven>();

            // 장착중인 무기이면 버리지 않음
            if (slotInven.m_Equip)
                return;

            SoundMgr.Instance.InventoryOpen();

            // The whole slot is stored, so confirming removes the slot rather than just the
            // button.
            m_ThrowObj = slotInven.gameObject;                    
            m_Shop.MessageListenr(OnClickYesButton);

            string text = string.Empty;
            if (GameDefine.SysLanguage == SystemLanguage.Korean)
                text = "정말 버리시겠습니까?";
            else if (GameDefine.SysLanguage == SystemLanguage.Japanese)
                text = "本当に捨てますか？";
            else if (GameDefine.SysLanguage == SystemLanguage.Chinese)
                text = "真你确定要发送？";
            else
                text = "Are you sure you want to send?";

            m_Shop.MessageYesNo(text, true, false);
        }       
    }
    /// <summary>
    /// 인벤 아이템 장착
    /// </summary>
    public void OnClickEquip(Object obj)
    {
        SoundMgr.Instance.ClickOption();

        // The object must carry SlotInven itself, since GetComponent does not search parents.
        var button = obj as GameObject;

        SlotInven invenSlot = button.GetComponent<SlotInven>();

        // 장착시
        if(invenSlot.m_Equip)
        {
            // Equipped slots are unequipped and others equipped; Equip may still refuse at the
            // limit.
            Equip(button.transform, false);
        }
        else
        {
            Equip(button.transform, true);
        }
    }

    /// <summary>
    /// 인벤 아이템 장착
    /// </summary>
    public void OnClickEquip(BaseEventData data)
    {
        SoundMgr.Instance.ClickOption();

        GameObject obj = data.selectedObject;
        // Resolves the slot from the clicked button, as the throw handler does.
        SlotInven invenSlot = obj.GetComponentInParent<SlotInven>();

        // 장착시
        if (invenSlot.m_Equip)
        {
            Equip(invenSlot.transform, false);
        }
        else
        {
            Equip(invenSlot.transform, true);
        }
    }

    /// <summary>
    /// 무장관련 인벤토리 추가
    /// </summary>
    public void AddInven(Transform item)
    {
        // SetParent keeps world placement, which can change the scale, so local scale is reset to
        // one.
        item.SetParent(transform);
        item.transform.localScale = Vector3.one;

        // 장착 버튼 인벤에 추가
        Transform equip = item.FindChild("Button_Equip");
        // Inventory items show the equip button even if it was hidden in the shop.
        equip.gameObject.SetActive(true);

        // 구매 버튼이 있으면 구매 비활성화
        Transform buy = item.FindChild("Button_Buy");
        // The buy button is optional; it is hidden only if present.
        if(buy)
        {
            item.FindChild("Button_Buy").gameObject.SetActive(false);
        }        

        // Wiring happens last, after the buttons are in their inventory state.
        ButtonListener(item);
    }
}
