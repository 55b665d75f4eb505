/*
 * Decides what a picked-up item yields and applies it. Awake finds the main inventory and loads
 * item databases from Resources. On pickup, GameItem calls ItemAmountForType, which draws a count
 * from RandomItemValue and fills m_ListItemChest with copies accepted by rarity from the list for
 * m_ItemType. It then hands each copy to the game as material, health, ammo or money. The grade
 * set by DropItem decides how many come out.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// DropItem  GetItem
/// </summary>
public class RandomItem : MonoBehaviour
{
    protected Inventory m_Inven;

    [HideInInspector]
    public List<Item> m_ListItemChest = new List<Item>();

    /// <summary>
    /// Counts accepted items and is never reset, so a later fill adds items only if its new count
    /// is higher.
    /// </summary>
    private int m_CreatingItemsForChest;

    protected ItemDataBaseList m_ItemList;
    protected ItemDataBaseList m_ItemBullet;
    protected ItemDataBaseList m_ItemLife;
    protected ItemDataBaseList m_ItemMoney;
    protected ItemDataBaseList m_ItemMaterial;


    /// <summary>
    /// Set by DropItem at creation as an int of DropItem.ItemGrade, and read by RandomItemValue and
    /// ItemAmountForGrade.
    /// </summary>
    public int  m_ItemGrade { get; set; }
    public ItemType  m_ItemType{ get; set; }

    //아이템 체력 바.
    public EnmeyHpBar m_Hp{get; set;}

    /// <summary>
    /// 랜덤 아이템 갯수
    /// </summary>
    public int m_ItemAmountForChest{get; set; }

    //처리되는 아이템 개수
    public int m_ItemNum {get; set;}



    private void Awake()
    {

        GameObject objMainInven = GameObject.FindGameObjectWithTag("MainInventory");
        if (objMainInven)
        {
            m_Inven = objMainInven.GetComponent<Inventory>();
        }

        //프리팹 초기화
        //2020-07-10 아마 전체 아이템 밸런스를 확인할 리소스인거 같은데
        //실제 하드코딩 처리와 매칭이 안됨.
        m_ItemList = (ItemDataBaseList)Resources.Load("ItemDatabase");
        m_ItemLife = (ItemDataBaseList)Resources.Load("DropItem_Life");
        m_ItemBullet = (ItemDataBaseList)Resources.Load("DropItem_Bullet");
        m_ItemMoney = (ItemDataBaseList)Resources.Load("DropItem_Money");
        m_ItemMaterial = (ItemDataBaseList)Resources.Load("DropItem_Material");
    }

    /// <summary>
    /// 아이템 타입에 따라
    /// </summary>
    public void ItemAmountForType()
    {
        m_ItemAmountForChest = RandomItemValue();
        ItemDataBaseList _target = null;


        // The loop ends only once enough picks pass the rarity test. The list therefore needs an
        // entry at index 1 or above with rarity of 1 or more.
        while (m_CreatingItemsForChest < m_ItemAmountForChest)
        {
            if (m_ItemType == ItemType.UFPS_Health)
            {
                _target = m_ItemLife;
            }
            else if (m_ItemType == ItemType.UFPS_Ammo)
            {
                _target = m_ItemBullet;
            }
            else if (m_ItemType == ItemType.UFPS_Money)
            {
                _target = m_ItemMoney;
            }
            else if (m_ItemType == ItemType.UFPS_Fence_Material)
            {
                _target = m_ItemMaterial;
            }

			// The exclusive upper bound gives indices 1 to Count - 1, so entry 0 is never picked.
			int index = UnityEngine.Random.Range(1, _target.itemList.Count);
            Item _item = _target.itemList[index];
			int rate = UnityEngine.Random.Range(1, 1000);

            // Rate runs 1 to 999, so an entry with rarity 50 is accepted 50 times in 999 picks.
            if (rate <= _item.rarity)
            {
                m_ListItemChest.Add(_item.getCopy());

                ++m_CreatingItemsForChest;
            }
        }

        //찾은 아이템에 대해서 결과 처리.
        for (int i = 0; i < m_ListItemChest.Count; ++i)
        {
			if(m_ListItemChest[i] == null)
			{
				Debug.Log("RandomItem.m_ListItemChest :"+i);
			}

			if(_target == null)
				continue;

			// All copies come from the same list, because m_ItemType stays the same through the
			// loop.
			Item _item =  _target.getItemByID(m_ListItemChest[i].itemID);
			if(_item == null)
			{
				Debug.Log("m_ListItemChest[i].itemID :" + m_ListItemChest[i].itemID);
			}

			ItemType _itemType = _item.itemType;

            if (_itemType == ItemType.UFPS_Fence_Material)
            {

				int extraItemCount = 0;
				if (PlayerStats.Instance.GetSkillActive("AddTools2")) {
					extraItemCount = SkillData.AddToolsBonus();
				}

                GameUI.Instance.SetMaterial(_item.itemName, _item.itemValue + extraItemCount );
                if (m_Inven)
                {
                    m_Inven.updateItemList();
                }
            }
            else if (_itemType == ItemType.UFPS_Health)
            {
                // Uses the first attribute as the fill amount, and relies on GameItem having set
                // m_Hp.
                m_Hp.SetFillAmout(_item.itemAttributes[0].attributeValue);
            }
            else if (_itemType == ItemType.UFPS_Ammo)
            {
                WeaponMgr.Instance.AddBullet(_item);
            }
            else if (_itemType == ItemType.UFPS_Money)
            {
                int goldBonus = 0;
                if (PlayerStats.Instance.GetSkillActive("AddMoney1")) {
                    int addRate = SkillData.GetSkill2("AddMoney");
                    // The skill rate is a percent of the item value, with the fraction dropped:
                    // rate 15 on value 10 gives 1.5, truncated to 1, so SetMoney(11).
                    goldBonus = (int)(addRate * _item.itemValue * 0.01f);
                }
                GameUI.Instance.SetMoney(_item.itemValue + goldBonus);
                if (m_Inven)
                {
                    m_Inven.updateItemList();
                }
            }
        }
    }

    /// <summary>
    /// 아이템 등급 별
    /// </summary>
    public void ItemAmountForGrade()
    {
        m_ItemAmountForChest = RandomItemValue();

        while (m_CreatingItemsForChest < m_ItemAmountForChest)
        {
            // Indices run 1 to Count - 2, so the first and last entries are never picked.
            int randomIndex = UnityEngine.Random.Range(1, m_ItemList.itemList.Count - 1);
            int randomRate = UnityEngine.Random.Range(1, 1000);

            //  등급이 희귀 할 수록 희귀 아이템이 많이 나옴.
            Item _item = m_ItemList.itemList[randomIndex];
            // Example: rarity 10 at Legend (4) gives 18, accepted 18 times in 999 picks. Only ammo
            // and fence entries are accepted.
            int rateByGrade = _item.rarity + (m_ItemGrade * 2);
            
            if (_item.itemType == ItemType.UFPS_Ammo || _item.itemType == ItemType.UFPS_Fence_Material)
            {
                if (randomRate <= rateByGrade)
                {
                    m_ListItemChest.Add(m_ItemList.itemList[randomIndex].getCopy());
                    ++m_CreatingItemsForChest;
                }
            }
        }
        
        for (int i = 0; i < m_ListItemChest.Count; ++i)
        {
            Item _item = m_ItemList.getItemByID( m_ListItemChest[i].itemID );

            ItemType _itemType = _item.itemType;

            //도구
            if (_itemType == ItemType.UFPS_Fence_Material)
            {
                GameUI.Instance.SetMaterial( _item.itemName, _item.itemValue );
                if (m_Inven)
                {
                    m_Inven.updateItemList();
                }
            }

            //무기
            else if (_itemType == ItemType.UFPS_Weapon)
            {
            }

            //탄약
            else if (_itemType == ItemType.UFPS_Ammo)
            {
                WeaponMgr.Instance.AddBullet(_item);
            }
        }
    }
    //아이템 나올 개수
	public int RandomItemValue()
    {
        int rate = 0;
        int result = 0;

        //2020-07-04 drop 가능한 아이템 개수 조정(최대치 밸런싱 테스트)
        int ItemValueByGrade = 0;

        if ( m_ItemGrade == (int)DropItem.ItemGrade.E_Normal ) //일반
        {
            ItemValueByGrade = 100;
        }
        else if ( m_ItemGrade == (int)DropItem.ItemGrade.E_Rare)  //희귀
        {
            ItemValueByGrade = 30;
        }
        else if ( m_ItemGrade == (int)DropItem.ItemGrade.E_Hero)  //영웅
        {
            ItemValueByGrade = 15;
        }
        else if (m_ItemGrade == (int)DropItem.ItemGrade.E_Legend) //전설
        {
            ItemValueByGrade = 3;
        }
        // Integer range excludes its upper bound: Normal rolls 1-99, Rare 1-29, Hero 1-14, Legend
        // 1-2. Rolls up to 5 give 5 items, 6-10 give 4, 11-20 give 3, 21-40 give 2 and the rest
        // give 1. Legend always yields 5. Hero yields 5, 4 or 3. For Normal, a roll of 37 gives 2.
        rate = UnityEngine.Random.Range(1, ItemValueByGrade);

        if (rate <= 5 )
        {
            result = 5;
        }
        else if(rate <= 10)
        {
            result = 4;
        }
        else if(rate <= 20)
        {
            result = 3;
        }
        else if(rate <= 40)
        {
            result = 2;
        }
        else
        {
            result = 1;
        }

        return result;
    }

    //도구 개수 산출
	private int RandomMaterial(Item item)
    {
        int result = 0;

		// Other item types yield a count of 0.
		if(item.itemType == ItemType.UFPS_Fence_Material)
		{
			result = RandomItemValue();
		}
        return result;
    }
}
