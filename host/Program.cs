// The program: registers the build's scenes and Resources assets, loads scene 0 (or the scene named
// on the command line) and reads commands, one a line, from standard input.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
    public static class Program
    {
        public static void Main(string[] args)
        {
            Engine.OnQuit = () => { Console.Out.Flush(); Environment.Exit(0); };
            Start(true, args.Length > 0 ? args[0] : null);
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (!Commands.Run(line)) break;
            }
        }

        /// <summary>The program's start: a fresh engine (unless reset is false) with the build's scenes, then scene 0 or that scene.</summary>
        public static void Start(bool reset = true, string scene = null)
        {
            if (reset) Engine.Reset();
            Scenes.Register();
            if (scene == null) SceneManager.LoadScene(0); else SceneManager.LoadScene(scene);
            Engine.RunFrame(); Engine.RunFrame();
        }
    }
}
