// The Resources assets (prefabs and item lists), by kind in their own files.
using UnityEngine;

namespace Host
{
    public static class Prefabs
    {
        public static void Register()
        {
            ItemPrefabs.Register();
            CharacterPrefabs.Register();
            BuildPrefabs.Register();
        }
    }
}
