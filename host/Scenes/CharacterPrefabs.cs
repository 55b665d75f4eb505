// The stages' characters as Resources prefabs: the player (EZPlayer), the survivors (People_0..4)
// and the zombies (Zombie, MeltyZombie, ReaperZombie, TyrantZombie) with the children, tags,
// layers, inspector values and clip events that the scripts look up. Art is blank.
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
    public static class CharacterPrefabs
    {
        public static void Register()
        {
            Engine.RegisterResource("EZPlayer", () => Survivor("EZPlayer", "TAG_PLAYER", "Player"));
            for (int i = 0; i < 5; i++)
            {
                string name = "People_" + i;
                Engine.RegisterResource(name, () => Survivor(name, "TAG_PEOPLE", "People"));
            }
            Engine.RegisterResource("Zombie", () => Zombie("Zombie", AIData.eType.ZOMBIE, hp: 100, power: 50, walk: 1.5f, run: 5, layers: 4));
            Engine.RegisterResource("MeltyZombie", () => Zombie("MeltyZombie", AIData.eType.MELTY_ZOMBIE, hp: 150, power: 60, walk: 1.2f, run: 4, layers: 2));
            Engine.RegisterResource("ReaperZombie", () => Zombie("ReaperZombie", AIData.eType.REAPER_ZOMBIE, hp: 200, power: 70, walk: 2, run: 6, layers: 2));
            Engine.RegisterResource("TyrantZombie", () => Zombie("TyrantZombie", AIData.eType.TYRANT_ZOMBIE, hp: 800, power: 120, walk: 1, run: 3, layers: 1));
        }

        static AudioClip Clip(string name) => new AudioClip { name = name };

        // The body: a 4-unit capsule (the sight rays start 3 units up), a rigidbody and an agent.
        static GameObject Body(string name, string tag, string layer)
        {
            var go = Kit.Obj(name).Tagged(tag).Layer(layer);
            go.Add<CapsuleCollider>(c => { c.center = new Vector3(0, 2, 0); c.radius = 0.5f; c.height = 4; });
            go.Add<Rigidbody>(r => { r.useGravity = false; r.constraints = RigidbodyConstraints.FreezeRotation; });
            go.Add<NavMeshAgent>();
            go.Add<AudioSource>();
            go.Add<HitEffect>();
            return go;
        }

        static Animator Model(GameObject go, string path, bool active = true)
        {
            var model = Kit.Obj(path, go);
            if (!active) model.Off();
            model.Add<AnimationEvent>();
            return model.Add<Animator>();
        }

        static ParticleSystem Particle(GameObject go, string path) => Kit.Obj(path, go).Add<ParticleSystem>();

        // HPBarPos/Canvas/<panel>: the bar with its fill, trailing cover and number.
        internal static void HpBar(GameObject go, string panel)
        {
            var bar = Kit.Obj("HPBarPos/Canvas/" + panel, go);
            Kit.Obj("HPBarPos", go).At(0, 5, 0);
            Kit.Obj("HPBarPos/Canvas", go).Add<Canvas>(c => c.renderMode = RenderMode.WorldSpace);
            Kit.Image(bar, "Fill_Image").type = Image.Type.Filled;
            Kit.Image(bar, "FillCover_Image").type = Image.Type.Filled;
            Kit.Text(bar, "Hp_Text");
            bar.Add<Animator>();
            bar.Add<EnmeyHpBar>();
        }

        // DamageNumber/Canvas/Root: the texts that a hit cycles through, each with its Dmg<i> trigger.
        static void DamageNumber(GameObject go)
        {
            var dmg = Kit.Obj("DamageNumber", go).At(0, 4, 0);
            for (int i = 0; i < 4; i++)
            {
                var text = Kit.Text(dmg, "Canvas/Root/" + i);
                text.enabled = false;
                text.gameObject.Add<Animator>();
            }
            dmg.Add<DamageNumber>(d => d.m_NormalColor = Color.white);
        }

        static GameObject Survivor(string name, string tag, string layer)
        {
            var go = Body(name, tag, layer);
            go.Add<NavMeshAgent>(a => { a.angularSpeed = 720; a.acceleration = 30; });
            go.Add<LineRenderer>(l => l.enabled = false);
            go.Add<EventTrigger>();
            // Model first: the controller takes the first Animator among its children.
            var model = Model(go, "Model/LOD_2-anims-separated").AddClipEvent("IsAssassination", 2.0f, "OnEventAssassinationFinish");
            Model(go, "Model/low melty zombie", active: false);
            var circle = Kit.Obj("Circle", go);
            circle.Add<MeshRenderer>();
            circle.Add<Animator>();
            Particle(go, "Effect/HideEffect").gameObject.Off();
            var smoke = Particle(go, "Effect/BurnoutSmoke");
            HpBar(go, "Objecct_Hp_Panel");
            Kit.Obj("AssassinationPos", go).At(0, 0, 1.2f);
            var sensor = Kit.Obj("AttackSensor", go).Tagged("TAG_PLAYERSENSOR").Layer("Ignore Raycast");
            sensor.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 12; c.center = new Vector3(0, 2, 0); });
            sensor.Add<AttackSensor>();
            DamageNumber(go);

            // Weapon: the guns and the knife by weaponID (the ItemDatabase's), none in hand.
            var weapon = Kit.Obj("Weapon", go).At(0, 1.5f, 0);
            foreach (var gunName in new[] { "M4", "Mp5", "Knife" })
            {
                var gun = Kit.Obj(gunName, weapon).Off();
                if (gunName == "Knife")
                {
                    gun.Tagged("TAG_KNIFE").Layer(layer);
                    gun.Add<BoxCollider>(c => { c.center = new Vector3(0, 0, 0.8f); c.size = new Vector3(0.2f, 0.2f, 1); });
                }
                var missile = Kit.Obj("FirePos/Missile", gun);
                Kit.Obj("FirePos", gun).At(0, 1.5f, 0.6f);
                missile.Add<LineRenderer>();
                missile.Add<Missile>(m => { m.m_Width = new Vector2(0.05f, 0.05f); m.m_EffectDelay = new Vector2(0.05f, 0.1f); });
                Kit.Obj("FirePos/Muzzle", gun).Off().Add<ParticleSystem>();
                gun.Add<Gun>(g => g.m_FireSound = Clip(gunName + "Fire"));
            }
            weapon.Add<Weapon>();
            // The stab thrusts the knife 1.5 forward and back.
            var knife = weapon.transform.Find("Knife");
            model.AddClipPose("IsAssassination", 0.2f, knife, new Vector3(0, 0, 1.5f)).AddClipPose("IsAssassination", 0.8f, knife, Vector3.zero);

            // A survivor (not the player) is also an NPC: it wanders between its spot's waypoints,
            // flees from zombies and has its own HP; the controller comes after it, so the bar
            // shows the controller's HP.
            if (tag == "TAG_PEOPLE")
            {
                go.Add<AIData>(d => { d.m_HP = 300; d.m_WalkSpeed = 3; d.m_RunSpeed = 5; d.m_TraceSpeed = 5; });
                go.Add<NPC>(n => n.m_BurnoutSmoke = smoke);
            }
            go.Add<PlayerController>(p =>
            {
                p.BurnoutSmoke = smoke;
                p.m_HitSound = Clip("Hit"); p.m_DieSound = Clip("Die"); p.m_FootStep = Clip("FootStep");
            });
            return go;
        }

        static GameObject Zombie(string name, AIData.eType type, int hp, int power, float walk, float run, int layers)
        {
            var go = Body(name, "TAG_ZOMBIE", "Zombie");
            go.Add<NavMeshAgent>(a => { a.speed = walk; a.angularSpeed = 360; });
            // The hands (the arm's reach) rest out of reach above the head; an attack swings the
            // right one down in front and back (a hit lands when it comes to touch a survivor).
            var hands = new[] { -0.4f, 0.4f }.Select(x =>
            {
                var h = Kit.Obj(x < 0 ? "HandL" : "HandR", go).Tagged("TAG_HAND").Layer("Hand").At(x, 5, 0);
                h.Add<BoxCollider>(c => c.size = new Vector3(0.3f, 0.3f, 1.8f));
                return h.transform;
            }).ToArray();
            // Model first: the AI takes the first active Animator among its children. A plain
            // zombie shows one of three bodies (each with a "zombie" mesh), picked when it wakes.
            var bodies = type == AIData.eType.ZOMBIE ? new[] { "Fat", "Female", "Male" } : new[] { "Body" };
            foreach (var body in bodies)
            {
                var anim = Model(go, "Model/" + body, active: type != AIData.eType.ZOMBIE);
                anim.layerCount = layers;
                anim.AddClipEvent("IsAssassination", 0.5f, "OnEventAssassinationEffect").AddClipEvent("IsAssassination", 1.5f, "OnEventAssassination");
                if (type == AIData.eType.MELTY_ZOMBIE) anim.AddClipEvent("Attack", 0.5f, "OnEventAttack");
                anim.AddClipPose("Attack", 0.5f, hands[1], hands[1].localPosition + new Vector3(0, -3, 0.9f)).AddClipPose("Attack", 0.9f, hands[1], hands[1].localPosition);
                Kit.Obj("zombie", anim.gameObject).Add<SkinnedMeshRenderer>();
            }
            var sensor = Kit.Obj("Sensor", go).Layer("Ignore Raycast");
            sensor.Add<BoxCollider>(c => { c.isTrigger = true; c.center = new Vector3(0, 2, 7); c.size = new Vector3(5, 4, 12); });
            sensor.Add<MeshRenderer>();
            Kit.Obj("MapIcon", go).Off().Add<KGFMapIcon>();
            HpBar(go, "EnemyHp_Panel");
            DamageNumber(go);
            var smoke = Particle(go, "BurnoutSmoke");
            var assassin = Kit.Obj("AssassinEffect", go).At(0, 2, 0);
            Kit.Obj("LongAttackPos", go).At(0, 2, 1.5f);

            var data = go.Add<AIData>(d =>
            {
                d.m_Type = type; d.m_HP = hp; d.m_Power = power; d.m_WalkSpeed = walk; d.m_RunSpeed = run; d.m_TraceSpeed = run;
                d.m_AttackDis = type == AIData.eType.MELTY_ZOMBIE ? 8 : 2; d.m_AttackSence = 50; d.m_AttackSpeed = 1; d.m_TraceTime = 5; d.m_FindTime = 3;
            });
            go.Add<Enemy>(e =>
            {
                e.m_AIState = data; e.m_BurnoutSmoke = smoke; e.m_AssassinEffect = assassin.transform; e.m_AniDmgTime = 1;
                e.m_ZombieSound = Clip("Zombie1"); e.m_ZombieSound2 = Clip("Zombie2"); e.m_ZombieSound3 = Clip("Zombie3"); e.m_KnifeSound = Clip("Knife");
                e.m_AlertMat = new Material { name = "Alert" }; e.m_DefaultMat = new Material { name = "Default" };
            });
            go.Add<EnemyDropItem>(d =>
            {
                d.m_Probability = 30; d.deleteTime = 30;
                d.m_ItemHealth = (GameObject)Resources.Load("Item_Health"); d.m_ItemAmmo = (GameObject)Resources.Load("Item_Ammo");
                d.m_ItemTool = (GameObject)Resources.Load("Item_Tool"); d.m_ItemGold = (GameObject)Resources.Load("Item_Gold");
            });
            if (type == AIData.eType.MELTY_ZOMBIE)
            {
                go.Add<LongAttack>(l => { l.m_ResourceObj = Projectile(); l.m_Speed = 1000; l.m_DestroyTime = 3; });
                HideSpot(go);
            }
            return go;
        }

        // The hide spot (the Hide skill), shown where a melty zombie died: standing in it fills its
        // bar in 2 seconds, and the bar's completion disguises the player.
        static void HideSpot(GameObject zombie)
        {
            var go = Kit.Obj("Hide", zombie).Tagged("TAG_HIDE").Layer("Ignore Raycast");
            go.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 2; c.center = new Vector3(0, 1, 0); });
            Kit.Obj("Canvas", go).Add<Canvas>(c => c.renderMode = RenderMode.WorldSpace);
            Kit.Obj("Canvas/Panel/BuildingUI", go).Add<Animator>();
            var bar = Kit.Obj("Canvas/Panel/ProgressRadialHollow", go);
            bar.Add<Animator>();
            var hide = go.Add<Hide>(h => h.m_ProgressSpeed = 50);
            bar.Add<ProgressBar.ProgressRadialBehaviour>().OnCompleteMethods.AddPersistentListener(hide, "OnComplete");
        }

        // The melty zombie's spit: a body tagged TAG_ATTACKOBJ that leaves a splash where it hits.
        static GameObject Projectile()
        {
            var go = Kit.Obj("MeltyAttack").Tagged("TAG_ATTACKOBJ");
            go.Add<SphereCollider>(c => c.radius = 0.3f);
            go.Add<Rigidbody>(r => r.useGravity = false);
            var splash = Kit.Obj("MeltySplash");
            splash.Add<ParticleSystem>();
            go.Add<AttackCollision>(a => a.m_ResourceObj = splash);
            return go;
        }
    }
}
