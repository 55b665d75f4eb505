// Stand-in for Unity Ads (an ad service, not rebuilt): Show plays nothing and calls back the result
// it holds, Finished unless a test sets another.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        /// <summary>The result that the next videos report; tests may set another.</summary>
        public static ShowResult NextResult = ShowResult.Finished;
        public static bool isInitialized { get; private set; }
        static Advertisement() { Engine.ResetServices += () => { NextResult = ShowResult.Finished; isInitialized = false; }; }
        public static void Initialize(string gameId, bool testMode) => isInitialized = true;
        public static void Show(string placementId, ShowOptions options)
        {
            Engine.Output("[ads] show " + placementId);
            options?.resultCallback?.Invoke(NextResult);
        }
    }
}
