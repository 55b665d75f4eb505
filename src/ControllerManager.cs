/*
 * Turns a screen tap into either a character selection or an order for the selected character.
 * OnClickDown raycasts from the first touch and checks the hit's tag. A player or person is
 * selected directly, and a knife selects the controller above it. Any other tap moves the current
 * player to the target point and attacks when that point is on an enemy. ChangePlayer swaps the
 * selection, points WeaponMgr at the new character and reopens the inventory UI with its
 * consumable item. Start finds the target point and inventory in the scene.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ControllerManager : MonoBehaviour 
{
    TargetPoint m_TargetPoint;
    Inventory m_Inven;
    Inven_UI m_InveUI;
    

    /// <summary>
    /// Each RayCast call overwrites this shared hit, so callers read it right after a successful
    /// cast.
    /// </summary>
    RaycastHit m_HitInfo = new RaycastHit();

    public PlayerController m_CurPlayer { get; set; }

    void Start()
    {
        if (m_TargetPoint == null)
        {
            Transform ui = GameObject.Find("UI").transform;
            m_TargetPoint = ui.FindChild("TargetPoint").GetComponent<TargetPoint>();
        }

        if (m_Inven == null)
        {
            GameObject obj = GameObject.FindGameObjectWithTag("MainInventory");
            m_Inven = obj.GetComponent<Inventory>();
            m_InveUI = obj.GetComponent<Inven_UI>();
        }
    }

    public void OnClickDown(BaseEventData data) //지정
    {
        // A player tap is checked before a knife tap. The knife's owner is the controller above
        // it, since the knife object hangs under its owner.
        if (RayCast("TAG_PLAYER") || RayCast("TAG_PEOPLE"))
        {
            ChangePlayer(m_HitInfo.transform);
        }
        else if (RayCast("TAG_KNIFE"))
        {
            ChangePlayer(m_HitInfo.transform.GetComponentInParent<PlayerController>().transform);
        }
        else if (m_CurPlayer)
        {
            // This runs only when a player is already selected; otherwise the tap does nothing,
            // not even the sound.
            m_CurPlayer.TargetToMove();

            // This is read after TargetToMove, so the attack follows the move order.
            if (m_TargetPoint.m_IsEnemey)
            {
                m_CurPlayer.Attack();
            }
         
            SoundMgr.Instance.LandClick();
        }
    }
        
    public void ChangePlayer(Transform newPlayer)
    {
        if (m_CurPlayer)
        {
            m_CurPlayer.SelectCharacter(false);
        }

        // The lookup falls back to children, so the tapped object or one below it must carry a
        // PlayerController.
        m_CurPlayer = newPlayer.GetComponent<PlayerController>();
        if (m_CurPlayer == null)
            m_CurPlayer = newPlayer.GetComponentInChildren<PlayerController>();
        m_CurPlayer.SelectCharacter(true);


        // The weapon root is set and PreWeapon runs before the inventory is refreshed and
        // m_ConsumeItem is read.
        WeaponMgr ins = WeaponMgr.Instance;
        ins.SetRoot(newPlayer);
        ins.PreWeapon();
        m_Inven.updateItemList();

        if (ins.m_ConsumeItem)
        {
            Item item = ins.m_ConsumeItem.item;
            m_InveUI.ActiveInven(m_Inven, item);
        }
        else
        {
            // With no consumable item, the inventory UI still opens, with a null selected item.
            m_InveUI.ActiveInven(m_Inven, null);
        }
    }
    
    bool RayCast(string tag)
    {
        bool res = false;
        int layerMask = (1 << LayerMask.NameToLayer("Player")) | (1 << LayerMask.NameToLayer("Land")) | (1 << LayerMask.NameToLayer("UI"));
        // The ray comes from touch index 0, so an active touch is required.
        bool rayhit = Physics.Raycast(Camera.main.ScreenPointToRay(Input.GetTouch(0).position), out m_HitInfo);

        // Only the first collider hit decides; its tag must equal the argument exactly.
        if (rayhit && m_HitInfo.transform.gameObject.tag == tag)
            res = true;

        return res;
    }

    bool CheckSelectedObj(BaseEventData data)
    {
        GameObject obj = data.selectedObject;

        if (obj)
        {
            if (obj.CompareTag("TAG_PLAYER") || obj.CompareTag("TAG_PEOPLE"))
            {
                if (m_CurPlayer)
                {
                    m_CurPlayer.SelectCharacter(false);
                }
                m_CurPlayer = obj.GetComponent<PlayerController>();
                m_CurPlayer.SelectCharacter(true);
                return true;
            }
        }

        return false;
    }
}
