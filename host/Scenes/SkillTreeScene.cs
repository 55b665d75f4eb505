// Build scene 4, the skill tree: the loader (LoadScenes, tagged TAG_LOADER) and AssetBundleLoad, which
// load the skill tree's bundle scene additively; and that bundle scene, outside the build: the
// "Canvas" with the skill window and SkillTreeMgr with one Skill a skill key that DataManager saves,
// and one each for the skills that the stages read and the lessons grant.
using System.Collections.Generic;
using UnityEngine;

namespace Host
{
    /// <summary>
    /// Builds two scenes. The build scene holds a loader tagged TAG_LOADER, carrying LoadScenes
    /// with the bundle address, names and tips in four languages, plus an AssetBundleLoad given the
    /// same names. RegisterBundleScene enters BuildBundle under the name BundleScene, and that is
    /// the name the loaders pass on to SceneManager. BuildBundle lays out the skill info panel and
    /// title counters. It then makes one Skill object per key under SkillTreeMgr/Skills, first
    /// three tiers for each group and then four extra skills, and adds SkillTreeMgr only after all
    /// of them.
    /// </summary>
    public static class SkillTreeScene
    {
        /// <summary>
        /// Both loaders and the registration read these constants, so the bundle scene's name is
        /// the same in all three places.
        /// </summary>
        public const string Bundle = "skilltree", BundleScene = "SkillTree";

        public static void Build()
        {
            var loader = Kit.Obj("Loader").Tagged("TAG_LOADER");
            Kit.Text(loader, "Canvas/Text", "0%");
            Kit.Text(loader, "Canvas/Text_Tip");
            // The loader's progress canvas starts hidden.
            Kit.Obj("Canvas", loader).Off();
            loader.Add<LoadScenes>(l =>
            {
                l.URL = "https://bundles.invalid/Android/"; l.sceneAssetBundle = Bundle; l.sceneName = BundleScene;
                l.m_Tip = new List<string> { "골드로 스킬을 배우세요.", "스킬은 앞 단계를 배워야 열립니다." };
                l.m_TipEng = new List<string> { "Learn skills with your gold.", "A skill opens when the one before it is learned." };
                l.m_TipChi = new List<string> { "用金币学习技能。", "学会前一个技能后才能解锁。" };
                l.m_TipJap = new List<string> { "ゴールドでスキルを覚えよう。", "前のスキルを覚えると開きます。" };
            });
            var load = Kit.Obj("AssetBundleLoad");
            Kit.Obj("Canvas", load).Off();
            load.Add<AssetBundleLoad>(a => { a.SceneAssetBundle = Bundle; a.SceneName = BundleScene; });
            Kit.SoundMgr();
            Kit.MainCamera();
        }

        /// <summary>
        /// LoadLevelAsync loads by scene name, so this name must match what LoadScenes and
        /// AssetBundleLoad are given.
        /// </summary>
        public static void RegisterBundleScene() => Engine.RegisterScene(-1, BundleScene, BuildBundle);

        // Tiers 1 to 3 a group: value and cost grow with the tier, and each tier needs the one before.
        static readonly (string key, string kor, string eng, string text, int val)[] s_Groups =
        {
            ("Life", "생명력 Up", "Life Up", "Health +{0}.", 100),
            ("RunSpeedUp", "캐릭터 이동 속도 Up", "Speed Up", "Run speed +{0}%.", 10),
            ("AttackRange", "사격 범위 Up", "Range Up", "Gun range +{0}.", 20),
            ("Money", "돈 보너스", "Money Bonus", "+{0} gold for an S grade.", 100),
            ("AddMoney", "돈 찾기", "Find Money", "Gold picked up +{0}%.", 10),
            ("Rifle", "라이플 파워 Up", "Rifle Power Up", "Rifle power +{0}.", 10),
            ("Stun", "스턴", "Stun", "Stun chance +{0}%.", 5),
            ("Bullet", "총알 Up", "Bullet Up", "Ammo +{0}.", 10),
        };

        /// <summary>
        /// Builds the bundle scene's objects. A skill's condition icons are read from icons by the
        /// prerequisite's key, so every prerequisite has to be added before the skill that names
        /// it.
        /// </summary>
        static void BuildBundle()
        {
            var canvas = Kit.Obj("Canvas");
            var info = Kit.Obj("Panel_SkillInfo", canvas);
            Kit.Image(info, "Panel_SkillTitle/SkillImage/Icon");
            Kit.Text(info, "Panel_SkillTitle/SkillName");
            foreach (var path in new[] { "Text", "Money", "Level", "SkillPoint", "Condition/Text", "Condition2/Text" })
                Kit.Text(info, "Panel_InfoText/" + path);
            Kit.Image(info, "Panel_InfoText/Condition/Icon");
            Kit.Image(info, "Panel_InfoText/Condition2/Icon");
            Kit.Text(info, "Panel_qa/Text");
            Kit.Obj("Panel_qa", info).Off();
            // The Learn button and the whole info panel start hidden.
            Kit.Button(info, "Button_Learn").gameObject.Off();
            info.Off();
            Kit.Text(canvas, "Panel_Title/SkillPoint/Image/Num", "0");
            Kit.Text(canvas, "Panel_Title/Money/Image/Num", "0");

            var mgr = Kit.Obj("SkillTreeMgr");
            var skills = Kit.Obj("Skills", mgr);
            // Each Add puts a named sprite here under the skill's key before it adds the Skill. A
            // later skill can then reuse that sprite as its condition icon, and an unknown
            // condition key throws KeyNotFoundException.
            var icons = new Dictionary<string, Sprite>();
            void Add(string key, string kor, string eng, string text, int cost, int level, float val, string cond = "", string cond2 = "")
            {
                var go = Kit.Obj(key, skills);
                go.Add<UnityEngine.UI.Outline>();
                // The icon is tinted gray, while m_Color is set to white.
                Kit.Image(go, "Icon").color = Color.gray;
                icons[key] = new Sprite { name = key };
                go.Add<Skill>(s =>
                {
                    s.m_SkillName = kor; s.m_SkillNameEng = eng; s.m_ExplanationEng = text;
                    // m_Points takes the same value as the tier level.
                    s.m_Moeny = cost; s.m_Level = level; s.m_Points = level; s.m_SkillVal = val;
                    s.m_Condition = cond; s.m_Condition2 = cond2;
                    s.m_IconSprite = icons[key]; s.m_Color = Color.white;
                    s.m_ConditionIcon = cond == "" ? null : icons[cond];
                    s.m_ConditionIcon2 = cond2 == "" ? null : icons[cond2];
                });
            }
            // Example for Life tier 2: the key is Life2, the text is "Health +200.", the cost is
            // 1000<<1 = 2000, the level is 2, the value is 200 and the condition is Life1. Tier 1
            // costs 1000 with no condition, and tier 3 costs 4000.
            foreach (var g in s_Groups)
                for (int i = 1; i <= 3; i++)
                    Add(g.key + i, g.kor + " " + i, g.eng + " " + i, string.Format(g.text, g.val * i), 1000 << (i - 1), i, g.val * i, i > 1 ? g.key + (i - 1) : "");
            // This skill needs both third tiers, Money3 and AddMoney3, which the loop above has
            // already added.
            Add("RankUp", "승격 스킬", "Rank Up", "A stage's grade goes up one step.", 8000, 4, 1, "Money3", "AddMoney3");
            Add("Star2", "스타", "Star", "Range, power and ammo +50, stun +20%.", 10000, 4, 1, "Life3", "Rifle3");
            // Read by the stages and granted by the lessons; DataManager does not save them.
            Add("Fence1", "벽 건설", "Build Walls", "Survivors build walls from material.", 2000, 1, 1);
            // With no condition given, both condition icons stay null.
            Add("Turret1", "터렛 건설", "Build Turrets", "Survivors build turrets.", 3000, 2, 1);
            Add("Hide", "숨기", "Hide", "Hide in a fallen melty zombie's spot.", 2000, 1, 1);
            Add("Assassin", "암살", "Assassin", "Knife a zombie from behind.", 2000, 1, 1);
            // Added after every Skill child exists under Skills.
            mgr.Add<SkillTreeMgr>();
        }
    }
}
