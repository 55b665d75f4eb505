// The skill tree (scene 4): its bundle loader, viewing, learning and leaving; a skill that cannot be
// bought; a learned skill through the save and a later login; and a skill a lesson grants.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class SkillTreeTests
    {
        /// <summary>
        /// Panel is the skill info window, Info its text area, and Gold the title's money count.
        /// </summary>
        const string Panel = "Canvas/Panel_SkillInfo", Info = Panel + "/Panel_InfoText/", Gold = "Canvas/Panel_Title/Money/Image/Num";

        /// <summary>A returning player with that saved data logs in to the lobby, whose Skills button leads to scene 4.</summary>
        static void Open(Dictionary<string, string> user)
        {
            // Seeds the given user data with one equipped M4; scene 4 is loaded without waiting so
            // a test can watch the loader.
            Backend.Seed(user, Backend.Item("M4", 13, 0, 0, true));
            Play.Start(reset: false);
            Play.Wait(1);
            Assert.Equal("Scene_Lobby", Play.Scene);
            Play.Run("load 4");
        }
        /// <summary>
        /// Starts from user data with the given money and sets each learned skill's key to its
        /// saved value, such as ("Life1", "100").
        /// </summary>
        static Dictionary<string, string> User(int money, params (string key, string value)[] learned)
        {
            var user = Backend.UserData(money: money);
            foreach (var (key, value) in learned) user[key] = value;
            return user;
        }
        /// <summary>
        /// Skill reads the component on a tree node; Icon and Color read an image's and a text's
        /// colour. The Color helper hides the UnityEngine type name inside this class, so the
        /// colour constants below are written in full.
        /// </summary>
        static Skill Skill(string key) => Play.Find("SkillTreeMgr/Skills/" + key).GetComponent<Skill>();
        static Color Icon(string key) => Play.Find("SkillTreeMgr/Skills/" + key + "/Icon").GetComponent<Image>().color;
        static Color Color(string path) => Play.Find(path).GetComponent<Text>().color;

        [Fact]
        public void LoadingShowsProgressAndATipThenTheTreeWithTheGoldAndTheLearnedSkills()
        {
            Open(User(1234, ("Life1", "100")));
            // The first tip is drawn from the loader's English tip list.
            Assert.Contains(Play.Text("Loader/Canvas/Text_Tip"), Play.Find("Loader").GetComponent<LoadScenes>().m_TipEng);
            // One frame in, the loader shows 30% and both loading canvases are up; after a second
            // both are gone and exactly one SkillTreeMgr root exists.
            Engine.RunFrame();
            Assert.Equal("30%", Play.Text("Loader/Canvas/Text"));
            Assert.True(Play.Shown("Loader/Canvas") && Play.Shown("AssetBundleLoad/Canvas"));
            Play.Wait(1);
            Assert.False(Play.Shown("Loader/Canvas") || Play.Shown("AssetBundleLoad/Canvas"));
            Assert.Single(Engine.Roots(), g => g.name == "SkillTreeMgr");
            // Gold shows the saved 1234; learned Life1 is active with a white icon and a 6 by 6
            // outline, while unlearned Life2 is gray.
            Assert.Equal("1234", Play.Text(Gold));
            Assert.True(Skill("Life1").m_Active);
            Assert.Equal((UnityEngine.Color.white, UnityEngine.Color.gray), (Icon("Life1"), Icon("Life2")));
            Assert.Equal(new Vector2(6, 6), Play.Find("SkillTreeMgr/Skills/Life1").GetComponent<Outline>().effectDistance);
            // The tip that follows after five seconds is in the same language.
            Play.Wait(5);
            Assert.Contains(Play.Text("Loader/Canvas/Text_Tip"), Play.Find("Loader").GetComponent<LoadScenes>().m_TipEng);
        }

        [Fact]
        public void ViewingASkillShowsItsDetailsAndTheLearnButton()
        {
            Open(User(5000, ("Life1", "100")));
            Play.Wait(1);
            // Life2 costs 2000, needs level 2 and 2 skill points, and has Life1 as its one
            // condition; 5000 gold covers the cost, so the price is not red and Learn shows.
            Play.Run("send SkillTreeMgr OnClickSkill Life2");
            Assert.True(Play.Shown(Panel));
            Assert.Equal(("Life Up 2", "Health +200."), (Play.Text(Panel + "/Panel_SkillTitle/SkillName"), Play.Text(Info + "Text")));
            Assert.Same(Skill("Life2").m_IconSprite, Play.Find(Panel + "/Panel_SkillTitle/SkillImage/Icon").GetComponent<Image>().sprite);
            Assert.Equal(("2000", "2", "2"), (Play.Text(Info + "Money"), Play.Text(Info + "Level"), Play.Text(Info + "SkillPoint")));
            Assert.NotEqual(UnityEngine.Color.red, Color(Info + "Money"));
            Assert.Equal("1", Play.Text(Info + "Condition/Text"));
            Assert.Same(Skill("Life1").m_IconSprite, Play.Find(Info + "Condition/Icon").GetComponent<Image>().sprite);
            Assert.False(Play.Shown(Info + "Condition2"));
            Assert.True(Play.Shown(Panel + "/Button_Learn"));
        }

        [Fact]
        public void LearningASkillActivatesItTakesTheGoldAndSavesBoth()
        {
            Open(User(5000));
            Play.Wait(1);
            // Learn opens a question; No with false closes it and nothing is learned.
            Play.Run("send SkillTreeMgr OnClickSkill Life1\nsend SkillTreeMgr OnClickLearnSkill");
            Assert.Equal("Would you like to buy?", Play.Text(Panel + "/Panel_qa/Text"));
            Play.Run("send SkillTreeMgr OnClickNo false");
            Assert.False(Play.Shown(Panel + "/Panel_qa"));
            Assert.False(PlayerStats.Instance.GetSkillActive("Life1"));
            // Yes then learns Life1 for 1000: 5000 becomes 4000, the skill value is 100, the icon
            // turns white, and both the question and Learn hide.
            Play.Run("send SkillTreeMgr OnClickLearnSkill\nsend SkillTreeMgr OnClickYes\nwait 0.1");
            Assert.True(PlayerStats.Instance.GetSkillActive("Life1"));
            Assert.Equal((4000, 100f), (PlayerStats.Instance.Money, PlayerStats.Instance.GetSkillValue("Life1")));
            Assert.Equal(("4000", UnityEngine.Color.white), (Play.Text(Gold), Icon("Life1")));
            Assert.False(Play.Shown(Panel + "/Panel_qa") || Play.Shown(Panel + "/Button_Learn"));
            var saved = Backend.Saved();
            Assert.Equal(("4000", "100"), (saved["GameMoney"], saved["Life1"]));
            // Exit closes the info window and leaves the money as it is.
            Play.Run("send SkillTreeMgr OnClickExit");
            Assert.False(Play.Shown(Panel));
            Assert.Equal(4000, PlayerStats.Instance.Money);
        }

        [Fact]
        public void LeavingLoadsTheChosenSceneAndTheTreeOpensAgain()
        {
            Open(User(700));
            Play.Wait(1);
            // Moving to scene 1 loads the lobby and removes SkillTreeMgr; loading scene 4 again
            // builds a single new one with the same 700 gold and the loader hidden after a second.
            Play.Run("send SkillTreeMgr OnClickSceneMove 1\nwait 1");
            Assert.Equal("Scene_Lobby", Play.Scene);
            Assert.Null(Play.Find("SkillTreeMgr"));
            Play.Run("load 4\nwait 1");
            Assert.Single(Engine.Roots(), g => g.name == "SkillTreeMgr");
            Assert.Equal("700", Play.Text(Gold));
            Assert.False(Play.Shown("Loader/Canvas"));
        }

        [Fact]
        public void AnUnaffordableSkillShowsItsCostInRedAndIsNotBought()
        {
            // 1500 gold is short of Life2's 2000, so the price is red and Learn hidden.
            Open(User(1500, ("Life1", "100")));
            Play.Wait(1);
            Play.Run("send SkillTreeMgr OnClickSkill Life2");
            Assert.Equal(UnityEngine.Color.red, Color(Info + "Money"));
            Assert.False(Play.Shown(Panel + "/Button_Learn"));
            // Sending Learn and Yes anyway buys nothing, and the save keeps Life2 at "-1".
            Play.Run("send SkillTreeMgr OnClickLearnSkill\nsend SkillTreeMgr OnClickYes\nwait 0.1");
            Assert.False(PlayerStats.Instance.GetSkillActive("Life2"));
            Assert.Equal(1500, PlayerStats.Instance.Money);
            Assert.Equal("-1", Backend.Saved()["Life2"]);
        }

        [Fact]
        public void ASkillWithAPrerequisiteMissingIsNotBought()
        {
            // RankUp has two conditions: the first shows 1 and the second 0 in red, so even 50000
            // gold does not make Learn show, and Yes buys nothing.
            Open(User(50000, ("Money3", "300")));
            Play.Wait(1);
            Play.Run("send SkillTreeMgr OnClickSkill RankUp");
            Assert.Equal(("1", "0"), (Play.Text(Info + "Condition/Text"), Play.Text(Info + "Condition2/Text")));
            Assert.Equal(UnityEngine.Color.red, Color(Info + "Condition2/Text"));
            Assert.False(Play.Shown(Panel + "/Button_Learn"));
            Play.Run("send SkillTreeMgr OnClickYes");
            Assert.False(PlayerStats.Instance.GetSkillActive("RankUp"));
            Assert.Equal(50000, PlayerStats.Instance.Money);
        }

        [Fact]
        public void ALearnedSkillComesBackAfterALaterLoginAndCountsInTheGame()
        {
            Open(User(10000, ("Life3", "300"), ("Rifle3", "30")));
            Play.Wait(1);
            // Star2, with Life3 and Rifle3 already learned, costs all 10000 gold here, as the
            // later 0 shows.
            Play.Run("send SkillTreeMgr OnClickSkill Star2\nsend SkillTreeMgr OnClickLearnSkill\nsend SkillTreeMgr OnClickYes\nwait 0.1");
            // Logging in again from what was saved brings Star2 back active, and the skill data
            // totals read 5, 1 and 1.
            Open(Backend.Saved());
            Assert.True(PlayerStats.Instance.GetSkillActive("Star2"));
            Assert.Equal((5, 1, 1), (SkillData.AddToolsBonus(), SkillData.TotalStartItem(), SkillData.TotalSuvivorCount()));
            Play.Wait(1);
            Assert.Equal(("0", UnityEngine.Color.white), (Play.Text(Gold), Icon("Star2")));
            // Viewing a learned skill shows no Learn button.
            Play.Run("send SkillTreeMgr OnClickSkill Star2");
            Assert.False(Play.Shown(Panel + "/Button_Learn"));
        }

        [Fact]
        public void AfterStage3_3sLessonGrantsAssassinTheTreeMarksEveryLearnedSkillAndSellsNoneAgain()
        {
            // EnterStage gives 3000 gold per skill, 6000 here, learns Life1 and Hide in the tree
            // and plays stage 3-3.
            Play.EnterStage(3, 3, 0, "Life1", "Hide");
            // Next on the stage's lesson panel and 5.1 seconds of play grant Assassin.
            Play.Run("click GameUI/Tutorail_Panel/Image/Next_Button\nwait 5.1");
            Assert.True(PlayerStats.Instance.GetSkillActive("Assassin"));
            Play.Run("load 4\nwait 1");
            // Reopening the tree logs no error and shows all three learned icons white.
            Assert.Empty(Engine.Errors);
            Assert.All(new[] { "Life1", "Hide", "Assassin" }, key => Assert.Equal(UnityEngine.Color.white, Icon(key)));
            int money = PlayerStats.Instance.Money;
            // Viewing learned Life1 shows no Learn button, and a Yes sent anyway leaves the money
            // unchanged.
            Play.Run("send SkillTreeMgr OnClickSkill Life1");
            Assert.False(Play.Shown(Panel + "/Button_Learn"));
            Play.Run("send SkillTreeMgr OnClickYes");
            Assert.Equal(money, PlayerStats.Instance.Money);
        }
    }
}
