// Build scene 4: near empty until its issue brings it in.
using UnityEngine;

namespace Host
{
    public static class SkillTreeScene
    {
        public static void Build()
        {
            Kit.SoundMgr();
            Kit.MainCamera();
        }

        public static void RegisterBundleScene() { }
    }
}
