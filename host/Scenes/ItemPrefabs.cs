// The stages' item assets: the item lists (ItemDatabase, DropItem_*), the pickups that DropItem
// makes, the blood effects of the object pool, and the inventory's item. Art is blank.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class ItemPrefabs
    {
        /// <summary>
        /// Each resource gets a factory, so every load builds a fresh list or object.
        /// </summary>
        public static void Register()
        {
            // The equippable items; weaponID is the child index under a survivor's Weapon.
            Engine.RegisterResource("ItemDatabase", () => List(
                Weapon(13, "M4", ItemType.UFPS_Weapon, 0, 1, speed: 15, range: 200, power: 40, minPower: 25, max: 90, stun: 2, critical: 10),
                Weapon(11, "Mp5", ItemType.UFPS_SubGun, 1, 0, speed: 10, range: 150, power: 25, minPower: 15, max: 120, stun: 1, critical: 5),
                Weapon(21, "Knife", ItemType.UFPS_Knife, 2, 0, speed: 100, range: 30, power: 1000, minPower: 1000, max: 3, stun: 0, critical: 0)));
            // Entry 0 of a drop list is never picked.
            Engine.RegisterResource("DropItem_Bullet", () => List(
                Drop(31, "Bullet", ItemType.UFPS_Ammo, 30, 600, "BulletNumber"), Drop(32, "Knife", ItemType.UFPS_Ammo, 3, 300, "BulletNumber")));
            // The Medkit's value 200 is also its "Hp" attribute.
            Engine.RegisterResource("DropItem_Life", () => List(Drop(41, "Medkit", ItemType.UFPS_Health, 200, 500, "Hp")));
            // The two gold entries carry 50 and 100 with rarities 600 and 200. They have no
            // attribute, so their attribute lists are empty.
            Engine.RegisterResource("DropItem_Money", () => List(Drop(51, "Gold", ItemType.UFPS_Money, 50, 600), Drop(52, "Gold", ItemType.UFPS_Money, 100, 200)));
            Engine.RegisterResource("DropItem_Material", () => List(Drop(61, "Craft", ItemType.UFPS_Fence_Material, 2, 600), Drop(62, "Electronics", ItemType.UFPS_Fence_Material, 1, 300)));

            // Each iteration's name is its own variable in C#, so each lambda builds the pickup of
            // its own name.
            foreach (var name in new[] { "Item_Health", "Item_Ammo", "Item_Tool", "Item_Gold" })
                Engine.RegisterResource(name, () => Pickup(name));
            // The blood effects are bare ParticleSystems with no other component.
            Engine.RegisterResource("Blood1", () => Effect("Blood1"));
            Engine.RegisterResource("Blood7_4", () => Effect("Blood7_4"));
        }

        /// <summary>
        /// The "None" entry goes in first, so the given items start at index 1. In DropItem_Money,
        /// for example, gold 50 is entry 1 and gold 100 is entry 2.
        /// </summary>
        static ItemDataBaseList List(params Item[] items)
        {
            var list = ScriptableObject.CreateInstance<ItemDataBaseList>();
            list.itemList.Add(new Item { itemName = "None", itemType = ItemType.None });
            list.itemList.AddRange(items);
            return list;
        }
        /// <summary>
        /// The seven attributes keep this order. Weapons carry no itemValue or rarity.
        /// </summary>
        static Item Weapon(int id, string name, ItemType type, int weaponID, int bulletType, int speed, int range, int power, int minPower, int max, int stun, int critical) => new Item
        {
            itemID = id, itemName = name, itemType = type, weaponID = weaponID, bulletType = bulletType, itemValue = 0, rarity = 0,
            itemAttributes = new List<ItemAttribute> { new ItemAttribute("Bullet_Speed", speed), new ItemAttribute("Range", range), new ItemAttribute("Power", power),
                new ItemAttribute("MinPower", minPower), new ItemAttribute("BulletMax", max), new ItemAttribute("Stun", stun), new ItemAttribute("Critical", critical) },
        };
        /// <summary>
        /// A named attribute repeats the value: Drop(41, "Medkit", …, 200, 500, "Hp") gives
        /// itemValue 200 and Hp = 200.
        /// </summary>
        static Item Drop(int id, string name, ItemType type, int value, int rarity, string attribute = null) => new Item
        {
            itemID = id, itemName = name, itemType = type, itemValue = value, rarity = rarity,
            itemAttributes = attribute == null ? new List<ItemAttribute>() : new List<ItemAttribute> { new ItemAttribute(attribute, value) },
        };

        // A pickup: its trigger, the box's animator and the canvas that lists what was found.
        static GameObject Pickup(string name)
        {
            var go = Kit.Obj(name).Layer("Ignore Raycast");
            // The pickup is a trigger sphere of radius 1, centred one unit up.
            go.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 1; c.center = new Vector3(0, 1, 0); });
            // The pickup's own Animator starts disabled; the ItemBox child has its own.
            go.Add<Animator>(a => a.enabled = false);
            go.Add<RandomItem>();
            Kit.Obj("ItemBox", go).Add<Animator>();
            // The canvas lists what was found in five hidden slots, Canvas/Panel/0 to 4, each with
            // an Image and a "Text" child.
            for (int i = 0; i < 5; i++)
            {
                var slot = Kit.Obj("Canvas/Panel/" + i, go).Off();
                slot.Add<Image>();
                Kit.Text(slot, "Text");
            }
            go.Add<GameItem>();
            return go;
        }

        static GameObject Effect(string name)
        {
            var go = Kit.Obj(name);
            go.Add<ParticleSystem>();
            return go;
        }

        /// <summary>The inventory's item: child 0 its icon, child 1 its number, child 4 the selection mark;
        /// a press on it uses the item.</summary>
        public static GameObject InventoryItem() => Engine.BuildAsset(() =>
        {
            // The children are made in this order, which sets their sibling indices: Icon 0,
            // Number 1, Frame 2, SlotCover 3, Select 4. Reordering these calls moves the icon,
            // number and selection mark.
            var go = Kit.Obj("Item").Layer("InvenUI");
            Kit.Image(go, "Icon");
            Kit.Text(go, "Number");
            Kit.Image(go, "Frame");
            Kit.Image(go, "SlotCover").gameObject.Off();
            Kit.Image(go, "Select").gameObject.Off();
            // The press calls runItem on this object's ConsumeItem, which is added here before the
            // listener is wired to it.
            go.Add<Button>().onClick.AddPersistentListener(go.Add<ConsumeItem>(), "runItem");
            go.Add<ItemOnObject>();
            return go;
        });
    }
}
