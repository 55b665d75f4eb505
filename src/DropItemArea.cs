/*
 * Caps area spawning at m_ItemCount items, taking one off per item made, and can place bonus fence
 * material at fixed spots. At 0 the inherited chain keeps running but creates nothing.
 */
using UnityEngine;


public class DropItemArea : DropItem {

	/////////////////////////////////////////////////////////////////////////////
	//2015-04-14
	//아이템 갯수
	public int m_ItemCount{get;set;}



	/////////////////////////////////////////////////////////////////////////////
	//아이템 리스폰처리
	protected override void RespwanItem(Transform targetPos){

        if (targetPos != null && m_ItemCount > 0)
        {
            m_ItemCount -= 1;

            int randomType = RandomItemType();
			RPC_CreateItem(randomType, targetPos.position);                    
            
        }
    }

	public void BonusItem(int count) {
		// Needs a child named Bonus_Item under m_Root with at least count children. Each item is
		// parented to its own spot through curDropItem.
		Transform TrSpawn = m_Root.FindChild("Bonus_Item");
		for  (int i = 0; i < count; i++) {
            curDropItem = TrSpawn.GetChild(i);
            RPC_CreateItem((int)ItemType.UFPS_Fence_Material, TrSpawn.GetChild(i).position);
		}
	}

	void RPC_CreateItem(int itemType, Vector3 pos)
	{
		CreateItemType(itemType, pos);
	}
}
