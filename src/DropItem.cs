/*
 * Spawns pickup items at random empty slots on a timer and builds them from prefabs. Awake starts
 * a coroutine that restarts itself. Each round searches m_Root for a childless slot, rolls an item
 * type and instantiates the matching prefab at that slot. The new item is parented to the slot, so
 * the slot stays taken until the item is destroyed. The shared curDropItem field carries the
 * chosen slot from the search to creation, so the search must run first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 플레이어 아이템 드랍 설정
/// </summary>
public class DropItem : MonoBehaviour{

	//아이템 리스폰 타임
	[SerializeField] public float respwanStartTime = 0f;
	/// <summary>
	/// The wait before each later round is drawn from respwanStartTime to respwanEndTime. With both
	/// left at 0, every wait is WaitForSeconds(0).
	/// </summary>
	[SerializeField] public float respwanEndTime = 0f;
    

	//2015-03-20 아이템 프리팹
	//체력 회복 아이템
	[SerializeField] public GameObject m_ItemHealth = null;

	//총알 아이템
	[SerializeField] public GameObject m_ItemAmmo = null;

	//엄폐물 아이템
	[SerializeField] public GameObject m_ItemTool = null;

	//돈 아이템
	[SerializeField] public GameObject m_ItemGold = null;

    //아이템 삭제 시간 2020-07-02
    public float deleteTime = 120f;

	//2015-03-17
	//플레이어 지점안에 아이템이 겹치지 않게 배치하는 용도
	//2015-03-17
	public Transform m_Root{get;set;}

    //드랍 아이템 중 위치
    protected Transform curDropItem;

	///////////////////////////////////////////////////////////////////////////////
	//드랍 아이템 물품들 등급
	//E_NULL : 등급 무시, E_NORMAL ~E_LEGEND: 일반~전설
	//E_MAX : 최대값(안쓴)
    public enum ItemGrade
	{
		/// <summary>
		/// RandomItem.ItemAmountForGrade adds twice this number to an item's rarity, so renumbering
		/// the grades changes drop odds.
		/// </summary>
		E_Null = 0,
		E_Normal = 1,
		E_Rare = 2,
		E_Hero = 3,
		E_Legend = 4,
		E_Max,
	}
	//드랍 아이템 물품들 등급
	///////////////////////////////////////////////////////////////////////////////


	protected virtual void Awake(){
		//아이템 리스폰
        StartCoroutine (ItemRespawn (0f));
    }

    /// <summary>
    /// 아이템 리스폰
    /// </summary>
    /// <param name="time">Time.</param>
    public IEnumerator ItemRespawn(float time)
    {
        yield return new WaitForSeconds(time);
		// GetRespawnObject sets curDropItem as a side effect, and item creation parents the new
		// item to it. RespwanItem does nothing when no free slot was found.
		RespwanItem (GetRespawnObject());

		float randomTime = Random.Range(respwanStartTime, respwanEndTime);
        // Each round starts a fresh coroutine and then ends, so only one chain runs per component.
        // A null slot skips creation but keeps the chain going.
        StartCoroutine (ItemRespawn (randomTime));

    }

    /// <summary>
    /// 부모 트렌스폼의 하위를 찾아 아이템과 겹치거나
    /// 아이템이 비어 있는 경우에만 생성 될수 있도록 반환해 줌.
    /// </summary>
    /// <returns>The respawn object.</returns>
    protected virtual Transform GetRespawnObject()
	{
		// Makes at most five random picks and stops at once when m_Root is unset. Picks can
		// repeat, so a round can miss every free slot: with 1 of 4 slots free, each pick hits it
		// with chance 1/4.
		for (int i =0; (i < 5) && m_Root; ++i)
		{
			int id = Random.Range( 0, m_Root.childCount);
			if(ItemOverlapingCheck(id) == true)
				return m_Root.GetChild (id);
		}

		return null;
    }

	/// <summary>
	/// 아이템 겹치는지 여부(부모를 찾을때)
	/// </summary>
	/// <returns><c>true</c>, if overlaping check was itemed, <c>false</c> otherwise.</returns>
	/// <param name="id">Identifier.</param>
	protected bool ItemOverlapingCheck(int id){

		Transform tr = m_Root.GetChild (id);

		// A slot is free only while it has no children. Created items are parented to their slot,
		// so the slot stays taken until its item is destroyed.
		if(tr.childCount == 0){
            curDropItem = tr;
			return true;
        }

		return false;
	}

	/// <summary>
	/// 아이템 리스폰
	/// </summary>
	protected virtual void RespwanItem(Transform targetPos){

		if(targetPos != null)
		{
			// Every item made through this path gets grade E_Normal in CreateItemType, whatever
			// type is rolled.
			int randomType = RandomItemType ();
            RPC_CreateItem(randomType, targetPos.position);
		}
	}

    private int RendomGrade()
    {
        int randomValue = 0;
        int result = 0;

        // Integer range 1 to 99. Rolls 1-2 give Legend (2 in 99), 3-6 Hero (4), 7-25 Rare (19) and
        // 26-99 Normal (74). Example: a roll of 6 gives E_Hero.
        randomValue = Random.Range (1, 100);

        if (randomValue <= 2 )
        {
            result = (int)ItemGrade.E_Legend;
        }
        else if (randomValue <= 6)
        {
            result = (int)ItemGrade.E_Hero;
        }
        else if (randomValue <= 25)
        {
            result = (int)ItemGrade.E_Rare;
        }
        else
        {
            result = (int)ItemGrade.E_Normal;
        }

        return result;
    }

    /// <summary>
    /// 전체 랜덤 확률
    /// </summary>
    /// <returns>The item type.</returns>
    protected int RandomItemType()
    {
        int randomValue = 0;
        int result = 0;

        // Rolls 1 to 99. Both 1-30 and 91-99 give fence material, so it comes out 39 times in 99,
        // against 30 each for ammo and money; UFPS_Health is never returned.
        randomValue = Random.Range(1, 100);

        if (randomValue <= 30)
        {
            //도구 아이템 최소 생성, 확률적으로 생성이 5개 이하가 되는 경우는 0~1개 총알만 나오므로 도구는 무조건 생성되게 함.
            result = (int)ItemType.UFPS_Fence_Material;
        }
        else if(randomValue <= 60)
        {
            //총알
            result = (int)ItemType.UFPS_Ammo;
        }
        else if (randomValue <= 90)
        {
            //돈
            result = (int)ItemType.UFPS_Money;
        }
        else
        {
            //강화도구
            result = (int)ItemType.UFPS_Fence_Material;
        }

        return result;
    }

    /// <summary>
    /// 아이템 생성
    /// </summary>
    protected void CreateItemType(int itemType, Vector3 pos)
    {
        // Each case instantiates its prefab at pos and sets the type and grade E_Normal on its
        // RandomItem, so a pickup later draws its count from the Normal range. It then schedules
        // removal after deleteTime and parents the item to curDropItem. A type with no case
        // creates nothing.
        switch ((ItemType)itemType)
        {
            case ItemType.UFPS_Ammo:
                GameObject obj = Instantiate(m_ItemAmmo, pos, Quaternion.identity) as GameObject;
                RandomItem item = obj.GetComponent<RandomItem>();
                item.m_ItemType = ItemType.UFPS_Ammo;
                item.m_ItemGrade = (int)ItemGrade.E_Normal;

                if (obj)
                {
                    Destroy(obj, deleteTime);

                    //만들어진 아이템 보관 하기
                    obj.transform.SetParent(curDropItem.transform);
                }

                break;

            case ItemType.UFPS_Health:
                GameObject recoverObj = Instantiate(m_ItemHealth, pos, Quaternion.identity) as GameObject;
                RandomItem recoverHealth = recoverObj.GetComponent<RandomItem>();
                recoverHealth.m_ItemType = ItemType.UFPS_Health;
                recoverHealth.m_ItemGrade = (int)ItemGrade.E_Normal;

                if (recoverObj)
                {
                    //만들어진 아이템 보관 하기
                    recoverObj.transform.SetParent(curDropItem.transform);

                    Destroy(recoverObj, deleteTime);
                }
                break;

            case ItemType.UFPS_Fence_Material:
                GameObject obj_tool = Instantiate(m_ItemTool, pos, Quaternion.identity) as GameObject;
                RandomItem _randomItem_tool = obj_tool.GetComponent<RandomItem>();
                _randomItem_tool.m_ItemType = ItemType.UFPS_Fence_Material;
                _randomItem_tool.m_ItemGrade = (int)ItemGrade.E_Normal;

                if (obj_tool)
                {
                    //만들어진 아이템 보관 하기
                    obj_tool.transform.SetParent(curDropItem.transform);

                    Destroy(obj_tool, deleteTime);
                }
                break;

            case ItemType.UFPS_Money:
                GameObject objGold = Instantiate(m_ItemGold, pos, Quaternion.Euler(0, 0, 0)) as GameObject;
                RandomItem randomGold = objGold.GetComponent<RandomItem>();
                randomGold.m_ItemType = ItemType.UFPS_Money;
                randomGold.m_ItemGrade = (int)ItemGrade.E_Normal;

                if (objGold)
                {
                    //만들어진 아이템 보관 하기
                    objGold.transform.SetParent(curDropItem.transform);

                    Destroy(objGold, deleteTime);
                }
                break;
        }
    }

    /// <summary>
    /// Always uses the ammo prefab and sets only the grade and a glow colour: white, blue, green,
    /// red from Normal to Legend. E_Null and E_Max create nothing.
    /// </summary>
    private void CreateItem(int itemGrade, Vector3 pos)
    {
		
		switch((ItemGrade)itemGrade)
		{
			case ItemGrade.E_Normal: //일반
				GameObject obj_RandomItem_Ammo = Instantiate (m_ItemAmmo, pos, Quaternion.identity) as GameObject;

				obj_RandomItem_Ammo.GetComponent<RandomItem>().m_ItemGrade = (int)ItemGrade.E_Normal;
				if(obj_RandomItem_Ammo)
				{
					MaterialColor(obj_RandomItem_Ammo, Color.white);
						
					Destroy(obj_RandomItem_Ammo, deleteTime);
						
						//만들어진 아이템 보관 하기
                    obj_RandomItem_Ammo.transform.SetParent(curDropItem.transform);
				}
				break;

			case ItemGrade.E_Rare:  //희귀
				GameObject obj_RandomItem_Ammo01 = Instantiate (m_ItemAmmo, pos, Quaternion.identity) as GameObject;
					
					obj_RandomItem_Ammo01.GetComponent<RandomItem>().m_ItemGrade = (int)ItemGrade.E_Rare;
					if(obj_RandomItem_Ammo01)
					{
						MaterialColor(obj_RandomItem_Ammo01, Color.blue);
						
						Destroy(obj_RandomItem_Ammo01, deleteTime);
						
						//만들어진 아이템 보관 하기
                    obj_RandomItem_Ammo01.transform.SetParent(curDropItem.transform);
					}
				break;
				
			case ItemGrade.E_Hero:  //영웅
				GameObject obj_RandomItem_Ammo02 = Instantiate (m_ItemAmmo, pos, Quaternion.identity) as GameObject;
					
					obj_RandomItem_Ammo02.GetComponent<RandomItem>().m_ItemGrade = (int)ItemGrade.E_Hero;
					if(obj_RandomItem_Ammo02)
					{
						MaterialColor(obj_RandomItem_Ammo02, Color.green);
						
						Destroy(obj_RandomItem_Ammo02, deleteTime);
						
						//만들어진 아이템 보관 하기
                    obj_RandomItem_Ammo02.transform.SetParent(curDropItem.transform);
					}
				break;
				
			case ItemGrade.E_Legend: //전설
				GameObject obj_RandomItem_Ammo03 = Instantiate (m_ItemAmmo, pos, Quaternion.identity) as GameObject;
					
					obj_RandomItem_Ammo03.GetComponent<RandomItem>().m_ItemGrade = (int)ItemGrade.E_Legend;
					if(obj_RandomItem_Ammo03)
					{
						MaterialColor(obj_RandomItem_Ammo03, Color.red);
						
						Destroy(obj_RandomItem_Ammo03, deleteTime);
						
						//만들어진 아이템 보관 하기
                    obj_RandomItem_Ammo03.transform.SetParent(curDropItem.transform);
					}
					break;
		}
    }
	
	/// <summary>
	/// Needs a Renderer on the object and on its first child. Renderer.materials gives per-renderer
	/// instances, so only this item changes colour.
	/// </summary>
	private void MaterialColor(GameObject obj, Color color)
	{
		Material mat0 = obj.GetComponent<Renderer>().materials[0];
		Transform trans = obj.transform.GetChild(0);
		Material mat1 = trans.GetComponent<Renderer>().materials[0];
		
		mat0.SetColor("_MKGlowColor", color);
		mat1.SetColor("_MKGlowColor", color);
		
		mat0.SetColor("_MKGlowTextureColor", color);
		mat1.SetColor("_MKGlowTextureColor", color);
	}


	private void InstantiateItem(GameObject itemObj, float delayTime, Vector3 pos, string className)
    {
		
    }

	void RPC_CreateItem(int itemType, Vector3 pos)
	{
		CreateItemType(itemType, pos);
	}
}
