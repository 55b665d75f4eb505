// Drives the program as its commands do: start, wait, send, type, tap, and reads the screen.
using System.Collections.Generic;
using System.Linq;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    public static class Play
    {
        /// <summary>Lines the program printed since the last Start.</summary>
        public static List<string> Log = new List<string>();

        public static void Start(bool reset = true)
        {
            Log.Clear();
            Engine.Output = Log.Add;
            Program.Start(reset);
        }
        public static void Run(string commands)
        {
            foreach (var line in commands.Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0)) Commands.Run(line);
        }
        public static void Wait(float seconds) => Engine.Run(seconds);
        public static GameObject Find(string path) => Commands.Find(path);
        public static bool Shown(string path) { var go = Find(path); return go != null && go.activeInHierarchy; }
        public static string Text(string path) => Find(path).GetComponent<Text>().text;
        public static string Scene => SceneManager.GetActiveScene().name;
        public static bool Printed(string line) => Log.Any(l => l.Contains(line));
    }
}
