/*
 * Per-slot state read by ShopInven: equip flag, item ID, saved data.
 */
using UnityEngine;


public class SlotInven : MonoBehaviour
{
    public bool m_Equip { get; set; }
    public int m_ItemID;
    public PlayerItemData m_Item { get; set; }
}
