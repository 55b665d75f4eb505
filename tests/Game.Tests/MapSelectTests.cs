// Map select (scene 2): the opening selection and locks, browsing chapters, a stage's info, play and
// the way on to the other scenes.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Game.Tests
{
    public class MapSelectTests
    {
        /// <summary>
        /// Panel is the root the other paths hang under; List is a prefix that takes a slot number
        /// from 1 to 7, and Title is the chapter heading's text.
        /// </summary>
        const string Panel = "Panel_Stage", List = "Panel_Stage/Panel_StageList/ScrollView/ScrollContent/Stage", Title = "Panel_Stage/Panel_Chapter/Chapter/Title";

        // A returning player who cleared up to chapter/stage logs in to the lobby; its Start button leads to scene 2.
        static void Open(int chapter, int stage)
        {
            // Seeds the save with the given chapter and stage and a single equipped M4 item before
            // the program starts, so the login reads them.
            Backend.Seed(Backend.UserData(chapter: chapter, stage: stage), Backend.Item("M4", 13, 0, 0, true));
            Play.Start(reset: false);
            // One second of engine time lets the login reach the lobby; the assertion stops the
            // test there if it did not.
            Play.Wait(1);
            Assert.Equal("Scene_Lobby", Play.Scene);
            Play.Run("load 2");
        }
        /// <summary>
        /// Summarises the seven slots in order: a hidden slot gives "-", a shown one its label,
        /// with " L" added when its Lock child is shown; a six-stage chapter whose last three are
        /// locked ends "Stage 2-4 L,Stage 2-5 L,Stage 2-6 L,-".
        /// </summary>
        static string Slots() => string.Join(",", Enumerable.Range(1, 7).Select(i => !Play.Shown(List + i) ? "-" : Play.Text(List + i + "/Text") + (Play.Shown(List + i + "/Lock") ? " L" : "")));
        /// <summary>
        /// Money text of the reward panel for the stage whose info shows.
        /// </summary>
        static string Reward => Play.Text(Panel + "/Panel_StageReward/Money/Text");

        [Fact]
        public void OpeningSelectsTheSavedStageShowsTheLocksAndTheCameraOpensThePanel()
        {
            Open(2, 3);
            // The panel's Animator bool Open is still false just after the load and turns true
            // within two seconds.
            var open = Play.Find(Panel).GetComponent<Animator>();
            Assert.False(open.GetBool("Open"));
            Play.Wait(2);
            Assert.True(open.GetBool("Open"));
            // Although the save stands at chapter 2 stage 3, the first opening shows chapter 1
            // with a reward of 110 and no slot locked.
            Assert.Equal("Chapter 1", Play.Text(Title));
            Assert.Equal("110", Reward);
            Assert.Equal("Stage 1-1,Stage 1-2,Stage 1-3,Stage 1-4,Stage 1-5,Stage 1-6,Stage 1-7", Slots());

            // Plays stage 2-3 through the select and then loads the map select again; this second
            // opening lands on chapter 2 with a reward of 230, the stages past 2-3 locked and the
            // seventh slot hidden.
            Play.Run("send Panel_Stage OnClickChapter 1\nsend Panel_Stage OnClickStage 3\nsend Panel_Stage OnClickPlay\nwait 1\nload Scene_MapSelect");
            Assert.Equal("Chapter 2", Play.Text(Title));
            Assert.Equal("230", Reward);
            Assert.Equal("Stage 2-1,Stage 2-2,Stage 2-3,Stage 2-4 L,Stage 2-5 L,Stage 2-6 L,-", Slots());
            // Any error the engine logged along the way fails the test.
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void BrowsingChaptersChangesTitleColourAndStagesAndHoldsAtTheEnds()
        {
            Open(1, 1);
            // At chapter 1 a step back is held at the lower end.
            Play.Run("send Panel_Stage OnClickChapter -1");
            Assert.Equal("Chapter 1", Play.Text(Title));
            Play.Run("send Panel_Stage OnClickChapter 1");
            // Chapter 2 has six stages, all locked for a save at 1-1, and its title turns yellow.
            Assert.Equal("Chapter 2", Play.Text(Title));
            Assert.Equal(Color.yellow, Play.Find(Title).GetComponent<Text>().color);
            Assert.Equal("Stage 2-1 L,Stage 2-2 L,Stage 2-3 L,Stage 2-4 L,Stage 2-5 L,Stage 2-6 L,-", Slots());
            // Three more steps forward from chapter 2 stop at chapter 4, so the last step is held
            // at the upper end; chapter 4's title is red and it fills the seventh slot, locked.
            Play.Run("send Panel_Stage OnClickChapter 1\nsend Panel_Stage OnClickChapter 1\nsend Panel_Stage OnClickChapter 1");
            Assert.Equal("Chapter 4", Play.Text(Title));
            Assert.Equal(Color.red, Play.Find(Title).GetComponent<Text>().color);
            Assert.Equal("Stage 4-7 L", Slots().Split(',')[6]);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void InspectingAStageShowsItsAlertOrKillTimeGradeMapAndReward()
        {
            Open(1, 1);
            // Stage 1-2 shows an alert count of 4 with the kill time hidden, grade S, map sprite
            // Map1_2 and a reward of 120.
            Play.Run("send Panel_Stage OnClickStage 2");
            Assert.Equal("4", Play.Text(Panel + "/Panel_StageInfo/Alert/Text"));
            Assert.False(Play.Shown(Panel + "/Panel_StageInfo/Time"));
            Assert.Equal("S", Play.Text(Panel + "/Panel_MapImage/Grade"));
            Assert.Equal("Map1_2", Play.Find(Panel + "/Panel_MapImage/MapImage").GetComponent<Image>().sprite.name);
            Assert.Equal("120", Reward);
            // Stage 1-7 shows the other form: the alert is hidden, a time of 150 shows, with grade
            // A and a reward of 170.
            Play.Run("send Panel_Stage OnClickStage 7");
            Assert.False(Play.Shown(Panel + "/Panel_StageInfo/Alert"));
            Assert.Equal("150", Play.Text(Panel + "/Panel_StageInfo/Time/Text"));
            Assert.Equal("A", Play.Text(Panel + "/Panel_MapImage/Grade"));
            Assert.Equal("170", Reward);
        }

        [Fact]
        public void PlayLoadsTheSelectedUnlockedStageOnlyEvenAfterBrowsing()
        {
            Open(2, 3);
            // Stage 2-4 is locked for a save at 2-3, so Play stays in the map select and the
            // current stage is left at 1-1.
            Play.Run("send Panel_Stage OnClickChapter 1\nsend Panel_Stage OnClickStage 4\nsend Panel_Stage OnClickPlay\nwait 1");
            Assert.Equal("Scene_MapSelect", Play.Scene);
            var cur = PlayerStats.Instance.m_CurStageInfo;
            Assert.Equal((1, 1), (cur.m_ChpaterID, cur.m_StageID));
            // Back to chapter 1 with stage 4 still selected: that stage loads, not the one whose info shows.
            Play.Run("send Panel_Stage OnClickChapter -1\nsend Panel_Stage OnClickPlay\nwait 1");
            Assert.Equal("Stage1_4", Play.Scene);
            Assert.Equal((1, 4), (cur.m_ChpaterID, cur.m_StageID));
        }

        [Fact]
        public void ClearingTheLastStageOfChapter3UnlocksChapter4()
        {
            Play.EnterStage(3, 6);
            var player = GameObject.FindGameObjectWithTag("TAG_PLAYER").transform.position;
            // Taps the ground at the player's own x and z, formatted with the invariant culture so
            // the numbers keep a dot as the decimal point.
            Play.Run(System.FormattableString.Invariant($"tap {player.x} {player.z}"));
            // Finish on the result bridge ends stage 3-6; the result panel's Exit then leads back
            // to a select that opens on chapter 3, one step short of chapter 4.
            Object.FindObjectOfType<ResultBrige>().Finish();
            Play.Run("wait 2.2\nclick GameUI/ResultPanel/Button_Exit\nwait 1\nsend Panel_Stage OnClickChapter 1");
            Assert.Equal("Chapter 4", Play.Text(Title));
            // Only stage 4-1 opens, and the save records chapter 4 stage 1 under its clear keys.
            Assert.Equal("Stage 4-1,Stage 4-2 L", string.Join(",", Slots().Split(',').Take(2)));
            Assert.Equal(("4", "1"), (Backend.Saved()["ClearChapterID"], Backend.Saved()["ClearStageID"]));
        }

        [Fact]
        public void SkillShopAndLobbyLoadTheirScenes()
        {
            Open(1, 1);
            // Each pair is a map select handler and the scene it must load.
            foreach (var (method, scene) in new[] { ("OnClickSkill", "Scene_SkillTree"), ("OnClickShop", "Scene_Shop"), ("OnClickLobby", "Scene_Lobby") })
            {
                // Scene 2 is loaded again on each pass because the previous pass left it.
                Play.Run("load 2\nsend Panel_Stage " + method + "\nwait 1.2");
                Assert.Equal(scene, Play.Scene);
            }
        }
    }
}
