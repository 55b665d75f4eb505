/*
 * Gives one shared entry point for weapon actions. Each call on the player re-roots onto the
 * current player's Weapon component and passes the call on. It then copies the gun, knife and
 * consumable state back, so callers can read it here. Turret and ammo calls use the Weapon from
 * the last re-root. The parameterless AddBullet and AddKnife load the drop-item database and apply
 * the ammo entries whose first attribute is 30 or 3.
 */
using UnityEngine;
public class WeaponMgr : MonoBehaviour {

    public enum BulletType { E_Gun = 0, E_Rifle, E_Grenade }
    private ControllerManager m_CtrlMgr;

    private static WeaponMgr m_Instance = null;
    public static WeaponMgr Instance
    {
        get
        {
            // Lazy singleton: it uses an existing WeaponMgr in the scene or creates one, whose
            // Awake runs right away and needs an object tagged TAG_CTRLMGR.
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(WeaponMgr)) as WeaponMgr;
            }

            if (m_Instance == null)
            {
                GameObject go = new GameObject("WeaponMgr");
                m_Instance = go.AddComponent(typeof(WeaponMgr)) as WeaponMgr;
            }

            return m_Instance;
        }
    }
    void OnApplicationQuit()
    {
        // Drops the cached reference when the application quits.
        m_Instance = null;
    }

    public Gun m_CurGun { get; set; } 
    public bool m_IsKnife { get; set; }
    public bool m_IsTurret { get; set; }
    public ConsumeItem m_ConsumeItem { get; set; }

    public Transform m_WeaponRoot { get; set; }
    public Weapon m_Weapon { get; set; }

    
    void Awake()
    {        
        m_CtrlMgr = GameObject.FindGameObjectWithTag("TAG_CTRLMGR").GetComponent<ControllerManager>();
    }
       

    public void SetRoot(Transform tr)
    {
        // GetComponentInChildren also checks the given transform itself. The Weapon's own
        // transform becomes the weapon root, so weapon IDs index that object's children.
        m_Weapon     = tr.GetComponentInChildren<Weapon>();
        Transform pt = m_Weapon.transform;
        m_Weapon.m_WeaponRoot = pt;
        m_WeaponRoot = pt;
    }

    public void AddBullet()
    {
        ItemDataBaseList itemList = (ItemDataBaseList)Resources.Load("DropItem_Bullet");
        // Index 0 is skipped. Every ammo entry whose first attribute is 30 is applied, so several
        // matches add ammo several times.
        for (int i = 1; i < itemList.itemList.Count; ++i)
        {
            Item item = itemList.itemList[i];
            if (item.itemType == ItemType.UFPS_Ammo && item.itemAttributes[0].attributeValue == 30)
            {
                AddBullet(item);
            }
        }
    }

    /// <summary>
    /// Does not re-root or copy m_IsKnife, so an earlier SetRoot must have set m_Weapon.
    /// </summary>
    public void PreWeapon()
    {
        m_Weapon.PreWeapon();        
        m_CurGun = m_Weapon.m_CurGun;
        m_ConsumeItem = m_Weapon.m_ConsumeItem;
    }

    public Gun SetWeapon(Item item)
    {       
        // With no current player nothing is set up, and null is returned.
        if (m_CtrlMgr.m_CurPlayer)
        {
            SetRoot(m_CtrlMgr.m_CurPlayer.transform);           
            return m_Weapon.SetWeapon(item);
        }

        return null;
    }

    public void EquipWeapon(Item equipItem, ConsumeItem consume) 
    {
        if (m_CtrlMgr.m_CurPlayer)
        {
            SetRoot(m_CtrlMgr.m_CurPlayer.transform);
            m_Weapon.EquipWeapon(equipItem, consume);
            m_ConsumeItem = m_Weapon.m_ConsumeItem;
            m_CurGun      = m_Weapon.m_CurGun;
            m_IsKnife     = m_Weapon.m_IsKnife;
        }
    }

    public void EquipKnife(Item equipItem, ConsumeItem consume)
    {
        if (m_CtrlMgr.m_CurPlayer)
        {
            SetRoot(m_CtrlMgr.m_CurPlayer.transform);
            m_Weapon.EquipKnife(equipItem, consume);
            m_ConsumeItem = m_Weapon.m_ConsumeItem;
            m_CurGun      = m_Weapon.m_CurGun;
            m_IsKnife     = m_Weapon.m_IsKnife; 
        }
    }

    public Gun SetTurret(Item item, int turretID)
    {
        // Uses the Weapon from the last SetRoot, with no player check.
        return m_Weapon.SetTurret(item, turretID);
    }

    public void EquipTurret(Item equipItem, int turretID)
    {
        // Turrets can be equipped only once the Turret1 skill is active.
        bool active = PlayerStats.Instance.GetSkillActive("Turret1");
        if (active == false)
            return;

        m_Weapon.EquipTurret(equipItem, turretID);
        m_IsTurret = m_Weapon.m_IsTurret;
    }

    public void AddBullet(Item item)
    {       
        m_Weapon.AddBullet(item);        
    }

    public void AddKnife()
    {
        ItemDataBaseList itemList = (ItemDataBaseList)Resources.Load("DropItem_Bullet");
        for (int i = 1; i < itemList.itemList.Count; ++i)
        {
            Item item = itemList.itemList[i];
            // Knife refills use the ammo entry whose first attribute is 3, again skipping index 0.
            if (item.itemType == ItemType.UFPS_Ammo && item.itemAttributes[0].attributeValue == 3)
            {
                m_Weapon.AddKnife(item);
            }
        }
    }
    
}
