// The stages' buildings as Resources prefabs: the wall (DragWalls) and the turret (Turret_Normal)
// that the build buttons name, and the wall and turret items that those buttons carry. A building
// is a trigger with its progress panel until its bar completes. Art is blank.
using System.Collections.Generic;
using ProgressBar;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
    public static class BuildPrefabs
    {
        public static void Register()
        {
            Engine.RegisterResource("Wall", Wall);
            Engine.RegisterResource("Turret", Turret);
        }

        public static Item WallItem() => new Item { itemName = "Wall", itemID = 71, itemType = ItemType.UFPS_Fence_Material, weaponID = -1 };

        // A turret's gun and HP, applied by Weapon.SetTurret once it is placed.
        public static Item TurretItem() => new Item
        {
            itemName = "Turret", itemID = 81, itemType = ItemType.UFPS_Turret, weaponID = -1,
            itemAttributes = new List<ItemAttribute> { new ItemAttribute("Bullet_Speed", 10), new ItemAttribute("Range", 150), new ItemAttribute("Power", 40),
                new ItemAttribute("BulletMax", 100), new ItemAttribute("Stun", 1), new ItemAttribute("Critical", 5), new ItemAttribute("Hp", 500) },
        };

        /// <summary>Canvas/Panel with the radial bar (its completion calls the build's BuildComplete) and the builder's icon.</summary>
        public static void Progress(GameObject go, Build build)
        {
            Kit.Obj("Canvas", go).Add<Canvas>(c => c.renderMode = RenderMode.WorldSpace);
            var bar = Kit.Obj("Canvas/Panel/ProgressRadialHollow", go);
            bar.Add<Animator>();
            bar.Add<ProgressRadialBehaviour>().OnCompleteMethods.AddPersistentListener(build, "BuildComplete");
            Kit.Obj("Canvas/Panel/BuildingUI", go).Add<Animator>();
        }

        // The root's box is the building's collider and its obstacle's size.
        static GameObject Building(string name, string tag, Vector3 center, Vector3 size)
        {
            var go = Kit.Obj(name).Tagged(tag);
            go.Add<BoxCollider>(c => { c.center = center; c.size = size; });
            // Kinematic, so that a ghost gets the trigger messages of the buildings it overlaps.
            go.Add<Rigidbody>(r => { r.isKinematic = true; r.useGravity = false; });
            go.Add<NavMeshObstacle>(o => { o.center = center; o.size = size; });
            CharacterPrefabs.HpBar(go, "Objecct_Hp_Panel");
            Kit.Obj("Explosion", go).Add<ParticleSystem>();
            return go;
        }

        static GameObject Wall()
        {
            var go = Building("Wall", "TAG_DYNAMICWALL", new Vector3(0, 1.5f, 0), new Vector3(6, 3, 1));
            var model = Kit.Obj("model", go);
            model.Add<Animator>(a => a.enabled = false);
            model.Add<MeshRenderer>();
            var wall = go.Add<DragWalls>(w => { w.m_ProgressSpeed = 25; w.m_ObjExplosion = go.transform.Find("Explosion").GetComponent<ParticleSystem>(); });
            Progress(go, wall);
            return go;
        }

        static GameObject Turret()
        {
            var go = Building("Turret", "TAG_TURRET", new Vector3(0, 1, 0), new Vector3(2, 2, 2));
            go.Add<Animator>();
            Kit.Obj("model", go).Add<MeshRenderer>();
            Kit.Obj("FirePos", go).At(0, 1.5f, 1.2f);
            Kit.Obj("FirePos/Missile", go).Add<LineRenderer>();
            Kit.Obj("FirePos/Missile", go).Add<Missile>(m => { m.m_Width = new Vector2(0.05f, 0.05f); m.m_EffectDelay = new Vector2(0.05f, 0.1f); });
            Kit.Obj("FirePos/Muzzle", go).Off().Add<ParticleSystem>();
            go.Add<Gun>(g => g.m_FireSound = new AudioClip { name = "TurretFire" });
            var sensor = Kit.Obj("AutoCannon/Gyroscope/Sensor", go).Layer("Ignore Raycast");
            sensor.Add<SphereCollider>(c => { c.isTrigger = true; c.radius = 12; c.center = new Vector3(0, 1, 0); });
            sensor.Add<TurretSensor>();
            var bullets = Kit.Obj("Canvas_BulletNum", go).Off();
            Kit.Text(bullets, "Panel/CurrentNum", "0");
            Kit.Text(bullets, "Panel/MaxNum", "0");
            var turret = go.Add<Turret_Normal>(t => { t.m_ProgressSpeed = 20; t.m_ObjExplosion = go.transform.Find("Explosion").GetComponent<ParticleSystem>(); });
            Progress(go, turret);
            return go;
        }
    }
}
