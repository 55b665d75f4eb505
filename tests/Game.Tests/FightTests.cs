// A stage: fighting, zombies, items, hiding, dying and continuing. Zombies, items and drops are
// random, so the tests pick what they need from what the stage holds, or try another seed.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game.Tests.Play;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>
    /// Most tests enter a stage through Play and drive it with taps and UI clicks. They read state
    /// straight from the scene objects and end by asserting that Engine.Errors is empty. The random
    /// parts of a stage are handled either by choosing among whatever the stage spawned or by
    /// retrying with later seeds.
    /// </summary>
    public class FightTests
    {
        // A returning player with the starter items equipped (and any skills learned in the skill
        // tree), in the stage that the map select's Play loads.
        static void Enter(int seed = 0, params string[] skills) => Play.EnterStage(1, 2, seed, skills);

        /// <summary>
        /// Every access looks the manager up again, so after a re-entered stage it points at the
        /// new scene's instance, not a destroyed one.
        /// </summary>
        static GameManager Game => Object.FindObjectOfType<GameManager>();
        /// <summary>
        /// Index 1 of the manager's transform list; the survivor-death test treats every entry
        /// after index 0 as an NPC survivor.
        /// </summary>
        static PlayerController Survivor => Game.m_ListTr[1].GetComponent<PlayerController>();
        /// <summary>
        /// Searched anew on each call, so zombies destroyed since the last call are gone from the
        /// result.
        /// </summary>
        static Enemy[] Zombies => Object.FindObjectsOfType<Enemy>();
        // A zombie up and about (a crawler lies in wait), the nearest to c.
        static Enemy Walker(Component c) => Zombies.Where(z => !z.m_Crawl).OrderBy(z => (z.transform.position - c.transform.position).magnitude).First();
        static RandomItem[] Items => Object.FindObjectsOfType<RandomItem>();
        /// <summary>
        /// Builds a nested path, e.g. Notice("Notice") reads
        /// "GameUI/Notice_Panel/Notice/Notice_Panel/UIPanel/Text", and Notice("InfoNotice") reads
        /// the same path under InfoNotice.
        /// </summary>
        static string Notice(string name) => Play.Text("GameUI/Notice_Panel/" + name + "/Notice_Panel/UIPanel/Text");
        static string Kills => Play.Text("GameUI/Kills/NumberText");
        /// <summary>
        /// Reads the HP bar (found even when inactive), not m_AIState.m_HP; the tests compare the
        /// bar against 1000 and the AI HP of NPC survivors against 300, so the two values are
        /// distinct.
        /// </summary>
        static int Hp(Component c) => c.GetComponentInChildren<EnmeyHpBar>(true).m_CurHp;
        /// <summary>
        /// weaponID is a child index under the Weapon object, matching the inventory slot that
        /// Press uses: 0 and 1 are guns and 2 is the knife (Press(2) sets m_IsKnife).
        /// </summary>
        static Gun Gun(Component c, int weaponID) => c.GetComponentInChildren<Weapon>(true).transform.GetChild(weaponID).GetComponent<Gun>();
        /// <summary>
        /// One flag per weapon child 0..2; e.g. after Press(1) it is {false, true, false}.
        /// </summary>
        static bool[] InHand(Component c) => Enumerable.Range(0, 3).Select(i => Gun(c, i).gameObject.activeSelf).ToArray();
        /// <summary>
        /// Only texts that are enabled and active in the hierarchy count, so hidden damage numbers
        /// or item labels are left out.
        /// </summary>
        static string[] Shown(Component c) => c.GetComponentsInChildren<Text>().Where(t => t.enabled && t.gameObject.activeInHierarchy).Select(t => t.text).ToArray();
        static void Select(Component c) => Tap(c.transform.position);
        static void Press(int slot) => Play.Run($"click MainInventory/Slots - Inventory/{slot}/Item");
        static void Click(string path) => Play.Run("click GameUI/" + path);

        /// <summary>
        /// Polls every 0.1 s of game time until done() holds or the time is up, then asserts done()
        /// once more so a timeout fails the test; the default of 30 s allows about 300 polls.
        /// </summary>
        static void Until(Func<bool> done, float seconds = 30)
        {
            for (float t = 0; t < seconds && !done(); t += 0.1f) Play.Wait(0.1f);
            Assert.True(done());
        }
        // Taps the point again and again (the target moves; a survivor that is an NPC too may wander).
        static void Walk(Func<Vector3> to, Func<bool> done)
        {
            // At most 300 taps spaced 0.1 s apart, about 30 s of play; to() is evaluated again
            // before each tap so a moving target is followed.
            for (int i = 0; i < 300 && !done(); i++) { Tap(to()); Play.Wait(0.1f); }
            Assert.True(done());
        }
        // The selected survivor goes that far in front of the zombie (behind it, when negative).
        static void Close(Enemy zombie, float ahead, Func<bool> done) => Walk(() => zombie.transform.position + zombie.transform.forward * ahead, done);
        /// <summary>
        /// Done when c is within 1 unit of the point 5 units behind the zombie; c − (z − forward·5)
        /// is c − z + forward·5.
        /// </summary>
        static void Behind(Enemy zombie, Component c) => Close(zombie, -5, () => (c.transform.position - zombie.transform.position + zombie.transform.forward * 5).magnitude < 1);
        static bool Down(Enemy z) => z.m_AIState.m_AniState == AIData.eAniState.DOWN;
        /// <summary>Enters with seeds 1, 2, ... until a zombie that matches is in the stage.</summary>
        static Enemy Seek(Action<int> enter, Func<Enemy, bool> match)
        {
            // The loop has no upper bound: it re-enters the stage with each seed and never returns
            // if no seed ever spawns a match.
            for (int seed = 1; ; seed++)
            {
                enter(seed);
                var zombie = Zombies.FirstOrDefault(match);
                if (zombie != null) return zombie;
            }
        }

        [Fact]
        public void ShootingAZombieHurtsItAndItsKillIsCountedAndItsBodyGoes()
        {
            // Slot 0's gun starts with 30 bullets; the walk ends at the first HP drop, so at least
            // one shot has been fired.
            Enter();
            var player = Player;
            Select(player);
            Press(0);
            var gun = Gun(player, 0);
            Assert.Same(gun, WeaponMgr.Instance.m_CurGun);
            var zombie = Walker(player);
            var bar = zombie.GetComponentInChildren<EnmeyHpBar>(true);
            float hp = zombie.m_AIState.m_HP;
            Walk(() => zombie.transform.position, () => zombie.m_AIState.m_HP < hp);
            Assert.True(gun.m_CurBulletNum < 30);
            Assert.True(bar.gameObject.activeSelf && bar.m_CurHp < bar.m_MaxHp && bar.transform.Find("Fill_Image").GetComponent<Image>().fillAmount < 1);
            // Floating damage numbers are shown with a decimal point, which is what identifies
            // them among the zombie's texts.
            Assert.Contains(Shown(zombie.transform.Find("DamageNumber")), t => t.Contains("."));
            Walk(() => zombie.transform.position, () => Down(zombie));
            // The tuple checks both HUD values at once: 1 kill and 2 zombies left.
            Assert.Equal(("1", "2"), (Kills, Hud("Zombie")));
            Play.Wait(5.1f);
            // The check relies on Unity's overloaded ==, under which a destroyed object compares
            // equal to null; the body goes within 5.1 s of the kill.
            Assert.True(zombie == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheBloodOfABigZombieShotDownGoesBackToThePool()
        {
            // Stage 3-1 is re-entered with seeds 1, 2, ... until a standing tyrant is present.
            var tyrant = Seek(seed => Play.EnterStage(3, 1, seed), z => z.m_AIState.m_Type == AIData.eType.TYRANT_ZOMBIE && !z.m_Crawl);
            Select(Player);
            Press(1);
            // More hits than the pool holds come within the five seconds a decal lies.
            Walk(() => tyrant.transform.position, () => Down(tyrant));
            // The pooled decals are taken while the tyrant is down, so the same objects can be
            // checked after they expire.
            var blood = Play.Find("ObjectPoolMgr").transform.Cast<Transform>().Select(t => t.gameObject).Where(b => b.name.StartsWith("Blood")).ToArray();
            // More than 30 Blood7_4 decals are active at once.
            Assert.True(blood.Count(b => b.activeSelf && b.name.StartsWith("Blood7_4")) > 30);
            Play.Wait(5.1f);
            // After the 5 s lifetime every pooled blood object is inactive again.
            Assert.DoesNotContain(blood, b => b.activeSelf);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WhatAKilledZombieDropsLiesWhereItFellUntilItsTime()
        {
            GameObject drop = null;
            // At most seeds 1..29 are tried; if none drops anything, drop stays null and the
            // assertion after the loop fails.
            for (int seed = 1; drop == null && seed < 30; seed++)
            {
                Enter(seed);
                var zombie = Walker(Player);
                Select(Player);
                Press(1);
                Walk(() => zombie.transform.position, () => Down(zombie));
                drop = Engine.Roots().FirstOrDefault(r => r.name == "DropItem");
                // The drop lies exactly where the zombie stood when it went down.
                if (drop != null) Assert.Equal(zombie.transform.position, drop.GetComponentInChildren<RandomItem>().transform.position);
            }
            // 29 s after the kill the drop still holds its item and 1.1 s later it is destroyed,
            // so its lifetime ends between 29 and 30.1 s.
            Play.Wait(29);
            Assert.True(drop != null && drop.transform.childCount == 1);
            Play.Wait(1.1f);
            Assert.True(drop == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AKnifeFromBehindTakesAChargeAndKillsTheZombie()
        {
            Enter();
            var player = Player;
            Select(player);
            // Slot 2 is the knife; its charge count starts at 3, as the next test shows.
            Press(2);
            var zombie = Walker(player);
            Behind(zombie, player);
            Tap(zombie.transform.position);
            Until(() => zombie.m_AIState.m_AniState == AIData.eAniState.ASSASSINATION, 3);
            // The assassination used one of the 3 charges.
            Assert.Equal(2, Gun(player, 2).m_CurBulletNum);
            Until(() => Kills == "1", 3);
            Assert.Equal("2", Hud("Zombie"));
            Play.Wait(1);
            // m_Assassination is cleared within a second of the kill.
            Assert.False(player.m_Assassination);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void AZombieThatSawYouCannotBeKnifed()
        {
            Enter();
            var player = Player;
            Select(player);
            Press(2);
            var zombie = Walker(player);
            // Standing 6 units ahead, the player is seen; the zombie takes the player as its
            // target before the knife closes in.
            Close(zombie, 6, () => zombie.m_AIState.m_Target == player.transform);
            Walk(() => zombie.transform.position, () => (zombie.transform.position - player.transform.position).magnitude < 2);
            Assert.Same(zombie.transform, Object.FindObjectOfType<TargetPoint>().m_EnemyTrans);
            Play.Wait(1);
            // All 3 charges remain: a zombie that has the player as its target is not
            // assassinated.
            Assert.Equal(3, Gun(player, 2).m_CurBulletNum);
            Assert.NotEqual(AIData.eAniState.ASSASSINATION, zombie.m_AIState.m_AniState);
        }

        [Fact]
        public void ZombiesPatrolNoticeAlertTheirNeighboursChaseAndHit()
        {
            Enter();
            var player = Player;
            var patrol = Walker(player);
            // Waits until the patrol walks; its NavMeshAgent destination is then one of the
            // waypoint children of m_Tr.
            Until(() => patrol.m_AIState.m_AniState == AIData.eAniState.WALK);
            Assert.Contains(patrol.m_Tr.Cast<Transform>(), w => w.position == patrol.GetComponent<NavMeshAgent>().destination);
            // After the countdown the waves come one behind the other.
            Play.Wait(66);
            Select(player);
            // Sends the player to a fixed point among the zombies once the waves are out.
            Tap(new Vector3(2, 0, 30));
            Until(() => Hud("Alert") == "1");
            // m_AlertZombieNum above 1 shows that the zombie that noticed the player alerted
            // others near it.
            Assert.True(AIAction.m_AlertZombieNum > 1, "alerted " + AIAction.m_AlertZombieNum);
            var chasers = Zombies.Where(z => z.m_AIState.m_Target == player.transform).ToArray();
            Assert.True(chasers.Length > 1);
            // The player's HP bar starts at 1000, so any drop means a hit landed.
            Until(() => Hp(player) < 1000);
            Assert.Contains(chasers, z => z.m_AIState.m_AniState == AIData.eAniState.ATTACK);
            Assert.Contains(Shown(player.transform.Find("DamageNumber")), t => t.Contains("."));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASurvivorNotSelectedShootsTheZombieThatComesForIt()
        {
            Enter();
            var survivor = Survivor;
            Select(survivor);
            Press(0);
            var zombie = Walker(survivor);
            float hp = zombie.m_AIState.m_HP;
            // The survivor is selected and armed with slot 0, then walked 8 units ahead of the
            // zombie until it becomes the target.
            Close(zombie, 8, () => zombie.m_AIState.m_Target == survivor.transform);
            Select(Player);
            // After the player is selected again, the survivor's active state is Null; what
            // follows is its own reaction.
            Assert.Equal(PlayerController.eActiveState.Null, survivor.m_ActiveState);
            Until(() => zombie.m_AIState.m_HP < hp, 10);
            Assert.True(Gun(survivor, 0).m_CurBulletNum < 30);
            // The survivor's AttackSensor holds the approaching zombie as its enemy.
            Assert.Same(zombie.transform, survivor.GetComponentInChildren<AttackSensor>().m_Enemy);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void TheDeadPlayerContinuesForGoldAtARisingPriceOrLeaves()
        {
            Enter();
            var player = Player;
            var zombie = Walker(player);
            Select(player);
            // No weapon is pressed, so the player only stands 5 units ahead and waits up to 60 s
            // to be killed.
            Close(zombie, 5, () => zombie.m_AIState.m_Target == player.transform);
            Until(() => player.m_bDie, 60);
            Assert.Equal(("2", "The survivor died."), (Hud("Survivor"), Notice("Notice")));
            Assert.True(Play.Shown("GameUI/Continue_Panel") && !Play.Shown("MainInventory"));
            // The first continue costs 0 gold.
            Assert.Equal("0  Gold", Play.Text("GameUI/Continue_Panel/Panel/Panel_Money/money"));
            Click("Continue_Panel/Panel/Button_Yes");
            Assert.False(player.m_bDie);
            // Continuing restores the HP bar to 1000.
            Assert.Equal(1000, Hp(player));
            Play.Wait(1.1f);
            // A second later the HUD reads 3 survivors and the manager lists 4 transforms.
            Assert.Equal(("3", 4), (Hud("Survivor"), Game.m_ListTr.Count));
            Assert.False(Play.Shown("GameUI/Continue_Panel"));
            Assert.True(Play.Shown("MainInventory"));
            // A continued game starts disguised; HideOff turns the player back.
            Assert.Equal("TAG_HIDEZOMBIE", player.tag);
            Click("HideOff_Button");
            Assert.Equal("TAG_PLAYER", player.tag);
            // Back as TAG_PLAYER, the zombies can kill the player again.
            Until(() => player.m_bDie, 90);
            // The second continue costs 1000 gold; pressing Yes at that price leaves the player
            // dead, and No returns to map select within 1.5 s.
            Assert.Equal("1000  Gold", Play.Text("GameUI/Continue_Panel/Panel/Panel_Money/money"));
            Click("Continue_Panel/Panel/Button_Yes");
            Assert.True(player.m_bDie);
            Click("Continue_Panel/Panel/Button_No");
            Play.Wait(1.5f);
            Assert.Equal("Scene_MapSelect", Play.Scene);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void WalkingIntoAnItemGivesItToWhoeverTouchedItAndShowsIt()
        {
            Enter();
            var (player, survivor) = (Player, Survivor);
            // Single throws unless exactly one item sits under Bonus1.
            var tool = Items.Single(i => i.transform.parent.name == "Bonus1");
            Select(player);
            // The walk ends once either the Craft or the Electronics counter has left 0.
            Walk(() => tool.transform.position, () => Hud("Craft") != "0" || Hud("Electronics") != "0");
            Assert.Contains(Shown(tool), t => t == "Craft" || t == "Electronics");
            // Taken once: a survivor stepping on it before it goes gets nothing more.
            string got = Hud("Craft") + Hud("Electronics");
            // Warp puts the survivor onto the spot at once instead of walking it there.
            Survivor.GetComponent<NavMeshAgent>().Warp(tool.transform.position);
            Play.Wait(0.5f);
            Assert.Equal(got, Hud("Craft") + Hud("Electronics"));
            Play.Wait(1.6f);
            // The taken item is destroyed about 2.1 s after the pickup was seen.
            Assert.True(tool == null);

            // A survivor takes the next item that comes: ammo goes into its own guns.
            Until(() => Items.Any());
            var item = Items.First();
            var type = item.m_ItemType;
            Select(survivor);
            string money = Hud("Money"), craft = Hud("Craft") + Hud("Electronics");
            // The walk ends when the item is gone or its Animator has been enabled.
            Walk(() => item.transform.position, () => item == null || item.GetComponent<Animator>().enabled);
            // Ammo raises the survivor's slot-0 gun above its starting 30.
            if (type == ItemType.UFPS_Ammo) Assert.True(Gun(survivor, 0).m_CurBulletNum > 30);
            if (type == ItemType.UFPS_Money) Assert.NotEqual(money, Hud("Money"));
            if (type == ItemType.UFPS_Fence_Material) Assert.NotEqual(craft, Hud("Craft") + Hud("Electronics"));
            // The player's gun is still at 30, so the ammo went only to the survivor who touched
            // it.
            Assert.Equal(30, Gun(player, 0).m_CurBulletNum);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void PressingAGunOrTheKnifePutsItInTheSelectedSurvivorsHand()
        {
            Enter();
            var (player, survivor) = (Player, Survivor);
            var slots = Play.Find("MainInventory/Slots - Inventory").transform;
            // Child 4 of each slot's item is the marker shown for the weapon in hand.
            bool[] Marked() => Enumerable.Range(0, 3).Select(i => slots.GetChild(i).GetChild(0).GetChild(4).gameObject.activeSelf).ToArray();
            Select(player);
            Press(1);
            Assert.Equal(new[] { false, true, false }, InHand(player));
            Assert.Equal(new[] { false, true, false }, Marked());
            Assert.Same(Gun(player, 1), WeaponMgr.Instance.m_CurGun);
            Play.Run("send GameManager OnClickCameraButton");
            // After the camera button message, Press(2) arms the survivor rather than the player.
            Press(2);
            Assert.Equal(new[] { false, false, true }, InHand(survivor));
            Assert.Equal(new[] { false, false, true }, Marked());
            Assert.True(WeaponMgr.Instance.m_IsKnife);
            // Each survivor keeps its own weapon, and the slot markers follow whoever is selected.
            Select(player);
            Assert.Equal(new[] { false, true, false }, InHand(player));
            Assert.Equal(new[] { false, true, false }, Marked());
            Select(survivor);
            Assert.Equal(new[] { false, false, true }, Marked());
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void StandingInAMeltyZombiesHideSpotDisguisesThePlayerFor25Seconds()
        {
            // The Hide skill is learned on each try; seeds are retried until a melty zombie is
            // present.
            var melty = Seek(seed => Enter(seed, "Hide"), z => z.m_AIState.m_Type == AIData.eType.MELTY_ZOMBIE);
            var player = Player;
            var spot = melty.transform.Find("Hide").gameObject;
            Select(player);
            Press(2);
            Behind(melty, player);
            Tap(melty.transform.position);
            // Knifing the melty zombie from behind shows its Hide spot within 3 s.
            Until(() => spot.activeSelf, 3);
            Until(() => player.tag == "TAG_HIDEZOMBIE", 5);
            // Once the player is disguised, the spot is hidden again and the melty zombie model
            // shows on the player.
            Assert.False(spot.activeSelf);
            Assert.True(player.transform.Find("Model/low melty zombie").gameObject.activeSelf);
            Assert.True(Play.Shown("GameUI/HideOff_Button"));
            Play.Wait(1);
            // One second into the 25 s disguise, the counter text begins with "Hide Time : 2".
            Assert.StartsWith("Hide Time : 2", Notice("InfoNotice"));
            Play.Wait(24.5f);
            // About 25.5 s after the disguise began, the player is TAG_PLAYER again and the
            // HideOff button is hidden.
            Assert.Equal("TAG_PLAYER", player.tag);
            Assert.False(Play.Shown("GameUI/HideOff_Button"));
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void ASurvivorAMeltyZombieSpitsToDeathLeavesTheTeamOnce()
        {
            // The Hide skill is not learned here, and the melty zombie must be standing so that it
            // can attack.
            var melty = Seek(seed => Enter(seed), z => z.m_AIState.m_Type == AIData.eType.MELTY_ZOMBIE && !z.m_Crawl);
            var survivor = Survivor.GetComponent<NPC>();
            Select(survivor);
            Close(melty, 5, () => survivor.m_AIState.m_HP <= 0 || Hp(survivor) <= 0);
            // Five hits of 60 take the NPC's AI HP from 300 to exactly 0.
            Assert.Equal(300 - 5 * 60, survivor.m_AIState.m_HP);
            Assert.False(Game.m_ListTr.Contains(survivor.transform));
            Assert.Equal("2", Hud("Survivor"));
            // A dying survivor, unlike the player, brings up no continue panel.
            Assert.False(Play.Shown("GameUI/Continue_Panel"));
            Play.Wait(5.1f);
            Assert.True(survivor == null);
            Assert.Empty(Engine.Errors);
        }

        [Fact]
        public void SurvivorsHitByAZombieLoseHpAndDieAndWithNoneLeftNoSurvivorsShows()
        {
            Enter();
            var zombie = Walker(Survivor);
            // ToArray copies the survivors first, because each death removes a transform from
            // m_ListTr during the loop.
            foreach (var survivor in Game.m_ListTr.Skip(1).Select(t => t.GetComponent<NPC>()).ToArray())
            {
                Select(survivor);
                // Standing 1.5 units in front of the zombie, the survivor is hit until its AI HP
                // drops below 300.
                Close(zombie, 1.5f, () => survivor.m_AIState.m_HP < 300);
                Assert.Equal("Survivor: We are under attack!", Notice("Notice"));
                Assert.True(Hp(survivor) < 1000);
                Close(zombie, 1.5f, () => survivor.m_AIState.m_HP <= 0);
                Assert.False(Game.m_ListTr.Contains(survivor.transform));
                Play.Wait(5.1f);
                Assert.True(survivor == null);
            }
            Assert.Equal("1", Hud("Survivor"));
            var player = Player;
            Select(player);
            Close(zombie, 1.5f, () => player.m_bDie);
            // A short wait lets the HUD and the notice update after the player's death.
            Play.Wait(0.3f);
            Assert.Equal(("0", "No survivors"), (Hud("Survivor"), Notice("Notice")));
            Assert.True(Play.Shown("GameUI/Continue_Panel"));
            Assert.Empty(Engine.Errors);
        }
    }
}
