/*
 * Handles pickup of a dropped item. When a player, hidden zombie or person touches it, it plays a
 * sound, prepares the weapon manager and starts the pickup animation. It then applies the item's
 * effects through RandomItem and shows what was obtained on a small canvas. Until the object is
 * removed two seconds later, the canvas keeps turning toward the main camera.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class GameItem : MonoBehaviour
{
    //팝업창
    private Item m_Item;
	private Transform m_Top;

	//탑 팝업창 활성화/비활성화.
	private bool isTopOpen = false;
    
	private Transform m_ImgRoot;

	private Transform m_Canvas;


    WaitForSeconds coroutingWait = new WaitForSeconds(GameDefine.UPDATE_TIME);

	private RandomItem m_RandomItem;
	private Animator m_Ani;

    private void Awake()
    {
        m_RandomItem = GetComponent<RandomItem>();
		m_Ani = transform.FindChild("ItemBox").GetComponent<Animator>();
		m_ImgRoot = transform.FindChild("Canvas/Panel");
        m_Canvas = transform.FindChild("Canvas");
        StartCoroutine( "UpdateCoroutine" );
    }

    /////////////////////////////////////////////////////
    //
    /// <summary>
    /// 최종 리팩토링
    /// </summary>
    private IEnumerator UpdateCoroutine()
    {
        while (true)
        {
            // The single cached WaitForSeconds is reused on every pass; facing only starts once a
            // pickup has set isTopOpen.
            yield return coroutingWait;
            if (isTopOpen)
            {
                m_Canvas.LookAt(Camera.main.transform);
            }
        }
    }

    private void ItemUI()
    {
        //들어간 아이템 정보 인벤에 표시.
        for (int i = 0; i < m_RandomItem.m_ItemAmountForChest; i++)
        {
            // The count can exceed the list, so extra indices are skipped. m_ImgRoot needs a slot
            // child for each index shown, up to five.
            if (i >= m_RandomItem.m_ListItemChest.Count)
            {
                continue;
            }

			Item curItem = m_RandomItem.m_ListItemChest[i];
            Transform slot = m_ImgRoot.GetChild(i);

            slot.GetComponent<Image>().sprite = curItem.itemIcon;
            slot.GetChild(0).GetComponent<Text>().text = curItem.itemName;
            slot.gameObject.SetActive(true);
        }
    }
    
    private void OnTriggerEnter(Collider coll)
    {
        Collider collider = coll.GetComponent<Collider>();
        // Taken once: in the two seconds before it goes, another touch gives nothing again.
        if (isTopOpen) return;
		if (collider.CompareTag("TAG_PLAYER") || collider.CompareTag("TAG_HIDEZOMBIE") || collider.CompareTag("TAG_PEOPLE"))
        {

            //2020-07-05 아이템 선택시 사운드 처리
            if (m_RandomItem.m_ItemType == ItemType.UFPS_Money)
                SoundMgr.Instance.GetCoin();
            else
                SoundMgr.Instance.GetItem();

                //npc의 경우에만 적용
            Transform hpPanel = collider.transform.FindChild("HPBarPos/Canvas/Objecct_Hp_Panel");
            // Only touchers with this HP panel get m_Hp set, and RandomItem uses it to apply
            // health items.
            if (hpPanel)
            {
                m_RandomItem.m_Hp = hpPanel.GetComponent<EnmeyHpBar>();
            }

            WeaponMgr weaponMgr = WeaponMgr.Instance;
            weaponMgr.SetRoot(coll.transform);

            weaponMgr.PreWeapon();

            GetComponent<Animator>().enabled = true; //un off로 했을 경우 애니메이션이 표시 안됨.
            
            m_Ani.SetBool("IsPickup", true);

            //아이템 효과 처리 (돈, 총알, 성냥, 회복등)
            m_RandomItem.ItemAmountForType();

            // Must follow ItemAmountForType, which fills the list and count this reads.
            ItemUI();

            isTopOpen = true;

            Transform parent = this.transform.parent;
            // Only an EnemyDropItem holder is removed with the item. A spawn slot stays, and it
            // becomes free for respawn once the item is gone.
            if( parent.name.Equals("DropItem"))
            {
                Destroy(parent.gameObject, 2f);
            }
            Destroy(gameObject, 2f);
        }

    }
}
