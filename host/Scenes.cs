// The build's scenes by index and name, the scenes outside the build, and the Resources assets.
using UnityEngine;

namespace Host
{
    public static class Scenes
    {
        /// <summary>The stages and their counts a chapter, as PlayerStats.SetStageInfo defines them.</summary>
        public static readonly int[] StagesInChapter = { 7, 6, 6, 7 };

        public static void Register()
        {
            Engine.RegisterScene(0, "Scene_Login", LoginScene.Build);
            Engine.RegisterScene(1, "Scene_Lobby", LobbyScene.Build);
            Engine.RegisterScene(2, "Scene_MapSelect", MapSelectScene.Build);
            Engine.RegisterScene(3, "Scene_Shop", ShopScene.Build);
            Engine.RegisterScene(4, "Scene_SkillTree", SkillTreeScene.Build);
            int index = 5;
            for (int c = 1; c <= StagesInChapter.Length; c++)
                for (int s = 1; s <= StagesInChapter[c - 1]; s++)
                {
                    int chapter = c, stage = s;
                    Engine.RegisterScene(index++, "Stage" + c + "_" + s, () => StageScene.Build(chapter, stage));
                }
            // Outside the build's numbered scenes.
            Engine.RegisterScene(-1, "Scene_Connect", LoginScene.BuildConnect);
            SkillTreeScene.RegisterBundleScene();
            Prefabs.Register();
        }
    }
}
