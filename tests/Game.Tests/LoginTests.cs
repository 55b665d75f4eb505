// The login screens: device login at the start, the version gate, username login and register.
using System.Linq;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test seeds the backend (or resets it), starts the game and checks which scene and data
    /// the login leads to.
    /// </summary>
    public class LoginTests
    {
        [Fact]
        public void FirstLoginMakesTheAccountSavesTheStarterItemsAndOpensTheTutorialStage()
        {
            // Play.Start without reset: false starts with no saved account.
            Play.Start();
            Play.Wait(1);
            Assert.Equal("Stage1_1", Play.Scene);
            // Ordered by slot, the starter items are IDs 13, 11 and 21 in slots 0, 3 and 5, all
            // equipped.
            var items = PlayerStats.Instance.m_InvenList.OrderBy(i => i.m_ItemSlot).Select(i => (i.m_ItemID, i.m_ItemSlot, i.m_Equip));
            Assert.Equal(new[] { (13, 0, true), (11, 3, true), (21, 5, true) }, items);
            Assert.Equal(1, PlayerStats.Instance.ClearChapterID);
            // Publisher data and user data are separate stores; both are written on the first
            // login.
            var publisher = Backend.Saved(publisher: true);
            Assert.Equal("13", publisher["M4_ID"]);
            Assert.Equal("True", publisher["Knife_Equip"]);
            var user = Backend.Saved();
            Assert.Equal("0", user["Tutorial"]);
            Assert.Equal("-1", user["Star2"]);
            // The new account saves as many user keys as the default UserData holds.
            Assert.Equal(Backend.UserData().Count, user.Count);
        }

        [Fact]
        public void ReturningPlayerGetsTheSavedDataAndTheLobby()
        {
            // With chapter 2, stage 3 cleared, stage 2_3 reads as cleared and 2_4 does not.
            var user = Backend.UserData(money: 1234, chapter: 2, stage: 3);
            // A skill value of 50 makes Life1 active; Life2, left unset, stays inactive.
            user["Life1"] = "50";
            Backend.Seed(user, Backend.Item("Mp5", 11, 0, 3, true));
            Play.Start(reset: false);
            Play.Wait(1);
            Assert.Equal("Scene_Lobby", Play.Scene);
            var stats = PlayerStats.Instance;
            Assert.Equal(1234, stats.Money);
            Assert.Equal((2, 3), (stats.ClearChapterID, stats.ClearStageID));
            Assert.True(((StageInfo)stats.m_StageInfo["2_3"]).m_IsClear);
            Assert.False(((StageInfo)stats.m_StageInfo["2_4"]).m_IsClear);
            Assert.True(stats.GetSkillActive("Life1"));
            Assert.Equal(50, stats.GetSkillValue("Life1"));
            Assert.False(stats.GetSkillActive("Life2"));
            Assert.Equal(11, stats.m_InvenList.Single().m_ItemID);

            // A device whose decimal separator is a comma reads the saved version as this one.
            var culture = System.Globalization.CultureInfo.CurrentCulture;
            // In de-DE the decimal separator is a comma; the culture is restored in finally so
            // later tests are unaffected.
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                Backend.Seed(user, Backend.Item("Mp5", 11, 0, 3, true));
                Play.Start(reset: false);
                Play.Wait(1);
                Assert.Equal("Scene_Lobby", Play.Scene);
                Assert.Equal(1234, PlayerStats.Instance.Money);
            }
            finally { System.Globalization.CultureInfo.CurrentCulture = culture; }
        }

        [Fact]
        public void ReturningPlayerBeforeTheTutorialGoesToTheTutorialStage()
        {
            Backend.Seed(Backend.UserData(tutorial: 0), Backend.Item("M4", 13, 0, 0, true));
            Play.Start(reset: false);
            Play.Wait(1);
            Assert.Equal("Stage1_1", Play.Scene);
        }

        [Fact]
        public void AnOldVersionShowsTheVersionCheckAndLoadsNothing()
        {
            // A saved version of 1.05 stops the login at Scene_Login.
            Backend.Seed(Backend.UserData(version: "1.05"), Backend.Item("M4", 13, 0, 0, true));
            Play.Start(reset: false);
            Play.Wait(2);
            Assert.Equal("Scene_Login", Play.Scene);
            Assert.True(Play.Shown("Loading/Canvas/Panel_VersionCheck"));
            Assert.Equal("A new version is out. Please update.", Play.Text("Loading/Canvas/Panel_VersionCheck/Text"));
            // Update opens a store link and asks the engine to quit.
            Play.Run("click Loading/Canvas/Panel_VersionCheck/Button_Update");
            Assert.True(Play.Printed("open URL https://play.google.com/store/apps/details?id="));
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ConnectLogsInWithUsernameAndPasswordOrShowsWhyNot()
        {
            // The seeded account's username is "survivor"; "secret99" is the password that
            // succeeds later.
            Backend.Seed(Backend.UserData(money: 777), Backend.Item("M4", 13, 0, 0, true), "survivor");
            Play.Start(reset: false, scene: "Scene_Connect");
            // Each bad attempt shows its own message, and MsgDone hides it before the next
            // attempt.
            foreach (var (id, pw, message) in new[] { ("survivor", "wrongpw1", "wrongPassword"), ("nobody", "secret99", "accountNotFound"), ("", "secret99", "invalidUsername"), ("survivor", "", "invalidPassword") })
            {
                Play.Run($"type Connect/Panel_Enter/Panel_Input_ID/InputField_ID {id}\ntype Connect/Panel_Enter/Panel_Input_PW/InputField_PW {pw}\nsend Connect OnClickLogin\nwait 0.1");
                Assert.True(Play.Shown("Connect/Panel_Message"));
                Assert.Equal(message, Play.Text("Connect/Panel_Message/Text"));
                Play.Run("send Connect MsgDone");
                Assert.False(Play.Shown("Connect/Panel_Message"));
            }
            // The wait is short enough for the debug text to be read before the lobby loads.
            Play.Run("type Connect/Panel_Enter/Panel_Input_ID/InputField_ID survivor\ntype Connect/Panel_Enter/Panel_Input_PW/InputField_PW secret99\nsend Connect OnClickLogin\nwait 0.03");
            Assert.Equal("OnLoginResult - login succeeded", Play.Text("Connect/Text_Debug"));
            Play.Wait(1);
            Assert.Equal("Scene_Lobby", Play.Scene);
            Play.Run("send Photon_Lobby OnClickShop\nwait 1.1");
            // The shop shows the 777 gold seeded in the backend.
            Assert.Equal("777", Play.Text("Shop/Panel/Panel_Info/Text"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void RegisterMakesTheAccountThenPlayFabLoginUsesIt()
        {
            Play.Start(scene: "Scene_Connect");
            Play.Run("send PlayFab OnClickRigistWindow");
            Assert.True(Play.Shown("PlayFab/RegistePanel"));
            Assert.False(Play.Shown("PlayFab/LoginPanel"));
            // The password "abc" is rejected as invalidPassword; "abcdef1" is accepted in the next
            // step.
            Play.Run("type PlayFab/RegistePanel/InputField_ID walker\ntype PlayFab/RegistePanel/InputField_PW abc\ntype PlayFab/RegistePanel/InputField_Email w@zombie.net\nsend PlayFab OnClickRigiste\nwait 0.1");
            Assert.Equal("invalidPassword", Play.Text("PlayFab/RegistePanel/Text_Error"));
            Play.Run("type PlayFab/RegistePanel/InputField_PW abcdef1\nsend PlayFab OnClickRigiste\nwait 0.2");
            // A successful registration swaps the register panel for the login panel.
            Assert.True(Play.Shown("PlayFab/LoginPanel"));
            Assert.False(Play.Shown("PlayFab/RegistePanel"));
            Assert.True(Play.Printed("Name walker updated"));
            // Registering the same fields again fails with "Unknown Error.".
            Play.Run("send PlayFab OnClickRigistWindow\nsend PlayFab OnClickRigiste\nwait 0.1");
            Assert.Equal("Unknown Error.", Play.Text("PlayFab/RegistePanel/Text_Error"));

            Play.Run("type PlayFab/LoginPanel/InputField_ID walker\ntype PlayFab/LoginPanel/InputField_PW badpass1\nsend PlayFab OnClickLogin");
            // The login panel hides while the request runs and comes back with the error 0.1 s
            // later.
            Assert.False(Play.Shown("PlayFab/LoginPanel"));
            Play.Wait(0.1f);
            Assert.True(Play.Shown("PlayFab/LoginPanel"));
            Assert.Equal("wrongPassword", Play.Text("PlayFab/Text_Error"));
            Play.Run("type PlayFab/LoginPanel/InputField_PW abcdef1\nsend PlayFab OnClickLogin\nwait 0.5");
            Assert.True(Play.Printed("OnLoginResult - result.SessionTicket"));
            // A successful login loads both the user data and the publisher data before Start is
            // pressed.
            Assert.True(DataManager.Instance.m_UserDataLoaded && DataManager.Instance.m_PublisherDataLoaded);
            Play.Run("click PlayFab/Button_Start\nwait 1");
            Assert.Equal("Scene_Lobby", Play.Scene);
            Assert.Empty(Engine.Errors);
        }
    }
}
