// The lobby: moving on to the other scenes, the quit dialog, the share window with its ten-minute
// lock, sharing for gold and the rewarded video.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Each test seeds the backend with a returning player whose last share time it chooses, starts
    /// at the lobby, and drives the lobby by sending messages to Photon_Lobby.
    /// </summary>
    public class LobbyTests
    {
        /// <summary>
        /// The exact BGText shown while the share window is locked; Locked compares against it.
        /// </summary>
        const string Lock = "10분후 이용 가능";
        /// <summary>
        /// Names of the three reward buttons in ShareWin, each with its own CoverImg.
        /// </summary>
        static readonly string[] Covers = { "FaceBook", "Twitter", "UnityAds" };

        // A returning player whose last share was at that time logs in and gets the lobby.
        static void Lobby(DateTime shared, int money = 1000)
        {
            var user = Backend.UserData(money: money);
            // The share time is saved as five separate string fields down to the minute, with no
            // seconds.
            user["ShareYear"] = shared.Year.ToString(); user["ShareMonth"] = shared.Month.ToString(); user["ShareDay"] = shared.Day.ToString();
            user["ShareHour"] = shared.Hour.ToString(); user["ShareMinute"] = shared.Minute.ToString();
            // Only one item, equipped, is seeded next to the user data.
            Backend.Seed(user, Backend.Item("M4", 13, 0, 0, true));
            // reset: false keeps the seeded data instead of starting as a new player.
            Play.Start(reset: false);
            Play.Wait(1);
            Assert.Equal("Scene_Lobby", Play.Scene);
        }

        /// <summary>
        /// Locked requires both parts: every cover shown and the lock text in BGText.
        /// </summary>
        static bool Locked() => Covers.All(c => Play.Shown("Photon_Lobby/Canvas/ShareWin/" + c + "/CoverImg")) && Play.Text("Photon_Lobby/Canvas/ShareWin/BGText") == Lock;

        // The saved money and share time, and that the share time is now.
        static int SavedMoney()
        {
            var saved = Backend.Saved();
            // Seconds are taken as 0, so a share saved in the current minute reads up to 60 s
            // early; the 1.1-minute bound allows for this.
            var time = new DateTime(int.Parse(saved["ShareYear"]), int.Parse(saved["ShareMonth"]), int.Parse(saved["ShareDay"]), int.Parse(saved["ShareHour"]), int.Parse(saved["ShareMinute"]), 0);
            Assert.InRange((DateTime.Now - time).TotalMinutes, 0, 1.1);
            return int.Parse(saved["GameMoney"]);
        }

        [Fact]
        public void StartShopAndSkillsLoadTheirScenesPlayMovesTheCameraCafeOpensTheCommunity()
        {
            // A share a day old leaves the window unlocked.
            Lobby(DateTime.Now.AddDays(-1));
            foreach (var (button, scene) in new[] { ("OnClickStart", "Scene_MapSelect"), ("OnClickShop", "Scene_Shop"), ("OnClickSkills", "Scene_SkillTree") })
            {
                // The script lines run in order: reload scene 1, send the button message, then
                // wait 1.1 s for the new scene.
                Play.Run("load 1\nsend Photon_Lobby " + button + "\nwait 1.1");
                Assert.Equal(scene, Play.Scene);
            }
            // Play only sets the camera Animator's IsMove flag; Cafe logs an open-URL line.
            Play.Run("load 1\nsend Photon_Lobby OnClickPlay\nsend Photon_Lobby OnClickCafe");
            Assert.True(Camera.main.GetComponent<Animator>().GetBool("IsMove"));
            Assert.True(Play.Printed("open URL http://community.example/escapezombie"));
        }

        [Fact]
        public void ExitAsksNoStaysYesQuits()
        {
            Lobby(DateTime.Now.AddDays(-1));
            Assert.False(Play.Shown("Photon_Lobby/Canvas/Panel_Exit"));
            Play.Run("send Photon_Lobby OnClickExit");
            Assert.True(Play.Shown("Photon_Lobby/Canvas/Panel_Exit"));
            Play.Run("send Photon_Lobby OnClickExitNo");
            Assert.False(Play.Shown("Photon_Lobby/Canvas/Panel_Exit"));
            // Choosing No only closes the panel and requests no quit.
            Assert.False(Engine.QuitRequested);
            Play.Run("send Photon_Lobby OnClickExit\nsend Photon_Lobby OnClickExitYes");
            Assert.True(Engine.QuitRequested);
        }

        [Fact]
        public void ShareOpensTheWindowLockedForTenMinutesAfterTheLastShare()
        {
            // Nine minutes after the last share the window is still locked.
            Lobby(DateTime.Now.AddMinutes(-9));
            Assert.False(Play.Shown("Photon_Lobby/Canvas/ShareWin"));
            Play.Run("send Photon_Lobby OnClickShare");
            Assert.True(Play.Shown("Photon_Lobby/Canvas/ShareWin"));
            Assert.True(Locked());
            Play.Run("send Photon_Lobby OnClickShareExit");
            Assert.False(Play.Shown("Photon_Lobby/Canvas/ShareWin"));
        }

        [Fact]
        public void TheLockEndsTenMinutesAfterTheShare()
        {
            // At exactly ten minutes the lock is gone: no cover is shown and the lock text is
            // replaced.
            Lobby(DateTime.Now.AddMinutes(-10));
            Play.Run("send Photon_Lobby OnClickShare");
            Assert.DoesNotContain(Covers, c => Play.Shown("Photon_Lobby/Canvas/ShareWin/" + c + "/CoverImg"));
            Assert.NotEqual(Lock, Play.Text("Photon_Lobby/Canvas/ShareWin/BGText"));
        }

        [Fact]
        public void SharingOnFacebookAndTwitterGivesGoldSavesTheTimeAndOpensTheEscapedPost()
        {
            // The last share was a year ago: the new share time is saved with this year.
            Lobby(DateTime.Now.AddYears(-1));
            // Starting from 1000 gold, the share adds between 300 and 499.
            Play.Run("send Photon_Lobby OnClickShare\nsend Photon_Lobby OnClickShareFaceBook 100");
            // The cover is active on its own object even though the closed window hides it from
            // Shown.
            Assert.True(Play.Find("Photon_Lobby/Canvas/ShareWin/FaceBook/CoverImg").activeSelf);
            Assert.False(Play.Shown("Photon_Lobby/Canvas/ShareWin"));
            Assert.InRange(PlayerStats.Instance.Money, 1300, 1499);
            string facebook = Play.Log.Last(l => l.StartsWith("open URL "));
            Assert.StartsWith("open URL http://www.facebook.com/dialog/feed?app_id=YOUR_FACEBOOK_APP_ID&link=https%3a%2f%2fstore.example%2fapps%2fescapezombie&name=", facebook);
            // Everything after the 9-character "open URL " prefix contains no spaces, so the URL
            // is encoded.
            Assert.DoesNotContain(" ", facebook.Substring(9));
            // The whole log line is URL-decoded before the post text is searched for.
            Assert.Contains("사리드 좀비는 잠입과 암살", System.Web.HttpUtility.UrlDecode(facebook));

            int afterFacebook = PlayerStats.Instance.Money;
            Play.Run("send Photon_Lobby OnClickShare\nsend Photon_Lobby OnClickShareTwitter 100");
            Assert.True(Play.Find("Photon_Lobby/Canvas/ShareWin/Twitter/CoverImg").activeSelf);
            // The second share also adds between 300 and 499.
            Assert.InRange(PlayerStats.Instance.Money - afterFacebook, 300, 499);
            string twitter = Play.Log.Last(l => l.StartsWith("open URL "));
            Assert.StartsWith("open URL http://twitter.com/intent/tweet?text=", twitter);
            Assert.EndsWith("&lang=kor", twitter);
            Assert.DoesNotContain(" ", twitter.Substring(9));
            // SavedMoney also checks that the saved share time is now, which with a year-old share
            // means every field was rewritten.
            Assert.Equal(PlayerStats.Instance.Money, SavedMoney());

            // After a reload, the lock comes from the saved share time.
            Play.Run("load 1\nsend Photon_Lobby OnClickShare");
            Assert.True(Locked());
        }

        [Fact]
        public void AFinishedVideoGivesGoldAndShowsIt()
        {
            Lobby(DateTime.Now.AddDays(-1));
            // A finished video adds between 100 and 199 gold and covers its button.
            Play.Run("send Photon_Lobby OnClickShare\nsend Photon_Lobby OnClickMovie");
            Assert.True(Play.Shown("Photon_Lobby/Canvas/ShareWin/UnityAds/CoverImg"));
            int gold = PlayerStats.Instance.Money - 1000;
            Assert.InRange(gold, 100, 199);
            Assert.Equal(PlayerStats.Instance.Money, SavedMoney());
            Assert.True(Play.Shown("Photon_Lobby/Canvas/Panel_GetGold"));
            // The gold panel shows the exact amount that was added.
            Assert.Equal(gold.ToString(), Play.Text("Photon_Lobby/Canvas/Panel_GetGold/Text_Gold"));
            Play.Run("send Photon_Lobby OnClickGoldMsg");
            Assert.False(Play.Shown("Photon_Lobby/Canvas/Panel_GetGold"));
        }

        [Fact]
        public void ASkippedVideoGivesNothingButStillStartsTheLock()
        {
            Lobby(DateTime.Now.AddDays(-1));
            // The next ad reports Skipped instead of finishing.
            Advertisement.NextResult = ShowResult.Skipped;
            Play.Run("send Photon_Lobby OnClickMovie");
            Assert.Equal(1000, PlayerStats.Instance.Money);
            Assert.Equal(1000, SavedMoney());
            Assert.False(Play.Shown("Photon_Lobby/Canvas/Panel_GetGold"));
            // Even with no reward, the video's cover is shown.
            Assert.True(Play.Find("Photon_Lobby/Canvas/ShareWin/UnityAds/CoverImg").activeSelf);
        }
    }
}
