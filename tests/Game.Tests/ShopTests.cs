// The shop (scene 3): opening, tabs and grades, buying items for gold, equipping, discarding, buying
// gold with money, and the way out.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Content is the scroll area holding the weapon tabs, the gold tab and the inventory;
        /// Inven prefixes one child per held item, named after the item.
        /// </summary>
        const string Content = "Shop/Panel/Panel_Item/ScrollView/ScrollContent/";
        const string Inven = Content + "Inven/";
        /// <summary>
        /// Buy is the confirm window of Panel_Message2, used for both buying and discarding; Msg is
        /// the heading of the single-button Panel_Message.
        /// </summary>
        const string Buy = "Shop/Panel_Message2/Image_Window/";
        const string Msg = "Shop/Panel_Message/Image_Window/Text_Head";
        /// <summary>
        /// Fields are name, item id, grade, slot and equipped; the three starters are all equipped,
        /// which fills the three equip places the shop allows.
        /// </summary>
        static readonly (string, int, int, int, bool)[] Starters = { ("M4", 13, 0, 0, true), ("Mp5", 11, 0, 3, true), ("Knife", 21, 0, 5, true) };

        // A returning player with that money and these saved items logs in to the lobby, whose Shop
        // button leads to scene 3.
        static void Open(int money, params (string name, int id, int grade, int slot, bool equip)[] items)
        {
            // Each item's key/value pairs go into one dictionary; a later item with the same key
            // overwrites an earlier one.
            var saved = new Dictionary<string, string>();
            foreach (var i in items) foreach (var p in Backend.Item(i.name, i.id, i.grade, i.slot, i.equip)) saved[p.Key] = p.Value;
            Backend.Seed(Backend.UserData(money: money), saved);
            Play.Start(reset: false);
            Play.Wait(1);
            Assert.Equal("Scene_Lobby", Play.Scene);
            // Scene 3 is loaded straight after the lobby check, with a tenth of a second for it to
            // build.
            Play.Run("load 3\nwait 0.1");
        }
        /// <summary>
        /// Extra items come after the three starters.
        /// </summary>
        static (string, int, int, int, bool)[] With(params (string, int, int, int, bool)[] more) => Starters.Concat(more).ToArray();
        /// <summary>
        /// Returns commands without running them: pick the grade on the level panel, then press Buy
        /// on that item inside the grade's group.
        /// </summary>
        static string BuyItem(int grade, string name) => $"click Shop/Panel/Panel_Level/Button_Grade{grade}\nclick {Content}Tab_Weapon/Grade_{grade}/{name}/Button_Buy";
        /// <summary>
        /// Reads a value from the publisher-side save, or null when the key is absent.
        /// </summary>
        static string Publisher(string key) => Backend.Saved(publisher: true).GetValueOrDefault(key);

        [Fact]
        public void OpeningShowsTheMoneyAndRebuildsTheSavedInventory()
        {
            // M4 is saved equipped and Ak47 unequipped at grade 1; the inventory is rebuilt from
            // exactly these two entries.
            Open(1500, ("M4", 13, 0, 0, true), ("Ak47", 15, 1, 0, false));
            Assert.Equal("1500", Play.Text("Shop/Panel/Panel_Info/Text"));
            Assert.Equal(new[] { "Ak47", "M4" }, Play.Find(Content + "Inven").transform.Cast<Transform>().Select(t => t.name).OrderBy(n => n));
            // An equipped item shows "Equipped item" and its cover; an unequipped one shows "Use"
            // and no cover.
            Assert.Equal("Equipped item", Play.Text(Inven + "M4/Button_Equip/Text"));
            Assert.True(Play.Find(Inven + "M4/Cover").activeSelf);
            Assert.Equal("Use", Play.Text(Inven + "Ak47/Button_Equip/Text"));
            Assert.False(Play.Find(Inven + "Ak47/Cover").activeSelf);
            Assert.Equal("55", Play.Text(Inven + "Ak47/State/Power/Text"));
        }

        [Fact]
        public void TabsAndGradesShowOneGroupAtATime()
        {
            Open(0, Starters);
            // Each tab hides the other groups, and the grade panel shows only with the weapon tab.
            Play.Run("click Shop/Panel/Panel_Tab/Button_Inven");
            Assert.True(Play.Shown(Content + "Inven/Knife"));
            Assert.False(Play.Shown(Content + "Tab_Weapon") || Play.Shown("Shop/Panel/Panel_Level"));
            Play.Run("click Shop/Panel/Panel_Tab/Button_Gold");
            Assert.True(Play.Shown(Content + "Tab_Gold/1000gold_consumable"));
            Assert.False(Play.Shown(Content + "Inven") || Play.Shown("Shop/Panel/Panel_Level"));
            // Within the weapon tab a grade button shows that grade's group and hides grade 0.
            Play.Run("click Shop/Panel/Panel_Tab/Button_Weapon\nclick Shop/Panel/Panel_Level/Button_Grade2");
            Assert.True(Play.Shown(Content + "Tab_Weapon/Grade_2/Minigun") && Play.Shown("Shop/Panel/Panel_Level"));
            Assert.False(Play.Shown(Content + "Tab_Weapon/Grade_0") || Play.Shown(Content + "Tab_Gold"));
        }

        [Fact]
        public void BuyingAnItemTakesTheGoldAndSavesTheItem()
        {
            Open(1000, Starters);
            // A grade 0 Pistol costs 300, so 1000 gold becomes 700 after Yes.
            Play.Run(BuyItem(0, "Pistol"));
            Assert.Equal(("Should I buy it?", "300 Gold"), (Play.Text(Buy + "Text_Head"), Play.Text(Buy + "Text_Price")));
            Play.Run($"click {Buy}Button_Yes\nwait 0.1");
            Assert.False(Play.Shown("Shop/Panel_Message2"));
            Assert.Equal("Bought. You can check the inventory.", Play.Text(Msg));
            Assert.Equal("700", Play.Text("Shop/Panel/Panel_Info/Text"));
            Assert.NotNull(Play.Find(Inven + "Pistol"));
            // The new item takes slot 1, unequipped, with id 10; the gold goes to the main save
            // and the item's fields to the publisher save under its name.
            Assert.Contains(PlayerStats.Instance.m_InvenList, i => i.m_ItemID == 10 && i.m_ItemSlot == 1 && !i.m_Equip);
            Assert.Equal("700", Backend.Saved()["GameMoney"]);
            var saved = Backend.Saved(publisher: true);
            Assert.Equal(("10", "0", "1", "False"), (saved["Pistol_ID"], saved["Pistol_Grade"], saved["Pistol_Slot"], saved["Pistol_Equip"]));
            // OK closes the message panel.
            Play.Run("click Shop/Panel_Message/Image_Window/Button_OK");
            Assert.False(Play.Shown("Shop/Panel_Message"));
        }

        [Fact]
        public void BuyingIsRefusedForAHeldItemShortGoldAndAFullInventory()
        {
            // 3000 gold and eight items: the starters plus five unequipped ones.
            Open(3000, With(("Pistol", 10, 0, 1, false), ("Shotgun", 14, 0, 2, false), ("Uzi", 12, 0, 4, false), ("Ak47", 15, 1, 0, false), ("Sniper", 16, 1, 1, false)));
            // A held item is refused only at Yes, with a message and no charge.
            Play.Run(BuyItem(0, "M4") + $"\nclick {Buy}Button_Yes");
            Assert.Equal("The items you already have.", Play.Text(Msg));
            Assert.Equal(3000, PlayerStats.Instance.Money);

            Play.Run("click Shop/Panel_Message/Image_Window/Button_OK\n" + BuyItem(2, "Minigun"));
            // The grade 2 Minigun costs 10000, more than the 3000 held: the window says so, and
            // its Yes is turned off and greyed, so a click leaves the window open until No.
            Assert.Equal(("Gold is low.", "10000 Gold"), (Play.Text(Buy + "Text_Head"), Play.Text(Buy + "Text_Price")));
            var yes = Play.Find(Buy + "Button_Yes");
            Assert.False(yes.GetComponent<Button>().interactable);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), yes.GetComponent<Image>().color);
            Play.Run($"click {Buy}Button_Yes");
            Assert.True(Play.Shown("Shop/Panel_Message2"));
            Play.Run($"click {Buy}Button_No");
            Assert.False(Play.Shown("Shop/Panel_Message2"));
            Assert.Equal(3000, PlayerStats.Instance.Money);

            // The grade 1 Axe costs 2500, leaving 500 and bringing the inventory to nine items.
            Play.Run(BuyItem(1, "Axe") + $"\nclick {Buy}Button_Yes\nclick Shop/Panel_Message/Image_Window/Button_OK\nwait 0.1");
            Assert.Equal(500, PlayerStats.Instance.Money);
            Assert.Equal(9, Play.Find(Content + "Inven").transform.childCount);
            // With nine items the Buy press is refused at once, before any confirm window, and the
            // full message shows even though the Knife is also held.
            Play.Run(BuyItem(0, "Knife"));
            Assert.Equal("Inventory is full. Discard the item, please ensure inventory space", Play.Text(Msg));
            Assert.False(Play.Shown("Shop/Panel_Message2"));
        }

        [Fact]
        public void UnequipAndEquipChangeTheButtonCoverThrowAndSave()
        {
            Open(0, Starters);
            // On the inventory tab, the Equip button of an equipped item takes it off.
            Play.Run($"click Shop/Panel/Panel_Tab/Button_Inven\nclick {Inven}M4/Button_Equip\nwait 0.1");
            var toss = Play.Find(Inven + "M4/Button_Throw");
            Assert.Equal("Use", Play.Text(Inven + "M4/Button_Equip/Text"));
            Assert.False(Play.Shown(Inven + "M4/Cover"));
            // An unequipped item's Throw button is enabled and white; once equipped again it turns
            // off and grey, and each change is saved to the publisher save.
            Assert.True(toss.GetComponent<Button>().interactable);
            Assert.Equal(Color.white, toss.GetComponent<Image>().color);
            Assert.False(PlayerStats.Instance.m_InvenList.Single(i => i.m_ItemID == 13).m_Equip);
            Assert.Equal("False", Publisher("M4_Equip"));

            Play.Run($"click {Inven}M4/Button_Equip\nwait 0.1");
            Assert.Equal("Equipped item", Play.Text(Inven + "M4/Button_Equip/Text"));
            Assert.True(Play.Shown(Inven + "M4/Cover"));
            Assert.False(toss.GetComponent<Button>().interactable);
            Assert.Equal(new Color(0.5f, 0.5f, 0.5f), toss.GetComponent<Image>().color);
            Assert.Equal("True", Publisher("M4_Equip"));
        }

        [Fact]
        public void AFourthItemIsEquippedOnlyAfterOneIsTakenOff()
        {
            // With the three starters equipped, a fourth is refused and stays unequipped.
            Open(0, With(("Pistol", 10, 0, 1, false)));
            Play.Run($"click Shop/Panel/Panel_Tab/Button_Inven\nclick {Inven}Pistol/Button_Equip\nwait 0.1");
            Assert.Equal("Mounting is possible up to three", Play.Text(Msg));
            Assert.Equal("Use", Play.Text(Inven + "Pistol/Button_Equip/Text"));
            Assert.False(PlayerStats.Instance.m_InvenList.Single(i => i.m_ItemID == 10).m_Equip);
            // Taking the Knife off frees a place, so the Pistol then equips and both flags are
            // saved.
            Play.Run($"click Shop/Panel_Message/Image_Window/Button_OK\nclick {Inven}Knife/Button_Equip\nclick {Inven}Pistol/Button_Equip\nwait 0.1");
            Assert.Equal("Equipped item", Play.Text(Inven + "Pistol/Button_Equip/Text"));
            Assert.Equal(("True", "False"), (Publisher("Pistol_Equip"), Publisher("Knife_Equip")));

            // A save with a fourth item equipped: the shop equips three, and the fourth is refused again.
            Open(0, With(("Pistol", 10, 0, 1, true)));
            Play.Run($"click Shop/Panel/Panel_Tab/Button_Inven\nclick {Inven}Pistol/Button_Equip\nwait 0.1");
            Assert.True(Play.Shown("Shop/Panel_Message"));
            Assert.Equal("Mounting is possible up to three", Play.Text(Msg));
            Assert.Equal("Use", Play.Text(Inven + "Pistol/Button_Equip/Text"));
        }

        [Fact]
        public void DiscardingAnUnequippedItemRemovesItsSlotAndItsSaves()
        {
            Open(0, With(("Pistol", 10, 0, 1, false)));
            // An equipped item's Throw does nothing: no confirm window opens.
            Play.Run($"click Shop/Panel/Panel_Tab/Button_Inven\nclick {Inven}M4/Button_Throw");
            Assert.False(Play.Shown("Shop/Panel_Message2"));
            Play.Run($"click {Inven}Pistol/Button_Throw");
            // For a discard the confirm window shows its own heading and hides the price.
            Assert.Equal("Are you sure you want to send?", Play.Text(Buy + "Text_Head"));
            Assert.False(Play.Shown(Buy + "Text_Price"));
            // Yes removes the inventory child, the list entry and every publisher key starting
            // "Pistol_", while other items' keys such as M4_ID stay.
            Play.Run($"click {Buy}Button_Yes\nwait 0.1");
            Assert.False(Play.Shown("Shop/Panel_Message2"));
            Assert.Null(Play.Find(Inven + "Pistol"));
            Assert.DoesNotContain(PlayerStats.Instance.m_InvenList, i => i.m_ItemID == 10);
            var saved = Backend.Saved(publisher: true);
            Assert.DoesNotContain(saved.Keys, k => k.StartsWith("Pistol_"));
            Assert.Equal("13", saved["M4_ID"]);
        }

        [Fact]
        public void GoldForMoneyIsUnpaidUntilTheStorePaysAlsoAfterExitAndReturn()
        {
            Open(100, Starters);
            // The store declines by default: the failure is printed, gold stays at 100 and no
            // message panel shows.
            Play.Run($"click Shop/Panel/Panel_Tab/Button_Gold\nclick {Content}Tab_Gold/1000gold_consumable\nwait 0.1");
            Assert.True(Play.Printed("OnPurchaseFailed: FAIL. Product: '1000gold_consumable', PurchaseFailureReason: PaymentDeclined"));
            Assert.Equal("100", Play.Text("Shop/Panel/Panel_Info/Text"));
            Assert.False(Play.Shown("Shop/Panel_Message"));

            // Exit returns to the lobby, and the shop is then loaded afresh.
            Play.Run("click Shop/Button_Exit\nwait 1");
            Assert.Equal("Scene_Lobby", Play.Scene);
            Play.Run("load 3\nwait 0.1");
            // Pays makes the store accept; the 4000-gold pack then adds 4000 to the 100 held,
            // giving 4100 on screen and in the main save, even after leaving the shop and
            // returning.
            UnityPurchasing.Pays = true;
            Play.Run($"click Shop/Panel/Panel_Tab/Button_Gold\nclick {Content}Tab_Gold/4000gold_consumable\nwait 0.1");
            Assert.Equal("4100", Play.Text("Shop/Panel/Panel_Info/Text"));
            Assert.Equal("It has successfully purchased.", Play.Text(Msg));
            Assert.Equal("4100", Backend.Saved()["GameMoney"]);
        }
    }
}
