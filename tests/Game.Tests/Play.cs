// Drives the program as its commands do: start, wait, send, type, tap, and reads the screen and a stage.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        /// <summary>Lines the program printed since the last Start.</summary>
        public static List<string> Log = new List<string>();

        public static void Start(bool reset = true, string scene = null)
        {
            Log.Clear();
            Engine.Output = Log.Add;
            Program.Start(reset, scene);
        }
        public static void Run(string commands)
        {
            foreach (var line in commands.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0)) Commands.Run(line);
        }
        public static void Wait(float seconds) => Engine.Run(seconds);
        public static GameObject Find(string path) => Commands.Find(path);
        public static bool Shown(string path) { var go = Find(path); return go != null && go.activeInHierarchy; }
        public static string Text(string path) => Find(path).GetComponent<Text>().text;
        public static string Scene => SceneManager.GetActiveScene().name;
        public static bool Printed(string line) => Log.Any(l => l.Contains(line));

        // In a stage: the player, the survivors, a HUD counter, and a tap on the ground.
        public static PlayerController Player => GameObject.FindGameObjectWithTag("TAG_PLAYER").GetComponent<PlayerController>();
        public static Transform[] Survivors => Object.FindObjectOfType<GameManager>().m_ListTr.ToArray();
        public static string Hud(string icon) => Text("GameUI/GameUIPanel/" + icon + "/Text");
        public static void Tap(Vector3 p) => Run(System.FormattableString.Invariant($"tap {p.x} {p.z}"));

        /// <summary>A returning player with the starter items equipped logs in to the lobby and opens the
        /// stage as the map select's Play would; with skills, it learns them in the skill tree first and
        /// goes on through the map select.</summary>
        public static void EnterStage(int chapter, int stage, int seed = 0, params string[] skills)
        {
            var items = new[] { Backend.Item("M4", 13, 0, 0, true), Backend.Item("Mp5", 11, 0, 3, true), Backend.Item("Knife", 21, 0, 5, true) }
                .SelectMany(d => d).ToDictionary(p => p.Key, p => p.Value);
            Backend.Seed(Backend.UserData(money: 3000 * skills.Length, chapter: chapter, stage: stage), items);
            Start(reset: false);
            Wait(1);
            Assert.Equal("Scene_Lobby", Scene);
            if (seed != 0) UnityEngine.Random.InitState(seed);
            if (skills.Length == 0)
            {
                PlayerStats.Instance.m_CurStageInfo.m_ChpaterID = chapter;
                PlayerStats.Instance.m_CurStageInfo.m_StageID = stage;
                Run($"load Stage{chapter}_{stage}\nwait 0.5");
                return;
            }
            Run("load 4\nwait 1");
            foreach (var skill in skills)
                Run($"send SkillTreeMgr OnClickSkill {skill}\nsend SkillTreeMgr OnClickLearnSkill\nsend SkillTreeMgr OnClickYes");
            Assert.All(skills, skill => Assert.True(PlayerStats.Instance.GetSkillActive(skill)));
            Run("send SkillTreeMgr OnClickSceneMove 2\nwait 1" + string.Concat(Enumerable.Repeat("\nsend Panel_Stage OnClickChapter 1", chapter - 1))
                + $"\nsend Panel_Stage OnClickStage {stage}\nsend Panel_Stage OnClickPlay\nwait 1");
            Assert.Equal($"Stage{chapter}_{stage}", Scene);
        }
    }
}
