// The stages Stage{chapter}_{stage}: near empty until their issue brings them in.
using UnityEngine;

namespace Host
{
    public static class StageScene
    {
        public static void Build(int chapter, int stage)
        {
            Kit.SoundMgr();
            Kit.MainCamera();
        }
    }
}
