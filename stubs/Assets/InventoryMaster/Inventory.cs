// Stand-in for the Inventory Master asset-store package (compiled with the game's scripts), as the
// game uses it in a stage: the inventory shows the equipped items in its slots (SlotContainer's
// children), each item showing the ammo of that gun under the weapon root that WeaponMgr holds;
// pressing a slot's item (runItem) puts that weapon in the selected survivor's hand; a wall or
// turret item (runItem) is handed to the build panel, and a placed turret gets its gun from it.
using UnityEngine;
using System.Collections.Generic;

public enum ItemType { None = -1, UFPS_Weapon = 0, UFPS_Ammo = 1, UFPS_Health = 2, UFPS_Money = 3, UFPS_Fence_Material = 4, UFPS_Knife = 5, UFPS_Turret = 6, UFPS_SubGun = 7 }

[System.Serializable]
public class Item
{
    public string itemName;
    public int itemID;
    public Sprite itemIcon;
    public int itemValue = 1;
    public ItemType itemType;
    public int rarity;
    public int weaponID;
    public int bulletType;
    public List<ItemAttribute> itemAttributes = new List<ItemAttribute>();
    public Item getCopy() => (Item)MemberwiseClone();
}

public class ItemDataBaseList : ScriptableObject
{
    public List<Item> itemList = new List<Item>();
    public Item getItemByID(int id) => itemList.Find(i => i.itemID == id);
}

public class Inventory : MonoBehaviour
{
    // The slots; an item sits in a slot as its child 0.
    public GameObject SlotContainer;
    // The item shown in a slot: ItemOnObject and ConsumeItem, child 0 its icon, child 1 its number.
    public GameObject prefabItem;

    // Puts the database's item of that id into the first empty slot.
    public void addItemToInventory(int id)
    {
        ItemDataBaseList database = (ItemDataBaseList)Resources.Load("ItemDatabase");
        Item item = database ? database.getItemByID(id) : null;
        if (item == null) return;
        Transform slots = SlotContainer.transform;
        for (int i = 0; i < slots.childCount; i++)
        {
            if (slots.GetChild(i).childCount != 0) continue;
            GameObject slotItem = Instantiate(prefabItem, slots.GetChild(i));
            slotItem.name = "Item";
            item = item.getCopy();
            slotItem.GetComponent<ItemOnObject>().item = item;
            ConsumeItem consume = slotItem.GetComponent<ConsumeItem>();
            consume.item = item;
            consume.m_SlotNum = i;
            ItemRefresh(i);
            return;
        }
    }

    public void updateItemList()
    {
        for (int i = 0; i < SlotContainer.transform.childCount; i++) ItemRefresh(i);
    }

    // The slot's number shows the ammo of its gun under WeaponMgr's weapon root.
    public void ItemRefresh(int slot)
    {
        Transform tr = SlotContainer.transform.GetChild(slot);
        Transform root = WeaponMgr.Instance.m_WeaponRoot;
        if (tr.childCount == 0 || root == null) return;
        Item item = tr.GetChild(0).GetComponent<ItemOnObject>().item;
        if (item.weaponID < 0 || item.weaponID >= root.childCount) return;
        Gun gun = root.GetChild(item.weaponID).GetComponent<Gun>();
        if (gun) item.itemValue = gun.m_CurBulletNum;
    }
}

public class ConsumeItem : MonoBehaviour
{
    public Item item;
    public int m_SlotNum;

    // Uses the item: a gun or the knife goes into the selected survivor's hand. A wall or turret
    // item goes to the build panel (Inven_UI) when no build is being placed; its Done uses the item
    // again, and the turret it placed (named itemName + m_TurretID) gets its gun and HP from it.
    public void runItem()
    {
        WeaponMgr weapon = WeaponMgr.Instance;
        if (item.itemType == ItemType.UFPS_Fence_Material || item.itemType == ItemType.UFPS_Turret)
        {
            Inven_UI build = GameObject.FindGameObjectWithTag("MainInventory").GetComponent<Inven_UI>();
            if (build.IsBuildReady()) build.m_ConsumeItem = this;
            if (item.itemType == ItemType.UFPS_Turret && GameObject.Find(item.itemName + build.m_TurretID))
            {
                weapon.SetTurret(item, build.m_TurretID);
                weapon.EquipTurret(item, build.m_TurretID);
            }
            return;
        }
        ControllerManager ctrl = GameObject.FindGameObjectWithTag("TAG_CTRLMGR").GetComponent<ControllerManager>();
        if (ctrl.m_CurPlayer == null) return;
        if (item.itemType == ItemType.UFPS_Weapon || item.itemType == ItemType.UFPS_SubGun)
            weapon.EquipWeapon(item, this);
        else if (item.itemType == ItemType.UFPS_Knife)
            weapon.EquipKnife(item, this);
        else return;
        ctrl.m_CurPlayer.ChangeWeapon();
        Inventory inven = GetComponentInParent<Inventory>();
        inven.ItemRefresh(m_SlotNum);
        inven.GetComponent<Inven_UI>().ActiveInven(inven, item);
    }
}
