// The stages Stage{chapter}_{stage}: one builder for all, with what the in-game scripts look up.
// The map is a flat ground (layer Land, the touch catcher); one area a stage, whose values grow
// with the chapter; the player starts at one of Point1..3 near the middle, survivors beside it,
// patrolling zombies further out and the timed waves from the far end. Art is blank.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandardAssets.Cameras;

namespace Host
{
    /// <summary>
    /// Each helper finds objects that an earlier step made, by name, tag or type, so the calls in
    /// Build must keep their order.
    /// </summary>
    public static class StageScene
    {
        /// <summary>
        /// The order matters. Inventory runs before Mission, which looks up Inven_UI. GameUI runs
        /// before Mission, which reaches Build_Panel and ResultPanel. Areas runs before Mission,
        /// which reads Area1 and its AreaInfo. GameManager is created before its HideOff listener
        /// is bound.
        /// </summary>
        public static void Build(int chapter, int stage)
        {
            Kit.SoundMgr();
            Kit.EventSystem();
            var rig = Kit.Obj("MultipurposeCameraRig");
            var cam = Kit.MainCamera();
            // With worldPositionStays false, the camera keeps its local position and rotation, so
            // it sits at the rig's origin and moves with the rig.
            cam.transform.SetParent(rig.transform, false);
            // Taps go to the ground and the survivors; a tap on a zombie reaches the ground under it.
            cam.gameObject.Add<PhysicsRaycaster>(r => r.eventMask = LayerMask.GetMask("Land", "Player", "People"));
            // AutoCam moves the rig to its target's position every LateUpdate once a target is
            // set, and the camera moves with it.
            rig.Add<AutoCam>();

            var ctrl = Kit.Obj("ControllerManager").Tagged("TAG_CTRLMGR").Add<ControllerManager>();
            // The box is centred at y = -0.55 and is 1 unit tall, so its top surface lies at y =
            // -0.05, just under the points placed at y = 0.
            var ground = Kit.Obj("Ground").Layer("Land").At(0, -0.55f, 0);
            ground.Add<BoxCollider>(c => c.size = new Vector3(200, 1, 200));
            var down = new EventTrigger.Entry { eventID = EventTriggerType.PointerDown };
            // A pointer-down on the ground box calls the controller's OnClickDown.
            down.callback.AddPersistentListener(ctrl, "OnClickDown");
            ground.Add<EventTrigger>().triggers.Add(down);
            // Point1, Point2 and Point3 sit at x = -4, 0 and 4 on the line z = 0.
            for (int i = 1; i <= 3; i++) Kit.Obj("Point" + i).At(-4 + 4 * (i - 1), 0, 0);

            GameUI();
            // Ignore Raycast is not in the raycaster's mask, so taps pass through this trigger
            // sphere to the ground below.
            var ui = Kit.Obj("UI/TargetPoint").Layer("Ignore Raycast");
            ui.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 1; });
            Kit.Text(ui, "Move/Canvas/Text");
            ui.Add<TargetPoint>();
            Kit.Obj("WeaponMgr").Add<WeaponMgr>();
            Kit.Obj("PlayerEventTrigger").Add<PlayerEventTrigger>();
            Inventory();
            var map = Kit.Obj("KGFMapSystem").Tagged("TAG_MINIMAP");
            map.Add<KGFMapSystem>();
            map.Add<Animator>();
            // An alpha of 0 makes the minimap's canvas image fully transparent.
            Kit.Image(map, "Canvas/Image").color = new Color(0, 0, 0, 0);
            Theater();
            Kit.Obj("GameManager").Add<GameManager>();
            // HideOff turns the disguised player back.
            Kit.Button(GameObject.FindGameObjectWithTag("TAG_GAMEUI"), "HideOff_Button").onClick.AddPersistentListener(Object.FindObjectOfType<GameManager>(), "OnClickHideOff");
            Areas(chapter, stage);
            Mission(stage);
            Kit.Obj("ObjectPoolMgr").Add<ObjectPoolMgr>(p =>
            {
                // These are the pool's counts for each zombie kind and for survivors.
                p.m_ZombieNum = 6; p.m_MeltyZombieNum = 2; p.m_ReaperZombieNum = 1; p.m_TyrantZombieNum = 1; p.m_SuvivorNum = 3;
            });
            // The tutorial steps are built last, after GameUI has made Tutorail_Panel and its Data
            // child.
            TutorialSteps.Build(chapter, stage);
        }

        // What ends a stage and what the survivors build: the wall and turret buttons with their
        // items and the build panel's buttons (Inven_UI), the area's bomb, the safe zone AllClear
        // (every third stage needs the survival kit from the marker), the result panel, a door on
        // the way to the safe zone and the fog of war, which follows the camera's survivor.
        static void Mission(int stage)
        {
            // This returns the Inven_UI added in Inventory(), so Mission must run after it.
            var invenUI = Object.FindObjectOfType<Inven_UI>();
            foreach (var item in new[] { BuildPrefabs.WallItem(), BuildPrefabs.TurretItem() })
            {
                var button = Kit.Button(invenUI.gameObject, "Build/" + item.itemName);
                button.gameObject.Layer("InvenUI");
                // Persistent listeners run in the order they were added. runItem runs first and
                // may hand this ConsumeItem to the build panel; then the create handler below
                // runs.
                button.onClick.AddPersistentListener(button.gameObject.Add<ConsumeItem>(c => c.item = item), "runItem");
                // An item named "Wall" binds OnClickCreateWall and any other item binds
                // OnClickCreateTurret. The item name is passed as the argument.
                button.onClick.AddPersistentListener(invenUI, item.itemName == "Wall" ? "OnClickCreateWall" : "OnClickCreateTurret", item.itemName);
            }
            // GameObject.Find cannot see inactive objects, and Build_Panel was switched off in
            // GameUI, so it is reached through transform.Find on the active GameUI.
            var panel = GameObject.Find("GameUI").transform.Find("Build_Panel").gameObject;
            foreach (var name in new[] { "Rotation", "Done", "Cancel" })
            {
                var button = Kit.Button(panel, "Button_" + name);
                button.gameObject.Layer("InvenUI");
                // Rotation maps to OnClickRoation, Done to OnClickDone, and anything else (Cancel)
                // to OnClickCancle.
                button.onClick.AddPersistentListener(invenUI, name == "Rotation" ? "OnClickRoation" : name == "Done" ? "OnClickDone" : "OnClickCancle");
            }

            // This looks up the Area1 that Areas() built under AreaManager.
            var area = GameObject.Find("AreaManager").transform.Find("Area1").gameObject;
            var bomb = Kit.Obj("Bombs", area).At(-12, 0, 30).Tagged("TAG_BOMBS").Layer("Ignore Raycast");
            bomb.Add<BoxCollider>(c => { c.center = new Vector3(0, 2, 0); c.size = new Vector3(4, 4, 4); });
            // No center or size is set, so the obstacle keeps its defaults: agents are blocked
            // from a 1×1 square around the bomb, widened by their radius, not from the 4×4
            // collider.
            bomb.Add<NavMeshObstacle>();
            // The countdown text starts at "9", hidden, and its object is switched off.
            var count = Kit.Text(bomb, "Canvas/Bomb", "9");
            count.enabled = false;
            count.gameObject.Off().Add<Animator>();
            Kit.Obj("Warning", bomb).Off();
            var boom = Kit.Obj("Boom", bomb).Off();
            boom.Add<ParticleSystem>();
            BuildPrefabs.Progress(bomb, bomb.Add<Bombs>(b => { b.m_ProgressSpeed = 20; b.m_CountObj = count.gameObject; b.m_BoomObj = boom; }));
            var marker = Kit.Obj("Target", area).At(25, 0, -10).Layer("Ignore Raycast");
            marker.Add<BoxCollider>(c => { c.isTrigger = true; c.center = new Vector3(0, 2, 0); c.size = new Vector3(3, 4, 3); });
            marker.Add<AudioSource>();
            marker.Add<Target>();
            // The door stands at z = -28, between the start near z = 0 and AllClear at z = -40.
            var door = Kit.Obj("Doors/Door1", area).At(0, 0, -28).Layer("Ignore Raycast");
            door.Add<BoxCollider>(c => { c.isTrigger = true; c.center = new Vector3(0, 2, 0); c.size = new Vector3(6, 4, 6); });
            // A disabled Animator sends no clip events until it is enabled.
            door.Add<Animator>(a => a.enabled = false);
            door.Add<DoorAnimation>();

            // AllClear sits at (0, 0, -40), the same spot as the area's SafeZone, but it is not a
            // child of the area.
            var allClear = Kit.Obj("AllClear").At(0, 0, -40).Layer("Ignore Raycast");
            allClear.Add<BoxCollider>(c => { c.isTrigger = true; c.center = new Vector3(0, 2, 0); c.size = new Vector3(10, 4, 10); });
            // The survival kit is needed when stage % 3 == 0, so stages 3, 6 and 9 need it, and so
            // does stage 0.
            allClear.Add<ResultBrige>(r => r.m_IsSurvivalKit = stage % 3 == 0);
            var result = GameObject.Find("GameUI").transform.Find("ResultPanel").gameObject;
            Kit.Text(result, "Reward/Reward_Panel/Grade/Text");
            Kit.Text(result, "Reward/Reward_Panel/Reward_Item/Money/Num", "0");
            Kit.Text(result, "Reward/Reward_Panel/Reward_Item/Exp/Num", "0");
            Kit.Text(result, "Result/Info/Alert_Info/Panel/Num", "0");
            Kit.Text(result, "Result/Info/Time_Info/Panel/Num", "0:00");
            var info = area.GetComponent<AreaInfo>();
            // Money, Exp and TimeMax come from the AreaInfo set in Areas. For chapter 2, stage 5,
            // that gives 300 gold, 100 exp and 60 seconds.
            result.Add<ResultData>(d => { d.m_Money = info.m_RewardGold; d.m_Exp = info.m_RewardExp; d.m_AlertMax = 2; d.m_TimeMax = info.m_Timer; d.m_TimeGrade = 0.8f; });
            // About one second after IsOpen turns true, OnEventOpend is sent. If IsOpen went false
            // in the meantime, the event is dropped.
            result.Add<Animator>().AddClipEvent("IsOpen", 1, "OnEventOpend");
            var ui = result.Add<ResultUI>();
            // Each tuple gives the button's name, its label and the ResultUI method it calls.
            foreach (var (name, label, method) in new[] { ("Button_Exit", "Exit", "OnClickExit"), ("Button_Share", "Share +1000 Gold", "OnClickImpressing") })
            {
                var button = Kit.Button(result, name);
                Kit.Text(button.gameObject, "Text", label);
                button.onClick.AddPersistentListener(ui, method);
            }

            var fog = Kit.Obj("FogOfWarPlane").At(0, 6, 0);
            // The plane is scaled 200 × 200 to cover the 200 × 200 ground, and it sits 6 units
            // above it.
            fog.transform.localScale = new Vector3(200, 1, 200);
            fog.Add<MeshRenderer>(r => r.sharedMaterial = new Material { name = "FogOfWar" });
            // The rig is found by its name, MultipurposeCameraRig, given in Build.
            GameObject.Find("MultipurposeCameraRig").Add<FogOfWar>();
        }

        // The HUD (tag TAG_GAMEUI): counters, kills, notices, timer and the panels the scripts open.
        static void GameUI()
        {
            var ui = Kit.Obj("GameUI").Tagged("TAG_GAMEUI");
            ui.Add<Canvas>();
            // Each of the seven counters gets an Icon image and a Text that starts at "0".
            foreach (var icon in new[] { "Zombie", "Alert", "MoveCount", "Money", "Survivor", "Electronics", "Craft" })
            {
                Kit.Image(ui, "GameUIPanel/" + icon + "/Icon");
                Kit.Text(ui, "GameUIPanel/" + icon + "/Text", "0");
            }
            Kit.Obj("Kills", ui).Add<Animator>();
            Kit.Text(ui, "Kills/NumberText", "0");
            Notice<Notice>(ui, "Notice", "Notice_Panel/UIPanel");
            Notice<InfoNotice>(ui, "InfoNotice", "Notice_Panel/UIPanel");
            var reward = Kit.Obj("Notice_Panel/Reward", ui);
            foreach (var item in new[] { "Reward_Survivor", "Reward_Gold", "Reward_Exp" })
                Kit.Text(reward, "Reward_Panel/Reward/" + item + "/Item/Number").transform.parent.parent.gameObject.Off();
            Notice<RewardNotice>(ui, "Reward", "Reward_Panel");
            var time = Kit.Obj("TimePanel", ui);
            time.Add<Timer>(t => t.m_TextObj = Kit.Text(time, "Text_Time").gameObject);
            // The text's parent, Exit_Panel, is switched off.
            Kit.Text(ui, "Exit_Panel/Text", "Exit the stage?").transform.parent.gameObject.Off();
            // These four panels start hidden. This is why Mission reaches Build_Panel and
            // ResultPanel through transform.Find.
            foreach (var panel in new[] { "Continue_Panel", "HideOff_Button", "Build_Panel", "ResultPanel" }) Kit.Obj(panel, ui).Off();
            // Continue: the price (or the revenant) with its icon, Yes and No; Yes fades it out.
            var cont = Kit.Obj("Continue_Panel", ui);
            Kit.Image(cont, "Panel/Panel_Money/Icon");
            Kit.Text(cont, "Panel/Panel_Money/money");
            var ask = cont.Add<Continue>(c => { c.m_GoldIcon = new Sprite { name = "Gold" }; c.m_Death = new Sprite { name = "Death" }; });
            // One second after the FadeIn trigger is set, OnAnimationEvent is sent to the panel.
            cont.Add<Animator>().AddClipEvent("FadeIn", 1, "OnAnimationEvent");
            Kit.Button(cont, "Panel/Button_Yes").onClick.AddPersistentListener(ask, "OnYesButton");
            Kit.Button(cont, "Panel/Button_No").onClick.AddPersistentListener(ask, "OnNoButton");
            Kit.Obj("Theater_Panel", ui).Off().Add<Animator>();
            Kit.Obj("MiniMap_Button", ui).Add<MiniMap>();
            // global:: selects the top-level GameUI type rather than this class's GameUI method.
            ui.Add<global::GameUI>();

            // The tutorial panel, off: a tutorial stage carries its lesson steps under Data.
            var tutorial = Kit.Obj("Tutorail_Panel", ui).Off();
            Kit.Text(tutorial, "Image/Title/Text");
            Kit.Text(tutorial, "Image/BodyText");
            Kit.Button(tutorial, "Image/Next_Button");
            Kit.Image(tutorial, "CoverImage");
            Kit.Obj("Data", tutorial);
            tutorial.Add<Animator>();
            tutorial.Add<Tutorial>();
        }

        // A notice hides itself when it wakes; its animator and text sit on the panel below it.
        static void Notice<T>(GameObject ui, string name, string panel) where T : Notice
        {
            var notice = Kit.Obj("Notice_Panel/" + name, ui);
            Kit.Obj(panel, notice).Add<Animator>();
            // The text sits under the same panel path that carries the Animator.
            Kit.Text(notice, panel + "/Text");
            notice.Add<T>();
        }

        // The inventory (tag MainInventory): six slots that show the equipped items.
        static void Inventory()
        {
            var inven = Kit.Obj("MainInventory").Tagged("MainInventory");
            var slots = Kit.Obj("Slots - Inventory", inven);
            // This makes six slots named "0" to "5". addItemToInventory fills the first one with
            // no child, and ItemRefresh reads a slot by its index.
            for (int i = 0; i < 6; i++) Kit.Obj(i.ToString(), slots);
            // SlotContainer is the slots object above, whose six children are the slots.
            inven.Add<global::Inventory>(v => { v.SlotContainer = slots; v.prefabItem = ItemPrefabs.InventoryItem(); });
            inven.Add<Inven_UI>();
        }

        // The area cutscenes: Area/Area<n>, each with its camera and animated object.
        static void Theater()
        {
            var theater = Kit.Obj("TheaterMgr");
            var area = Kit.Obj("Area/Area1", theater);
            // The cutscene camera starts off.
            Kit.Obj("TheaterCamera", area).Off().Add<Camera>();
            Kit.Obj("Theater_Object", area).Add<Animator>(a => a.enabled = false);
            Kit.Obj("Area", theater).Add<AreaTheater>();
            theater.Add<TheaterMgr>();
        }

        // The area manager (tag TAG_AREAMANAGER) and its one area.
        static void Areas(int chapter, int stage)
        {
            var mgr = Kit.Obj("AreaManager").Tagged("TAG_AREAMANAGER");
            var area = Kit.Obj("Area1", mgr);
            var safe = Kit.Obj("SafeZone", area).At(0, 0, -40);
            // WayPoint0, WayPoint1 and WayPoint2 sit at x = -5, 0 and 5 on z = -40.
            for (int i = 0; i < 3; i++) Kit.Obj("WayPoint" + i, safe).At(-5 + 5 * i, 0, -40);
            safe.Add<SafeZone>();

            // Respawn_Enemy: Pos0 is where the timed waves come from, Pos1..3 patrol their waypoints.
            var enemyPos = new[] { new Vector3(0, 0, 60), new Vector3(35, 0, 30), new Vector3(-35, 0, 30), new Vector3(0, 0, 45) };
            for (int i = 0; i < enemyPos.Length; i++)
            {
                var pos = Kit.Obj("Respawn_Enemy/Pos" + i, area);
                pos.transform.position = enemyPos[i];
                // The offsets for w = 1, 2, 3 are (-6, 0, 4), (0, 0, 0) and (6, 0, 4). For Pos0 at
                // (0, 0, 60), that gives (-6, 0, 64), (0, 0, 60) and (6, 0, 64).
                for (int w = 1; w <= 3; w++) Kit.Obj("WayPoint" + w, pos).transform.position = enemyPos[i] + new Vector3(6 * (w - 2), 0, 4 * (w % 2));
            }
            // Respawn_NPC: Pos2000..2004 beside the start, each with the two waypoints a survivor flees to.
            for (int i = 0; i < 5; i++)
            {
                // Pos2000 to Pos2004 sit at x = -8, -4, 0, 4 and 8 on z = 6. Each has waypoints
                // straight behind it at z = -15 and z = -20.
                var pos = Kit.Obj("Respawn_NPC/Pos" + (2000 + i), area).At(-8 + 4 * i, 0, 6);
                for (int w = 1; w <= 2; w++) Kit.Obj("WayPoint" + w, pos).At(-8 + 4 * i, 0, -10 - 5 * w);
            }
            // Item1 to Item5 sit at x = -20, -10, 0, 10 and 20 on z = 15. Bonus1 to Bonus6 sit at
            // x = -10 to 10 in steps of 4 on z = -8.
            for (int i = 1; i <= 5; i++) Kit.Obj("Respawn_Item/Item" + i, area).At(-20 + 10 * (i - 1), 0, 15);
            for (int i = 1; i <= 6; i++) Kit.Obj("Respawn_Item/Bonus_Item/Bonus" + i, area).At(-10 + 4 * (i - 1), 0, -8);
            Kit.Obj("DestroyObjects/Alarm", area).Off();

            var zombies = new List<string> { "Zombie", "MeltyZombie" };
            // Chapter 1 has Zombie and MeltyZombie. Chapter 2 adds ReaperZombie, and chapter 3 and
            // later add TyrantZombie as well.
            if (chapter >= 2) zombies.Add("ReaperZombie");
            if (chapter >= 3) zombies.Add("TyrantZombie");
            area.Add<AreaInfo>(a =>
            {
                a.m_AreaID = 1; a.m_Timer = 60; a.m_MoveCount = 10; a.m_RespawnCount_Item = 5;
                // stage / 2 is integer division. For chapter 2, stage 5, the count is 6 + 4 + 2 =
                // 12.
                a.m_RespawnMin_Enemy = 4; a.m_RespawnMax_Enemy = 8; a.m_RespawnPosID_Enemy = 0; a.m_RespawnCount_Enemy = 6 + 2 * chapter + stage / 2;
                a.m_RespawnList_Enemy = zombies;
                a.m_RewardGold = 100 * chapter + 20 * stage; a.m_RewardExp = 50 * chapter; a.m_RewardSurvivor = 2;
                // Each stat grows with the chapter. For chapter 2, a zombie has 140 HP and 60
                // power, and a tyrant has 1000 HP and 140 power.
                a.m_ZHp = 100 + 20 * chapter; a.m_ZPower = 40 + 10 * chapter; a.m_ZWalkSpeed = 1.5f; a.m_ZRunSpeed = 5;
                a.m_MHp = 150 + 20 * chapter; a.m_MPower = 50 + 10 * chapter; a.m_MWalkSpeed = 1.2f; a.m_MRunSpeed = 4;
                a.m_RHp = 200 + 30 * chapter; a.m_RPower = 60 + 10 * chapter; a.m_RWalkSpeed = 2; a.m_RRunSpeed = 6;
                a.m_THp = 800 + 100 * chapter; a.m_TPower = 120 + 10 * chapter; a.m_TWalkSpeed = 1; a.m_TRunSpeed = 3;
            });

            mgr.Add<AreaRespawn>();
            mgr.Add<DropItemArea>(d =>
            {
                d.respwanStartTime = 10; d.respwanEndTime = 20; d.deleteTime = 120;
                // A missing resource loads as null. A resource that exists but is not a GameObject
                // makes the cast throw.
                d.m_ItemHealth = (GameObject)Resources.Load("Item_Health"); d.m_ItemAmmo = (GameObject)Resources.Load("Item_Ammo");
                d.m_ItemTool = (GameObject)Resources.Load("Item_Tool"); d.m_ItemGold = (GameObject)Resources.Load("Item_Gold");
            });
            mgr.Add<AreaClearBonusUI>();
            mgr.Add<AreaManager>();
        }
    }
}
