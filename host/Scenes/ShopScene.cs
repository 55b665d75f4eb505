// Scene 3, the shop: under ScrollContent the weapon tab (grade groups of item entries), the
// inventory tab (ShopInven) and the gold tab (Purchaser's products); the money text, the tab and
// grade buttons, the buy window and the message window; and the inventory slot prefab "Item" that
// Shop instantiates.
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class ShopScene
    {
        // The weapon tab's entries by grade, in slot order: name (its save key), item id, price in
        // gold, and the Power, Range, Speed and Cri bars in percent. Grade 0's slots 0, 3 and 5 are
        // the starter items that DataManager saves.
        static readonly (string name, int id, int price, int power, int range, int speed, int cri)[][] s_Items =
        {
            new[] { ("M4", 13, 500, 40, 60, 60, 10), ("Pistol", 10, 300, 25, 40, 50, 10), ("Shotgun", 14, 800, 70, 20, 30, 15),
                    ("Mp5", 11, 600, 30, 50, 80, 10), ("Uzi", 12, 700, 30, 35, 90, 10), ("Knife", 21, 200, 30, 5, 70, 30) },
            new[] { ("Ak47", 15, 3000, 55, 65, 60, 15), ("Sniper", 16, 4000, 90, 100, 10, 40), ("Axe", 22, 2500, 60, 10, 40, 35) },
            new[] { ("Minigun", 17, 10000, 60, 60, 100, 20), ("Rpg", 18, 15000, 100, 80, 5, 10), ("Chainsaw", 23, 9000, 80, 10, 80, 40) },
        };
        static readonly string[] s_Gold = { "1000", "4000", "8000", "20000", "100000", "400000" };
        static readonly string[] s_Stats = { "Power", "Range", "Speed", "Cri" };

        public static void Build()
        {
            var root = Kit.Obj("Shop");
            var shop = root.Add<Shop>(s => s.m_Item = Engine.BuildAsset(SlotPrefab));
            var purchaser = root.Add<Purchaser>();

            var content = Kit.Obj("Panel/Panel_Item/ScrollView/ScrollContent", root);
            var weapons = Kit.Obj("Tab_Weapon", content);
            Kit.Obj("Inven", content).Off().Add<ShopInven>();
            var gold = Kit.Obj("Tab_Gold", content).Off();
            for (int g = 0; g < s_Items.Length; g++)
            {
                var group = Kit.Obj("Grade_" + g, weapons);
                if (g > 0) group.Off();
                for (int slot = 0; slot < s_Items[g].Length; slot++)
                {
                    var item = s_Items[g][slot];
                    var entry = Kit.Obj(item.name, group);
                    entry.Add<ItemID>(i => i.m_ItemID = item.id);
                    Kit.Image(entry, "Image_Item");
                    Kit.Text(entry, "Text_Head", item.name);
                    int[] bars = { item.power, item.range, item.speed, item.cri };
                    for (int b = 0; b < bars.Length; b++)
                    {
                        Kit.Text(entry, "State/" + s_Stats[b] + "/Text", bars[b].ToString());
                        Kit.Image(entry, "State/" + s_Stats[b] + "/Image").fillAmount = bars[b] / 100f;
                    }
                    var buy = Kit.Button(entry, "Button_Buy");
                    Kit.Text(buy.gameObject, "Text", item.price + " Gold");
                    buy.onClick.AddPersistentListener(shop, "OnClickPriceButton", slot);
                    buy.onClick.AddPersistentListener(shop, "OnBuyWindow", item.price);
                }
                var grade = Kit.Button(root, "Panel/Panel_Level/Button_Grade" + g);
                Kit.Text(grade.gameObject, "Text", "Grade " + (g + 1));
                grade.onClick.AddPersistentListener(shop, "OnClickGrade", g);
            }
            foreach (var amount in s_Gold)
            {
                var product = Kit.Button(gold, amount + "gold_consumable");
                Kit.Text(product.gameObject, "Text", amount + " Gold");
                product.onClick.AddPersistentListener(purchaser, "BuyConsumable", amount + "gold_consumable");
            }
            string[] tabs = { "Weapon", "Inven", "Gold" };
            for (int t = 0; t < tabs.Length; t++)
            {
                var tab = Kit.Button(root, "Panel/Panel_Tab/Button_" + tabs[t]);
                Kit.Text(tab.gameObject, "Text", tabs[t]);
                tab.onClick.AddPersistentListener(shop, "OnTabButton", t);
            }
            Kit.Text(root, "Panel/Panel_Info/Text", "0");
            Kit.Button(root, "Button_Exit").onClick.AddPersistentListener(shop, "Exit");

            var buyWindow = Kit.Obj("Panel_Message2/Image_Window", root);
            Kit.Text(buyWindow, "Text_Head");
            Kit.Text(buyWindow, "Text_Price");
            Kit.Button(buyWindow, "Button_Yes");
            Kit.Image(buyWindow, "Button_Yes");
            Kit.Text(buyWindow, "Button_Yes/Text", "Yes");
            Kit.Text(buyWindow, "Button_No/Text", "No");
            Kit.Button(buyWindow, "Button_No").onClick.AddPersistentListener(shop, "OnBuyNo");
            Kit.Obj("Panel_Message2", root).Off();

            var message = Kit.Obj("Panel_Message/Image_Window", root);
            Kit.Text(message, "Text_Head");
            Kit.Text(message, "Button_OK/Text", "OK");
            Kit.Button(message, "Button_OK").onClick.AddPersistentListener(shop, "OnMsgOK");
            Kit.Obj("Panel_Message", root).Off();

            Kit.EventSystem();
            Kit.SoundMgr();
            Kit.MainCamera();
        }

        // The inventory slot: the entry's picture, name and bars, Equip (its text says the state)
        // and Throw with their EventTriggers, the equipped Cover, and the Buy button that AddInven hides.
        static GameObject SlotPrefab()
        {
            var slot = Kit.Obj("Item");
            slot.Add<SlotInven>();
            Kit.Image(slot, "Image_Item");
            Kit.Text(slot, "Text_Head");
            foreach (var stat in s_Stats)
            {
                Kit.Text(slot, "State/" + stat + "/Text");
                Kit.Image(slot, "State/" + stat + "/Image");
            }
            var equip = Kit.Button(slot, "Button_Equip").gameObject;
            equip.Add<EventTrigger>();
            Kit.Text(equip, "Text", "Use");
            equip.Off();
            var toss = Kit.Button(slot, "Button_Throw").gameObject;
            toss.Add<Image>();
            toss.Add<EventTrigger>();
            Kit.Text(toss, "Text", "Throw");
            Kit.Obj("Cover", slot).Off();
            Kit.Button(slot, "Button_Buy");
            return slot;
        }
    }
}
