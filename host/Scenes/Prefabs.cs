// The Resources assets (prefabs and item lists): none until their issues bring them in.
using UnityEngine;

namespace Host
{
    public static class Prefabs
    {
        public static void Register() { }
    }
}
