/*
 * Sets up a character's weapons, which are children of m_WeaponRoot indexed by item.weaponID.
 * SetWeapon fills a Gun's stats from an item's attributes plus skill bonuses. The Equip methods
 * switch which child is active and remember it in m_PreWeapon. Turrets are found by name and set
 * up by SetTurret. AddBullet and AddKnife walk the inventory slots and refill each matching weapon
 * by setting it up again and adding ammo. m_WeaponRoot must be set before any of these run.
 */
using UnityEngine;
public class Weapon : MonoBehaviour {   
    /// <summary>
    /// The child shown by the last EquipWeapon or EquipKnife; it is hidden when another is
    /// equipped.
    /// </summary>
    public Transform m_PreWeapon  = null;
    /// <summary>
    /// Found by tag in Awake; AddBullet and AddKnife read its slots.
    /// </summary>
    protected Inventory m_Inven = null;

    public Transform m_WeaponRoot { get; set; }
    public Gun m_CurGun { get; set; }
    public bool m_IsKnife { get; set; }
    public bool m_IsTurret { get; set; }
    public ConsumeItem m_ConsumeItem { get; set; }    

    void Awake()
    {
        GameObject go = GameObject.FindGameObjectWithTag("MainInventory");
        if (go) m_Inven = go.GetComponent<Inventory>();
    }

    public Gun SetWeapon(Item item)
    {             
        if (m_WeaponRoot)
        {
            // item.weaponID must be a valid child index of m_WeaponRoot, since GetChild throws
            // outside that range.
            if (m_WeaponRoot.GetChild(item.weaponID) == null)
                return null;
        }       

        Transform weapon = m_WeaponRoot.GetChild(item.weaponID);
        Gun gun = weapon.GetComponent<Gun>();
        if (gun == null) 
            return null;

        // Awake has not run on a child that was never active, so Init runs here to find its
        // Missile.
        if (gun.m_Missile == null) gun.Init();
        // Type 1 marks hand weapons and type 2 turrets; the value reaches OnDamage as the fourth
        // parameter.
        if (gun.m_Missile) gun.m_Missile.m_MissileType = 1;
        
        // Attributes apply in list order, and names not matched below are ignored.
        for (int i = 0; i < item.itemAttributes.Count; ++i)
        {
            ItemAttribute attr = item.itemAttributes[i];
            if (attr.attributeName.Equals("Bullet_Speed"))
            {               
                float speed = attr.attributeValue;
                             
                // The value is read as hundredths of a second between shots: 50 gives 0.5 s in
                // Gun.Fire, so larger values fire more slowly.
                gun.m_BulletSpeed = speed * 0.01;                
            }

            else if (attr.attributeName.Equals("Range"))
            {
                float range = 0;
                // Example: attribute 200 with an AttackRange1 bonus of 30 and Star2 gives a range
                // of 280, so the gun engages within 28 units.
                if (PlayerStats.Instance.GetSkillActive("AttackRange1"))
                {
                    range = SkillData.GetSkillToFloat("AttackRange");
                }

                if (PlayerStats.Instance.GetSkillActive("Star2"))
                {
                    range += 50;
                }

                gun.m_Missile.m_Range = attr.attributeValue + range;                
            }

            else if (attr.attributeName.Equals("Power"))
            {
                float power = 0;
                // Each bulletType is checked against its own skill, and at most one of these
                // bonuses applies.
                if (PlayerStats.Instance.GetSkillActive("Rifle1") && item.bulletType == 1)
                {
                    power = SkillData.GetSkillToFloat("Rifle");
                }
                else if (PlayerStats.Instance.GetSkillActive("Shotgun1") && item.bulletType == 2)
                {
                    power = SkillData.GetSkillToFloat("Shotgun");
                }
                else if (PlayerStats.Instance.GetSkillActive("Gun2") && item.bulletType == 0)
                {
                    power = SkillData.GetSkillToFloat("Gun");
                }

                if (PlayerStats.Instance.GetSkillActive("Star2"))
                {
                    power += 50;
                }

                gun.m_Missile.m_Power = attr.attributeValue + power;
            }

            else if (attr.attributeName.Equals("MinPower"))
            {
                // MinPower gets only the Rifle1 bonus and not Star2's 50, so Star2 widens the
                // damage spread.
                float power = 0;
                if (PlayerStats.Instance.GetSkillActive("Rifle1") && item.bulletType == 1 )
                {
                    power = SkillData.GetSkillToFloat("Rifle");                       
                }          

                gun.m_Missile.m_MinPower = attr.attributeValue + power;
            }
            else if (attr.attributeName.Equals("BulletMax"))
            {
                int bonus = 0;
                // Knives are left out of both ammo-cap bonuses.
                if (PlayerStats.Instance.GetSkillActive("Bullet1")
                    && item.itemType != ItemType.UFPS_Knife)
                {
                    bonus = SkillData.GetSkill2("Bullet");
                }

                if (PlayerStats.Instance.GetSkillActive("Star2")
                    && item.itemType != ItemType.UFPS_Knife)
                {
                    bonus += 50;
                }

                // Only the cap changes here; current ammo stays as it is until Gun.AddBullet
                // clamps it.
                gun.m_BulletMax  = attr.attributeValue + bonus;
            }

            else if (attr.attributeName.Equals("Stun"))
            {
                gun.m_Missile.m_Stune = attr.attributeValue;
            }

            else if (attr.attributeName.Equals("Critical"))
            {
                gun.m_Missile.m_Critical = attr.attributeValue;
            }
        }

        return gun;
    }

    public void EquipWeapon(Item equipItem, ConsumeItem consume)
    {                        
        if (m_PreWeapon)
            m_PreWeapon.gameObject.SetActive(false);

        // m_CurGun becomes null if the new child has no Gun.
        m_ConsumeItem       = consume;
        Transform newWeapon = m_PreWeapon = m_WeaponRoot.GetChild(equipItem.weaponID);
        newWeapon.gameObject.SetActive(true);
        m_CurGun = newWeapon.GetComponent<Gun>();
        m_IsKnife = false;
    }

    public void PreWeapon()
    {
        if (m_PreWeapon)
        {
            // After EquipKnife this is the knife's child, so m_CurGun takes whatever Gun that
            // object carries; m_IsKnife is left as it was.
            m_CurGun = m_PreWeapon.GetComponent<Gun>();
        }
        else
        {
            m_CurGun = null;
        }
       
    }

    public void EquipKnife(Item equipItem, ConsumeItem consume)
    {        
        if (m_PreWeapon)
            m_PreWeapon.gameObject.SetActive(false);

        m_ConsumeItem       = consume;
        // The knife child stays active and becomes m_PreWeapon, but no Gun is taken from it.
        Transform newWeapon = m_PreWeapon = m_WeaponRoot.GetChild(equipItem.weaponID);
        newWeapon.gameObject.SetActive(true);
        m_CurGun = null;
        m_IsKnife = true;
    }

    //--------------------------------------------------
    public Gun SetTurret(Item item, int turretID)
    {
        // The turret's object name is the item name followed by the turret ID, such as item "T"
        // and ID 2 giving "T2". GameObject.Find returns only active objects.
        string name = item.itemName + turretID.ToString();
        GameObject go = GameObject.Find(name);

        Gun gun = go.GetComponent<Gun>();
        if (gun == null) return null;

        // Turret shots carry missile type 2.
        gun.m_Missile.m_MissileType = 2;

        for (int i = 0; i < item.itemAttributes.Count; ++i)
        {
            ItemAttribute attr = item.itemAttributes[i];

            if (attr.attributeName.Equals("Bullet_Speed"))
            {
                float speed = attr.attributeValue;
                speed += SkillData.TurretUpgrade("Bullet_Speed");
                // The upgrade is added before scaling: 40 plus an upgrade of 10 gives 0.5 s
                // between shots.
                gun.m_BulletSpeed = speed * 0.01;
            }

            else if (attr.attributeName.Equals("Range"))
            {
                float range = attr.attributeValue;
                range += SkillData.TurretUpgrade("Range");
                gun.m_Missile.m_Range = range;
            }

            else if (attr.attributeName.Equals("Power"))
            {
                float power = attr.attributeValue;
                power += SkillData.TurretUpgrade("Power");
                if (PlayerStats.Instance.GetSkillActive("Star2"))
                {
                    // Star2 gives turrets +100 power, compared with +50 for hand weapons.
                    power += 100;
                }

                gun.m_Missile.m_Power = power;
            }
            else if (attr.attributeName.Equals("BulletEffect"))
            {
                // BulletEffect is skipped on purpose for turrets.
                continue;                
            }
            else if(attr.attributeName.Equals("BulletMax"))
            {
                int bulletMax  = attr.attributeValue;
                bulletMax += SkillData.TurretUpgrade("BulletMax");

                gun.m_BulletMax  = bulletMax;
                // Unlike hand weapons, a turret is fully loaded each time it is set up.
                gun.m_CurBulletNum = bulletMax;
            }
            else if (attr.attributeName.Equals("Stun"))
            {
                int stune = attr.attributeValue;
                stune += SkillData.TurretUpgrade("Stun");
                gun.m_Missile.m_Stune  = stune;
            }           
            else if (attr.attributeName.Equals("Critical"))
            {
                gun.m_Missile.m_Critical = attr.attributeValue;
            }
            else if (attr.attributeName.Equals("Hp"))
            {                              
                int hp = attr.attributeValue;
                hp += SkillData.TurretUpgrade("Hp");
                // An Hp attribute requires a Turret_Normal component on the turret object.
                go.GetComponent<Turret_Normal>().SetHp(hp);
            }
        }

        return gun;
    }

    public void EquipTurret(Item equipItem, int turretID)
    {
        string name = equipItem.itemName + turretID.ToString();
        // Throws if no active object has the built name; the Gun found is not stored, and only the
        // turret flag is set.
        Transform newWeapon = GameObject.Find(name).transform;
        Gun gun = newWeapon.GetComponent<Gun>();

        m_IsTurret = true;
    }

    public void AddBullet(Item item)
    {       
        // Each occupied slot holds its item on its first child; turrets and knives are skipped.
        for (int i = 0; i < m_Inven.SlotContainer.transform.childCount; ++i)
        {
            Transform slot = m_Inven.SlotContainer.transform.GetChild(i);
            if (slot.childCount != 0)
            {
                Item equipItem = slot.GetChild(0).GetComponent<ItemOnObject>().item;
                if (equipItem.itemType == ItemType.UFPS_Turret ||
                    equipItem.itemType == ItemType.UFPS_Knife)
                {
                    continue;
                }

                // Only the ammo item's first attribute is read; if it is not BulletNumber, that
                // slot gets nothing.
                ItemAttribute attr = item.itemAttributes[0];
                if (attr.attributeName.Equals("BulletNumber"))
                {
                    int number = attr.attributeValue;

                    if (equipItem.itemType == ItemType.UFPS_SubGun)
                    {
                        // Sub guns get double: 30 rounds become 60.
                        number *= 2;
                    }

                    // Sets the weapon's stats up again first, so the new cap applies, then adds
                    // ammo to every gun in the inventory, not only the equipped one.
                    Gun gun = SetWeapon(equipItem);
                    if (gun)
                    {
                        gun.AddBullet(number);                        
                    }
                }

            } // if (slot.childCount != 0)
        }

        // The inventory display is refreshed once, after all slots are updated.
        m_Inven.updateItemList();
    }

    public void AddKnife(Item item)
    {
        for (int i = 0; i < m_Inven.SlotContainer.transform.childCount; ++i)
        {
            Transform slot = m_Inven.SlotContainer.transform.GetChild(i);
            if (slot.childCount != 0)
            {
                Item equipItem = slot.GetChild(0).GetComponent<ItemOnObject>().item;
                // Only knife slots receive this refill, using the same first-attribute rule as
                // AddBullet.
                if (equipItem.itemType == ItemType.UFPS_Knife)
                {
                    ItemAttribute attr = item.itemAttributes[0];
                    if (attr.attributeName.Equals("BulletNumber"))
                    {
                        int number = attr.attributeValue;                       

                        Gun gun = SetWeapon(equipItem);
                        if (gun)
                        {
                            gun.AddBullet(number);
                        }
                    }
                }                
            } // if (slot.childCount != 0)
        }

        m_Inven.updateItemList();
    }
}
