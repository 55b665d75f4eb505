// A stage: walls, turrets, the bomb, the safe zone and the result screen.
using System.Linq;
using UnityEngine;
using Xunit;
using static Game.Tests.Play;

namespace Game.Tests
{
    /// <summary>
    /// Each test enters a stage through Play and drives it with taps, clicks and waits on game
    /// time. Most tests end by asserting that Engine.Errors is empty, so any Debug.LogError during
    /// the run fails them.
    /// </summary>
    public class BuildTests
    {
        // A returning player with the starter items equipped learns these skills in the skill tree,
        // then plays the stage from the map select.
        static void Enter(int chapter = 1, int stage = 2, params string[] skills) => Play.EnterStage(chapter, stage, 0, skills);

        static string Notice => Play.Text("GameUI/Notice_Panel/Notice/Notice_Panel/UIPanel/Text");
        static string Result(string path) => Play.Text("GameUI/ResultPanel/" + path);
        /// <summary>
        /// Drops y so that the angle between turret and zombie is measured in the ground plane
        /// only; a height difference would otherwise add to the angle checked against 10 degrees.
        /// </summary>
        static Vector3 Flat(Transform t) => new Vector3(t.position.x, 0, t.position.z);
        // Select a survivor by tapping it, then tap the ground where it should go.
        static void Walk(Transform survivor, Vector3 to, float seconds)
        {
            // The first tap selects the survivor at its own position, the second gives the target,
            // and the wait lets it walk there in game time.
            Tap(survivor.position);
            Tap(to);
            Play.Wait(seconds);
        }
        static void Until(System.Func<bool> done, float seconds)
        {
            // Polls every 0.1 s of game time and stops early once done holds, so seconds = 3 means
            // at most 30 waits. It asserts nothing, so callers check the condition again
            // afterwards.
            for (float t = 0; t < seconds && !done(); t += 0.1f) Play.Wait(0.1f);
        }
        // A tap moves the ghost there, then Done places it.
        static void Place(Vector3 at)
        {
            // The tap moves the ghost under the finger first; the 0.1 s waits around the Done
            // click let the move and the panel's close be processed before the next step.
            Tap(at);
            Play.Run("wait 0.1\nclick GameUI/Build_Panel/Button_Done\nwait 0.1");
        }

        [Fact]
        public void AWallFollowsTheTapIsBuiltByTheSurvivorInItBlocksTheWayAndBreaks()
        {
            // Fence1 is learned so the wall button builds; the turret test shows a wall click
            // refused when only Turret1 is known.
            Enter(skills: "Fence1");
            var player = Player.transform;
            Walk(player, new Vector3(35, 0, 22), 6);
            Play.Run("click MainInventory/Build/Wall\nwait 0.1");
            var ghost = Object.FindObjectOfType<DragWalls>();
            Assert.True(Play.Shown("GameUI/Build_Panel"));
            Tap(new Vector3(38, 0, 16));
            // The ghost jumps exactly to the tapped ground point (38, 16).
            Assert.Equal((38f, 16f), (ghost.transform.position.x, ghost.transform.position.z));
            Play.Run("click GameUI/Build_Panel/Button_Rotation");
            // One press of Rotation turns the ghost to 90 degrees about y, compared to 3 decimals.
            Assert.Equal(90f, ghost.transform.eulerAngles.y, 3);
            Play.Run("click GameUI/Build_Panel/Button_Cancel\nwait 0.1");
            // Cancel removes the ghost and hides the panel; the assertion expects the destroyed
            // ghost to compare equal to null.
            Assert.True(ghost == null);
            Assert.False(Play.Shown("GameUI/Build_Panel"));

            Play.Run("wait 2\nclick MainInventory/Build/Wall\nwait 0.1");
            var wall = Object.FindObjectOfType<DragWalls>();
            Place(player.position);
            Assert.False(Play.Shown("GameUI/Build_Panel"));
            Assert.Equal(LayerMask.NameToLayer("Fence"), wall.gameObject.layer);
            Play.Wait(2);
            Assert.Equal(PlayerController.ePlayerState.Build, Player.m_State);
            // With the survivor away at z = 12, the wall is still a trigger after 3 s, so it is
            // not finished. Standing at z = 15.2 the survivor completes it, and only then does the
            // box turn solid, the NavMeshObstacle turn on and the bar's maximum read 1000.
            Tap(new Vector3(38, 0, 12));
            Play.Wait(3);
            Assert.True(wall.GetComponent<BoxCollider>().isTrigger);
            Tap(new Vector3(38, 0, 15.2f));
            Play.Wait(3);
            Assert.True(wall.m_IsComplete);
            Assert.False(wall.GetComponent<BoxCollider>().isTrigger);
            Assert.True(wall.GetComponent<NavMeshObstacle>().enabled);
            Assert.Equal(1000, wall.GetComponentInChildren<EnmeyHpBar>(true).m_MaxHp);

            // The survivor steps back, then cannot walk through the wall.
            Tap(new Vector3(38, 0, 12));
            Play.Wait(1);
            Tap(new Vector3(38, 0, 20));
            Play.Wait(2);
            // The survivor stops at the wall's face, with z between 14.9 and 15.01, short of the
            // tapped 20.
            Assert.InRange(player.position.z, 14.9f, 15.01f);

            // A melty zombie that comes for the survivor spits at the wall until it breaks.
            Object.FindObjectOfType<AreaRespawn>().AppointRespawn(0, 1, "MeltyZombie", false, true);
            var hp = new System.Collections.Generic.List<int>();
            // Waits up to 30 half-second steps (15 s) for the wall to break, sampling its hp each
            // time. A sample strictly between 0 and 1000 shows the wall was worn down rather than
            // removed at once.
            for (int i = 0; i < 30 && !wall.m_Destroy; i++) { Play.Wait(0.5f); hp.Add(wall.m_Hp); }
            Assert.True(wall.m_Destroy);
            Assert.Contains(hp, h => h > 0 && h < 1000);
            // The broken wall turns its collider off at once, before the object itself is gone.
            Assert.False(wall.GetComponent<BoxCollider>().enabled);
            Play.Wait(4);
            // No new tap is given: the earlier order to z = 20 completes within 4 s, and by then
            // the wall object no longer exists.
            Assert.Equal(20f, player.position.z, 3);
            Assert.True(wall == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ATurretGetsItsGunFromTheItemAndShootsTheZombiesItsSensorFinds()
        {
            // With only Turret1 learned, the wall click below makes no ghost and opens no panel.
            Enter(skills: "Turret1");
            var player = Player.transform;
            Tap(player.position);
            Play.Run("click MainInventory/Build/Wall\nwait 0.1");
            Assert.Null(Object.FindObjectOfType<DragWalls>());
            Assert.False(Play.Shown("GameUI/Build_Panel"));

            Play.Run("click MainInventory/Build/Turret\nwait 0.1");
            var turret = Object.FindObjectOfType<Turret_Normal>();
            // The first turret is named Turret0, which is also the root of the paths used below
            // for its sensor and bullet counter.
            Assert.Equal("Turret0", turret.name);
            Place(player.position);
            var gun = turret.GetComponent<Gun>();
            // A placed turret starts with 100 of 100 rounds, 500 hp and missile type 2.
            Assert.Equal((100, 100, 500), (gun.m_CurBulletNum, gun.m_BulletMax, turret.m_Hp));
            Assert.Equal(2, gun.m_Missile.m_MissileType);
            // The sensor stays hidden until building completes; 5.5 s is enough for the turret to
            // finish.
            Assert.False(Play.Shown("Turret0/AutoCannon/Gyroscope/Sensor"));
            Play.Wait(5.5f);
            Assert.True(turret.m_IsComplete);
            Assert.True(Play.Shown("Turret0/AutoCannon/Gyroscope/Sensor"));
            Assert.Equal(("100", "100"), (Play.Text("Turret0/Canvas_BulletNum/Panel/CurrentNum"), Play.Text("Turret0/Canvas_BulletNum/Panel/MaxNum")));

            // A zombie comes within the sensor's reach.
            var zombie = Object.FindObjectsOfType<Enemy>().First();
            float hp = zombie.m_AIState.m_HP;
            // Warp places the zombie at once, offset (6, 0, 8), which is 10 units away since 6² +
            // 8² = 100.
            zombie.GetComponent<NavMeshAgent>().Warp(turret.transform.position + new Vector3(6, 0, 8));
            Until(() => zombie.m_AIState.m_HP < hp, 3);
            Assert.True(zombie.m_AIState.m_HP < hp);
            Vector3 to = Flat(zombie.transform) - Flat(turret.transform);
            Assert.True(Vector3.Angle(turret.transform.forward, to) < 10, "angle " + Vector3.Angle(turret.transform.forward, to));
            // Some rounds have been fired but not all, so 1 to 99 remain, and the counter label
            // shows the same number.
            Assert.InRange(gun.m_CurBulletNum, 1, 99);
            Assert.Equal(gun.m_CurBulletNum.ToString(), Play.Text("Turret0/Canvas_BulletNum/Panel/CurrentNum"));
            Play.Wait(2);
            // Two seconds later the zombie is down and counted as the first kill.
            Assert.Equal(AIData.eAniState.DOWN, zombie.m_AIState.m_AniState);
            Assert.Equal(1, GameUI.Instance.m_Kills);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AGhostOverAnotherBuildingIsNotPlacedUntilItMovesOff()
        {
            Enter(skills: new[] { "Fence1", "Turret1" });
            Tap(Player.transform.position);
            Play.Run("click MainInventory/Build/Turret\nwait 0.1");
            Place(new Vector3(10, 0, -10));
            Play.Run("click MainInventory/Build/Wall\nwait 0.1");
            var wall = Object.FindObjectOfType<DragWalls>();
            // The wall's ghost lands on the turret placed at (10, 0, -10). Done leaves it stopped,
            // the panel stays open and m_TurretID stays at 1.
            Place(new Vector3(10, 0, -10));
            Assert.True(wall.m_IsBuildStop);
            Assert.True(Play.Shown("GameUI/Build_Panel"));
            Assert.Equal(1, Object.FindObjectOfType<Inven_UI>().m_TurretID);
            // Clicking Turret while the wall ghost is still pending builds no second turret.
            Play.Run("click MainInventory/Build/Turret\nwait 0.1");
            Assert.Single(Object.FindObjectsOfType<Turret_Normal>());
            // Moving to (10, 0, -20) clears the overlap; Done now places the wall and m_TurretID
            // goes from 1 to 2.
            Place(new Vector3(10, 0, -20));
            Assert.False(wall.m_IsBuildStop);
            Assert.False(Play.Shown("GameUI/Build_Panel"));
            Assert.Equal(2, Object.FindObjectOfType<Inven_UI>().m_TurretID);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheBombBuiltByASurvivorCountsDownAndBlastsEverythingInRangeThenTheResultOpens()
        {
            Enter();
            var survivors = Survivors;
            var bomb = Object.FindObjectOfType<Bombs>();
            Walk(survivors[0], new Vector3(-12, 0, 30), 6);
            Assert.False(Play.Shown("AreaManager/Area1/Bombs/Canvas/Bomb"));
            // Until gives the survivor up to 6 s more to build the bomb, and its canvas stays
            // hidden until then.
            Until(() => bomb.m_IsComplete, 6);
            Assert.True(bomb.m_IsComplete);
            Assert.True(Play.Shown("AreaManager/Area1/Bombs/Canvas/Bomb") && Play.Shown("AreaManager/Area1/Bombs/Warning"));
            // The count starts at 9. It shows 5 four seconds later, then 0 after 4.5 + 0.5 s more,
            // so 9 s in all from completion to the blast.
            Assert.Equal("9", Play.Text("AreaManager/Area1/Bombs/Canvas/Bomb"));

            // The builder runs off; as the count ends, a survivor and a zombie are near the bomb.
            Tap(new Vector3(-12, 0, 10));
            Play.Wait(4);
            Assert.Equal("5", Play.Text("AreaManager/Area1/Bombs/Canvas/Bomb"));
            Play.Wait(4.5f);
            var zombie = Object.FindObjectsOfType<Enemy>().First();
            // Just before the blast, a zombie at (-6, 0, 30) and the second survivor at (-15, 0,
            // 30) are warped close. The builder, sent to (-12, 0, 10), is not, and it survives.
            zombie.GetComponent<NavMeshAgent>().Warp(new Vector3(-6, 0, 30));
            survivors[1].GetComponent<NavMeshAgent>().Warp(new Vector3(-15, 0, 30));
            Play.Wait(0.5f);
            Assert.Equal("0", Play.Text("AreaManager/Area1/Bombs/Canvas/Bomb"));
            Assert.True(Play.Shown("AreaManager/Area1/Bombs/Boom"));
            Assert.True(zombie.m_AIState.m_HP <= 0);
            Assert.True(survivors[1].GetComponent<PlayerController>().m_bDie);
            Assert.False(survivors[0].GetComponent<PlayerController>().m_bDie);
            Assert.Equal("Mission Complete", Notice);
            // The notice comes with the blast, but the result panel opens only 1.2 s later.
            Assert.False(Play.Shown("GameUI/ResultPanel"));
            Play.Wait(1.2f);
            Assert.True(Play.Shown("GameUI/ResultPanel"));
            Play.Wait(3);
            Assert.True(bomb == null);
            Play.Wait(7.5f);
            // About 11.7 s after the blast (1.2 + 3 + 7.5), with no click, the game is back at the
            // map select.
            Assert.Equal("Scene_MapSelect", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WhenEverySurvivorHasReachedTheSafeZoneTheMissionIsComplete()
        {
            Enter();
            var survivors = Survivors;
            // A survivor is an NPC too and may wander off to its waypoints: the tap is repeated until it is in.
            void Rescue(Transform survivor, Vector3 to)
            {
                Tap(survivor.position);
                // Gives at most 20 taps, half a second apart, so 10 s per survivor; the loop ends
                // once the survivor is inside the safe zone.
                for (int i = 0; i < 20 && !survivor.GetComponent<PlayerController>().m_bInSafeZone; i++) { Tap(to); Play.Wait(0.5f); }
            }
            Rescue(survivors[0], new Vector3(0, 0, -40));
            Rescue(survivors[1], new Vector3(1, 0, -40));
            Assert.False(Play.Shown("GameUI/ResultPanel"));
            Assert.Equal("Safe Zone", Notice);
            // With two of three survivors in, the notice reads Safe Zone, the count is 2 and the
            // result stays closed; the third survivor completes the mission.
            Assert.Equal(2, Object.FindObjectOfType<ResultBrige>().m_Count);
            Rescue(survivors[2], new Vector3(-1, 0, -40));
            Assert.Equal("Mission Complete", Notice);
            Play.Wait(1.2f);
            Assert.True(Play.Shown("GameUI/ResultPanel"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void InAKitStageOnlyTheSurvivorCarryingTheKitFromTheMarkerEndsTheMission()
        {
            Enter(stage: 3);
            var player = Player;
            Walk(Survivors[1], new Vector3(0, 0, -40), 7);
            Walk(player.transform, new Vector3(0, 0, -40), 7);
            // In stage 3, reaching the safe zone without the kit counts nobody and finishes
            // nothing.
            Assert.Equal(0, Object.FindObjectOfType<ResultBrige>().m_Count);
            Assert.False(Object.FindObjectOfType<ResultBrige>().m_IsFinish);
            Walk(player.transform, new Vector3(25, 0, -10), 6);
            // The kit is picked up at (25, 0, -10). The spot (30, 0, -40) is outside the safe
            // zone, while (3, 0, -40) is inside and ends the mission.
            Assert.True(player.m_bSurvivalKit);
            Walk(player.transform, new Vector3(30, 0, -40), 6);
            Assert.False(player.m_bInSafeZone);
            Walk(player.transform, new Vector3(3, 0, -40), 5);
            Assert.Equal("Mission Complete", Notice);
            Play.Wait(1.2f);
            Assert.True(Play.Shown("GameUI/ResultPanel"));
            Assert.Empty(Engine.Errors);
        }

        // The result after the mission: grade, reward, saving, sharing and the exit.
        static void Finish(int chapter, int stage, int alerts)
        {
            Enter(chapter, stage);
            Tap(Player.transform.position);
            GameUI.Instance.SetAlert(alerts);
            Object.FindObjectOfType<ResultBrige>().Finish();
            // Selects the player, sets the alert count and calls Finish directly. The 2.2 s wait
            // passes the 1.2 s delay before the result panel opens.
            Play.Wait(2.2f);
        }

        [Fact]
        public void TheResultUnlocksTheNextStageGradesAndPaysTheRewardSharesAndExits()
        {
            Finish(1, 2, alerts: 2);
            // For stage 1-2, two alerts give grade S and 140 money. The save moves the cleared
            // stage to 1-3, and the entry 1_3 has m_IsClear set.
            Assert.Equal("S", Result("Reward/Reward_Panel/Grade/Text"));
            Assert.Equal("140", Result("Reward/Reward_Panel/Reward_Item/Money/Num"));
            Assert.Equal("2", Result("Result/Info/Alert_Info/Panel/Num"));
            var saved = Backend.Saved();
            Assert.Equal(("1", "3", "140"), (saved["ClearChapterID"], saved["ClearStageID"], saved["GameMoney"]));
            Assert.True(((StageInfo)PlayerStats.Instance.m_StageInfo["1_3"]).m_IsClear);

            Play.Run("click GameUI/ResultPanel/Button_Share");
            Assert.True(Play.Printed("[share] screenshot"));
            // The first share adds 1000 (140 to 1140); a second share adds nothing.
            Assert.Equal("1140", Backend.Saved()["GameMoney"]);
            Play.Run("click GameUI/ResultPanel/Button_Share");
            Assert.Equal("1140", Backend.Saved()["GameMoney"]);
            Play.Run("click GameUI/ResultPanel/Button_Exit\nwait 1");
            Assert.Equal("Scene_MapSelect", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void EachAlertPastTheMaximumDropsAGradeAndDividesTheReward()
        {
            Finish(1, 2, alerts: 4);
            // Four alerts give B, 46 money and 16 exp, while nine give D and 28 money.
            Assert.Equal(("B", "46", "16"), (Result("Reward/Reward_Panel/Grade/Text"), Result("Reward/Reward_Panel/Reward_Item/Money/Num"), Result("Reward/Reward_Panel/Reward_Item/Exp/Num")));
            Finish(1, 2, alerts: 9);
            Assert.Equal(("D", "28"), (Result("Reward/Reward_Panel/Grade/Text"), Result("Reward/Reward_Panel/Reward_Item/Money/Num")));
            // After the second run the saved money is 28, not 74, so the first run's 46 does not
            // carry over into it.
            Assert.Equal("28", Backend.Saved()["GameMoney"]);
        }

        [Fact]
        public void AnSWithoutKillsFromChapter3IsSSAndPaysDouble()
        {
            Finish(3, 3, alerts: 0);
            // Chapter 3, stage 3 with no alerts and no kills gives grade SS and 720 money, saved
            // as is.
            Assert.Equal(("SS", "720"), (Result("Reward/Reward_Panel/Grade/Text"), Result("Reward/Reward_Panel/Reward_Item/Money/Num")));
            Assert.Equal("720", Backend.Saved()["GameMoney"]);
        }

        [Fact]
        public void TheDoorOpensForThePlayerOnlyAndTheFogFollowsThePlayer()
        {
            Enter();
            var door = Play.Find("AreaManager/Area1/Doors/Door1").GetComponent<Animator>();
            Walk(Survivors[1], new Vector3(0, 0, -28), 5);
            // A survivor other than the player at the door leaves IsOpen false.
            Assert.False(door.GetBool("IsOpen"));
            Walk(Player.transform, new Vector3(2, 0, -27), 5);
            Assert.True(door.enabled && door.GetBool("IsOpen"));
            var fog = Play.Find("FogOfWarPlane").GetComponent<Renderer>().material;
            // The fog material's PlayerPosition follows the player's x and z at each stop, and the
            // door closes once the player walks away.
            Assert.Equal((2f, -27f), (fog.GetVector("PlayerPosition").x, fog.GetVector("PlayerPosition").z));
            Walk(Player.transform, new Vector3(10, 0, -10), 4);
            Assert.False(door.GetBool("IsOpen"));
            Assert.Equal((10f, -10f), (fog.GetVector("PlayerPosition").x, fog.GetVector("PlayerPosition").z));
            Assert.Empty(Engine.Errors);
        }
    }
}
