// Stand-in for the Facebook SDK (a sign-in and analytics service, not rebuilt): Init calls back,
// ActivateApp prints.
using System;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }
        public static void ActivateApp() => Engine.Output("FB.ActivateApp");
    }
}
