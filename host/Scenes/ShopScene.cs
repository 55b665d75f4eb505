// Build scene: near empty until its issue brings it in.
using UnityEngine;

namespace Host
{
    public static class ShopScene
    {
        public static void Build()
        {
            Kit.SoundMgr();
            Kit.MainCamera();
        }
    }
}
