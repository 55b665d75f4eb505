// Stand-in for the Inventory Master asset-store package (compiled with the game's scripts).
// SKELETON: the stage-core issue works out and writes its behaviour.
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
    public GameObject SlotContainer;
    public void addItemToInventory(int id) { throw new System.NotImplementedException(); }
    public void updateItemList() { throw new System.NotImplementedException(); }
    public void ItemRefresh(int slot) { throw new System.NotImplementedException(); }
}

public class ConsumeItem : MonoBehaviour
{
    public Item item;
    public int m_SlotNum;
    public void runItem() { throw new System.NotImplementedException(); }
}
