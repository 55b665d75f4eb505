/*
 * Plain record of one item's grade, slot, ID and whether it is equipped.
 */
using UnityEngine;

public class PlayerItemData
{
    public int m_ItemGrade { get; set; }
    public int m_ItemSlot { get; set; }
    public int m_ItemID { get; set; }
    public bool m_Equip { get; set; }
}
