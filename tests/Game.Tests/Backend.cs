// Puts a saved account into the backend stand-in through its own API, as an earlier run would have.
using System.Collections.Generic;
using System.Linq;
using PlayFab;
using PlayFab.ClientModels;
using UnityEngine;

namespace Game.Tests
{
    public static class Backend
    {
        /// <summary>
        /// UserData writes each of these keys with the value "-1".
        /// </summary>
        public static readonly string[] SkillKeys = { "Life1", "Life2", "Life3", "RunSpeedUp1", "RunSpeedUp2", "RunSpeedUp3", "AttackRange1", "AttackRange2", "AttackRange3",
            "Money1", "Money2", "Money3", "AddMoney1", "AddMoney2", "AddMoney3", "Rifle1", "Rifle2", "Rifle3", "Stun1", "Stun2", "Stun3", "Bullet1", "Bullet2", "Bullet3", "RankUp", "Star2" };

        /// <summary>A returning player's user data: the game's version, progress, money and no skills.</summary>
        public static Dictionary<string, string> UserData(int money = 0, int tutorial = 1, int chapter = 1, int stage = 1, string version = "1.06")
        {
            var d = new Dictionary<string, string>
            {
                ["DalrovelVersion"] = version, ["ClearChapterID"] = chapter.ToString(), ["ClearStageID"] = stage.ToString(),
                ["GameMoney"] = money.ToString(), ["Tutorial"] = tutorial.ToString(),
                ["ShareYear"] = "2026", ["ShareMonth"] = "1", ["ShareDay"] = "1", ["ShareHour"] = "0", ["ShareMinute"] = "0",
                ["ShareFaceBook"] = "0", ["ShareTwitter"] = "0",
            };
            foreach (var k in SkillKeys) d[k] = "-1";
            return d;
        }

        /// <summary>
        /// Builds four keys prefixed by the item name; for example Item("M4", 13, 0, 0, true)
        /// yields M4_ID=13, M4_Grade=0, M4_Slot=0 and M4_Equip=True, since bool.ToString gives
        /// "True".
        /// </summary>
        public static Dictionary<string, string> Item(string name, int id, int grade, int slot, bool equip) => new Dictionary<string, string>
        {
            [name + "_ID"] = id.ToString(), [name + "_Grade"] = grade.ToString(), [name + "_Slot"] = slot.ToString(), [name + "_Equip"] = equip.ToString(),
        };

        /// <summary>This device's account (or that username's, password secret99) with that data; the engine is fresh afterwards, with the account kept.</summary>
        public static void Seed(Dictionary<string, string> userData, Dictionary<string, string> publisherData, string username = null)
        {
            // Reset comes before the account calls, so the login, data writes and the run below
            // all happen in the fresh engine.
            Engine.Reset();
            // A username registers a new account with the fixed password; without one, the
            // device's identifier logs in and creates the account if needed.
            if (username != null) PlayFabClientAPI.RegisterPlayFabUser(new RegisterPlayFabUserRequest { Username = username, Password = "secret99", Email = username + "@zombie.net" }, null, null);
            else PlayFabClientAPI.LoginWithAndroidDeviceID(new LoginWithAndroidDeviceIDRequest { AndroidDeviceId = SystemInfo.deviceUniqueIdentifier, CreateAccount = true }, null, null);
            // The callbacks are null, so a failed write goes unnoticed here.
            PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = userData }, null, null);
            PlayFabClientAPI.UpdateUserPublisherData(new UpdateUserDataRequest { Data = publisherData }, null, null);
            // This runs the engine for a tenth of a second, giving the queued calls time to be
            // answered before the test goes on.
            Engine.Run(0.1f);
        }

        /// <summary>The saved data of the account that is logged in.</summary>
        public static Dictionary<string, string> Saved(bool publisher = false)
        {
            // This stays null unless a callback fills it, so the caller gets null when no answer
            // arrives within the two frames below.
            Dictionary<string, string> data = null;
            var request = new GetUserDataRequest();
            // Each stored record is flattened to its string value.
            if (publisher) PlayFabClientAPI.GetUserPublisherData(request, r => data = r.Data.ToDictionary(p => p.Key, p => p.Value.Value), null);
            else PlayFabClientAPI.GetUserData(request, r => data = r.Data.ToDictionary(p => p.Key, p => p.Value.Value), null);
            // These two frames give the request's callback the chance to run before data is
            // returned.
            Engine.RunFrame(); Engine.RunFrame();
            return data;
        }
    }
}
