// A stage: start, survivors, moving, the HUD, pause and the countdown.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityStandardAssets.Cameras;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// Each test enters a stage and drives it with scripted commands through Play, then reads back
    /// scene objects, HUD text and Engine.Errors. The tests share no fields, so every test starts
    /// its own stage.
    /// </summary>
    public class StageTests
    {
        // A returning player in the lobby with the starter items equipped, then the stage that the
        // map select's Play would load.
        static void Enter(int chapter = 1, int stage = 2) => Play.EnterStage(chapter, stage);

        /// <summary>
        /// Looked up on every access, so each read sees the scene that is loaded at that moment.
        /// </summary>
        static GameManager Game => Object.FindObjectOfType<GameManager>();
        static ControllerManager Ctrl => Object.FindObjectOfType<ControllerManager>();
        static string Notice => Play.Text("GameUI/Notice_Panel/Notice/Notice_Panel/UIPanel/Text");
        /// <summary>
        /// Formats with the invariant culture so the coordinates always use a dot as the decimal
        /// point. Only x and z are sent, so the height of the point is dropped.
        /// </summary>
        static void Tap(Vector3 p) => Play.Run(System.FormattableString.Invariant($"tap {p.x} {p.z}"));
        static void Tap(Transform t) => Tap(t.position);

        [Fact]
        public void StageStartMakesThePlayerSurvivorsZombiesHudAndTimer()
        {
            Enter();
            Assert.Empty(Engine.Errors);
            var player = Player.transform;
            // The player must start on one of the three spawn points. Unity's Vector3 equality
            // allows only a tiny tolerance, so the match has to be near exact.
            Assert.Contains(new[] { "Point1", "Point2", "Point3" }, p => GameObject.Find(p).transform.position == player.position);
            Assert.Same(player, GameObject.Find("MultipurposeCameraRig").GetComponent<AutoCam>().Target);
            Assert.Equal(player.position.x, Camera.main.transform.position.x);
            Assert.Same(player.gameObject, Object.FindObjectOfType<KGFMapSystem>().Target);

            var slots = Play.Find("MainInventory/Slots - Inventory").transform;
            // The first three inventory slots hold the starter items in this order. In the other
            // tests, slot 0 is clicked before shooting and slot 2 sets the knife flag.
            Assert.Equal(new[] { 13, 11, 21 }, Enumerable.Range(0, 3).Select(i => slots.GetChild(i).GetComponentInChildren<ItemOnObject>().item.itemID));

            var survivors = Game.m_ListTr;
            // Index 0 is the player's own survivor and the other two are spawned people. The
            // camera cycle test relies on this order.
            Assert.Equal(new[] { "EZPlayer(Clone)", "People_0(Clone)", "People_1(Clone)" }, survivors.Select(t => t.name));
            foreach (var s in survivors)
            {
                var weapon = s.GetComponentInChildren<Weapon>(true).transform;
                // Passing true lets GetComponentInChildren find an inactive weapon. The first
                // three children of every survivor's weapon must be guns loaded with 30, 60 and 3
                // rounds.
                Assert.Equal(new[] { 30, 60, 3 }, Enumerable.Range(0, 3).Select(i => weapon.GetChild(i).GetComponent<Gun>().m_CurBulletNum));
            }
            int zombies = Object.FindObjectsOfType<Enemy>().Length;
            Assert.True(zombies == 3, "zombies " + zombies);
            // Hud returns label text, so strings are compared. The move counter starts at 10, not
            // 0.
            Assert.Equal(("3", "3", "10"), (Hud("Zombie"), Hud("Survivor"), Hud("MoveCount")));

            Assert.Equal("0:59", Play.Text("GameUI/TimePanel/Text_Time"));
            Play.Wait(2);
            // The clock drops from 0:59 to 0:57 over two seconds of play, one step per second.
            Assert.Equal("0:57", Play.Text("GameUI/TimePanel/Text_Time"));
            // A clock time: hours and the hundredths scaled to 0..59.
            Play.Run("send GameUI/TimePanel SetTime 3.5");
            // With 3.5, the whole part gives 3 and the 50 hundredths scaled to 59 give 29.5, which
            // is shown as 29.
            Assert.Equal("3:29", Play.Text("GameUI/TimePanel/Text_Time"));
        }

        [Fact]
        public void TheCameraButtonCyclesSurvivorsAndTappingOneSelectsIt()
        {
            Enter();
            var cam = GameObject.Find("MultipurposeCameraRig").GetComponent<AutoCam>();
            var list = Game.m_ListTr;
            var seen = new List<Transform>();
            for (int i = 0; i < 3; i++)
            {
                // Each press moves the selection and the camera to the next entry in m_ListTr and
                // wraps at the end. Starting from index 0, three presses give 1, 2, then 0.
                Play.Run("send GameManager OnClickCameraButton");
                Assert.Same(cam.Target, Ctrl.m_CurPlayer.transform);
                seen.Add(cam.Target);
            }
            Assert.Equal(new[] { list[1], list[2], list[0] }.Select(t => t.name), seen.Select(t => t.name));
            // Tapping a survivor selects it directly, sets it to Select and leaves the player at
            // index 0 in Null.
            Tap(list[2]);
            Assert.Same(list[2], Ctrl.m_CurPlayer.transform);
            Assert.Same(list[2], cam.Target);
            Assert.Equal(PlayerController.eActiveState.Select, Ctrl.m_CurPlayer.m_ActiveState);
            Assert.Equal(PlayerController.eActiveState.Null, list[0].GetComponent<PlayerController>().m_ActiveState);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TappingASurvivorsKnifeSelectsThatSurvivor()
        {
            Enter();
            var survivor = Game.m_ListTr[2];
            Tap(survivor);
            Play.Run("click MainInventory/Slots - Inventory/2/Item");
            // Slot 2 switches the selected survivor to its knife. The camera button then wraps
            // from index 2 back to index 0.
            Assert.True(WeaponMgr.Instance.m_IsKnife);
            Play.Run("send GameManager OnClickCameraButton");
            Assert.Same(Game.m_ListTr[0], Ctrl.m_CurPlayer.transform);
            // This point is 1.1 units ahead along the survivor's facing, off its centre, and
            // tapping it must still select that survivor.
            var tip = survivor.position + survivor.forward * 1.1f;
            Tap(tip);
            Assert.Same(survivor, Ctrl.m_CurPlayer.transform);
        }

        [Fact]
        public void TappingTheGroundWalksTheSelectedSurvivorThereAndCountsTheMove()
        {
            Enter();
            var player = Player;
            var agent = player.GetComponent<NavMeshAgent>();
            // Before any survivor has been tapped, a ground tap starts no path and leaves the
            // counter at 10.
            Play.Run("tap 20 20\nwait 0.2");
            Assert.False(agent.hasPath);
            Assert.Equal("10", Hud("MoveCount"));
            Tap(player.transform);
            // Once the player is selected, the ground tap counts as a move, and both the HUD and
            // the target marker's label go from 10 to 11.
            Play.Run("tap 10 12\nwait 0.2");
            Assert.Equal("11", Hud("MoveCount"));
            Assert.Equal("11", Play.Text("UI/TargetPoint/Move/Canvas/Text"));
            Assert.Equal(PlayerController.ePlayerState.Run, player.m_State);
            Play.Wait(4);
            // The target has y 0, so arrival within 0.1 also needs the ground there at height 0.
            // After arriving, the survivor idles with its path cleared.
            Assert.True((player.transform.position - new Vector3(10, 0, 12)).magnitude < 0.1f, player.transform.position.ToString());
            Assert.Equal(PlayerController.ePlayerState.Idle, player.m_State);
            Assert.False(agent.hasPath);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PauseStopsTimeAndShowsExitNoResumesYesLoadsMapSelect()
        {
            Enter();
            string time = Play.Text("GameUI/TimePanel/Text_Time");
            // The clock text is read before the pause and compared after three seconds, to show
            // that pausing stopped it.
            Play.Run("send GameManager OnClickPlayandPause\nwait 3");
            Assert.Equal(0f, Time.timeScale);
            Assert.True(Play.Shown("GameUI/Exit_Panel"));
            Assert.Equal(time, Play.Text("GameUI/TimePanel/Text_Time"));
            Play.Run("send GameManager OnClickExitNo\nwait 2");
            Assert.Equal(1f, Time.timeScale);
            Assert.False(Play.Shown("GameUI/Exit_Panel"));
            Assert.NotEqual(time, Play.Text("GameUI/TimePanel/Text_Time"));
            // Yes is sent while paused, so loading the map select must restore a time scale of 1.
            // Otherwise the next scene would start frozen.
            Play.Run("send GameManager OnClickPlayandPause\nsend GameManager OnClickExitYes\nwait 1");
            Assert.Equal("Scene_MapSelect", Play.Scene);
            Assert.Equal(1f, Time.timeScale);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AtZeroTheCutscenePlaysAndZombiesComeInWavesForThePlayer()
        {
            Enter();
            var player = Player.transform;
            var theaterCamera = Play.Find("TheaterMgr/Area/Area1/TheaterCamera");
            // The clock runs out after 59 seconds. At 58 the cutscene panel is still hidden and
            // only the starting three zombies exist.
            Play.Wait(58);
            Assert.False(Play.Shown("GameUI/Theater_Panel"));
            Assert.Equal(3, Object.FindObjectsOfType<Enemy>().Length);
            Play.Wait(1);
            Assert.True(Play.Shown("GameUI/Theater_Panel"));
            Assert.True(Play.Shown("GameUI/Notice_Panel/Notice"));
            Assert.Equal("Zombies are coming", Notice);
            Assert.True(TheaterMgr.Instance.IsPlaying());
            Play.Wait(0.5f);
            Assert.True(theaterCamera.activeSelf && theaterCamera.GetComponent<Camera>().enabled);
            Play.Wait(5);
            Assert.False(theaterCamera.GetComponent<Camera>().enabled);
            Assert.False(TheaterMgr.Instance.IsPlaying());
            // Wave zombies are those whose m_Tr is Area1's Pos0 respawn point. There is at least
            // one when the cutscene ends, and there are more ten seconds later.
            var waves = Object.FindObjectsOfType<Enemy>().Where(e => e.m_Tr == Play.Find("AreaManager/Area1/Respawn_Enemy/Pos0").transform).ToList();
            Assert.True(waves.Count >= 1, "waves " + waves.Count);
            Play.Wait(10);
            var waves2 = Object.FindObjectsOfType<Enemy>().Where(e => e.m_Tr == Play.Find("AreaManager/Area1/Respawn_Enemy/Pos0").transform).ToList();
            Assert.True(waves2.Count > waves.Count, "waves " + waves2.Count);
            // The Zombie HUD counts the starting three plus every Pos0 spawn.
            Assert.Equal(waves2.Count + 3, int.Parse(Hud("Zombie")));
            foreach (var z in waves)
            {
                Assert.Equal(AIData.eAniState.WALK, z.m_AIState.m_AniState);
                Assert.True(Vector3.Distance(z.GetComponent<NavMeshAgent>().destination, player.position) < 0.1f);
                Assert.True(Vector3.Distance(z.transform.position, player.position) < 55, z.transform.position.ToString());
            }
            Assert.Equal("Zombies are coming", Notice);
            Assert.Equal("0:0", Play.Text("GameUI/TimePanel/Text_Time"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheFirstLoginsStage1_1RunsAsAStage()
        {
            // A first login goes straight to Stage1_1 instead of the lobby. Three seconds in, the
            // clock reads 0:57.
            Play.Start();
            Play.Wait(3);
            Assert.Equal("Stage1_1", Play.Scene);
            Assert.Equal(("3", "3", "0:57"), (Hud("Zombie"), Hud("Survivor"), Play.Text("GameUI/TimePanel/Text_Time")));
            Assert.Equal(3, Play.Find("MainInventory/Slots - Inventory").GetComponentsInChildren<ItemOnObject>().Length);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheMinimapButtonHidesAndShowsTheMap()
        {
            Enter();
            Assert.True(Play.Shown("KGFMapSystem"));
            // Each call toggles the map's visibility.
            Play.Run("send GameUI/MiniMap_Button OnClickVisible");
            Assert.False(Play.Shown("KGFMapSystem"));
            Play.Run("send GameUI/MiniMap_Button OnClickVisible");
            Assert.True(Play.Shown("KGFMapSystem"));
        }
    }
}
