// The program's commands: wait, send, type, click, tap, show, load, quit.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

namespace Host
{
    public static class Commands
    {
        /// <summary>Runs one command line; false when the program should end.</summary>
        public static bool Run(string line)
        {
            // Runs of spaces count as one separator, so "click  Button" splits into the same two
            // words as "click Button".
            string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // A path may hold spaces ("Slots - Inventory"): then it is the shortest run of words that names an object.
            int extra = 0;
            // This runs only for the path-taking commands, and only when the second word alone
            // names nothing. It then tries ever longer runs of words, and the first run that Find
            // resolves sets extra. For example, "click Slots - Inventory": "Slots" and "Slots -"
            // find nothing, "Slots - Inventory" does, so n = 3 and extra = 2.
            if (w.Length > 2 && new[] { "send", "type", "click", "show" }.Contains(w[0]) && Find(w[1]) == null)
                for (int n = 2; n < w.Length && extra == 0; n++)
                    if (Find(string.Join(" ", w.Skip(1).Take(n))) != null) extra = n - 1;
            // The words of the run become one path word, and the words after it follow. The
            // example becomes ["click", "Slots - Inventory"].
            if (extra > 0) w = new[] { w[0], string.Join(" ", w.Skip(1).Take(extra + 1)) }.Concat(w.Skip(extra + 2)).ToArray();
            // rest(n) is the raw text after the command's n-th word. It splits into at most n +
            // extra + 1 pieces, so the last piece keeps its inner spacing, then skips the command
            // and every path word. With "type Slots - Inventory hi  there" and extra = 2, rest(2)
            // gives "hi  there".
            string rest(int n) => string.Join(" ", line.Trim().Split(' ', n + extra + 1, StringSplitOptions.RemoveEmptyEntries).Skip(n + extra));
            switch (w[0])
            {
                // Parsing with the invariant culture reads "0.5" with a '.' decimal point in every
                // locale.
                case "wait": Engine.Run(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
                // Everything after the method name, spaces included, is the argument. With no
                // third word, Send gets null and sends no value.
                case "send": Send(w[1], w[2], w.Length > 3 ? rest(3) : null); break;
                case "type":
                    var field = Find(w[1])?.GetComponent<InputField>();
                    // "type" with no text after the path sets the field to empty.
                    if (field == null) Console.WriteLine("no InputField at " + w[1]); else field.text = w.Length > 2 ? rest(2) : "";
                    break;
                case "click":
                    var target = Find(w[1]);
                    if (target == null) Console.WriteLine("no object at " + w[1]); else Engine.Click(target);
                    break;
                case "tap": Engine.Tap(float.Parse(w[1], CultureInfo.InvariantCulture), float.Parse(w[2], CultureInfo.InvariantCulture)); break;
                case "show": Show(w.Length > 1 ? w[1] : null); break;
                case "load":
                    // A number loads by its registered build index, any other word by scene name,
                    // e.g. "load 5" versus "load Stage1_1".
                    if (int.TryParse(w[1], out int index)) SceneManager.LoadScene(index); else SceneManager.LoadScene(w[1]);
                    // These are the same two frames that Program.Start runs after its own load.
                    Engine.RunFrame(); Engine.RunFrame();
                    break;
                // "quit" ends the program at once, without checking the engine's quit flag.
                case "quit": return false;
                default: Console.WriteLine("unknown command: " + w[0]); break;
            }
            // A quit that the engine records during a command also ends Program's read loop.
            return !Engine.QuitRequested;
        }

        /// <summary>The object at PATH: a root's name (an active root first), then a child path.</summary>
        public static GameObject Find(string path)
        {
            // Only the first '/' splits: "Loading/Canvas/Text" gives the root "Loading" and the
            // child path "Canvas/Text", which Transform.Find walks.
            string[] parts = path.Split('/', 2);
            // Among roots that share the name, active ones are tried first. The first root whose
            // child path resolves wins, so an inactive root can still match when the active one
            // lacks the child.
            foreach (var root in Engine.Roots().Where(g => g.name == parts[0]).OrderBy(g => g.activeSelf ? 0 : 1))
            {
                Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
                if (t != null) return t.gameObject;
            }
            return null;
        }

        // SendMessage as the scene's button would, with its argument in the method's parameter type.
        static void Send(string path, string method, string arg)
        {
            GameObject go = Find(path);
            if (go == null) { Console.WriteLine("no object at " + path); return; }
            object value = null;
            if (arg != null)
            {
                // All MonoBehaviours on the object are searched, public and non-public methods
                // alike, for a one-parameter method of that name. The first match decides the
                // type.
                var p = go.GetComponents<MonoBehaviour>().SelectMany(c => c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    .FirstOrDefault(m => m.Name == method && m.GetParameters().Length == 1)?.GetParameters()[0].ParameterType;
                // For example, a method taking int gets "3" as 3. With string, object or no match,
                // the raw text is sent. Text that does not convert makes Convert.ChangeType throw.
                value = p == null || p == typeof(string) || p == typeof(object) ? arg : Convert.ChangeType(arg, p, CultureInfo.InvariantCulture);
            }
            // With RequireReceiver, Unity reports an error when no component on the object has the
            // method.
            go.SendMessage(method, value, SendMessageOptions.RequireReceiver);
        }

        // The screen: the active objects, with each Text's and InputField's text.
        public static void Show(string path)
        {
            if (path != null)
            {
                GameObject go = Find(path);
                if (go == null) Console.WriteLine("no object at " + path); else Print(go.transform, 0);
                return;
            }
            // With no path, only active roots are printed.
            foreach (var root in Engine.Roots().Where(g => g.activeSelf)) Print(root.transform, 0);
        }
        static void Print(Transform t, int depth)
        {
            // An inactive object is skipped together with its whole subtree, since the recursion
            // stops here.
            if (!t.gameObject.activeSelf) return;
            // Each level indents two spaces. A Text's content follows in quotes and an
            // InputField's in brackets, e.g. `  Text "0%"`.
            string line = new string(' ', depth * 2) + t.name;
            var text = t.GetComponent<Text>();
            if (text != null) line += " \"" + text.text + "\"";
            var input = t.GetComponent<InputField>();
            if (input != null) line += " [" + input.text + "]";
            Console.WriteLine(line);
            foreach (Transform c in t) Print(c, depth + 1);
        }
    }
}
