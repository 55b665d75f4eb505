// Stand-in for Unity's coroutines: yield null, WaitForSeconds, WaitForEndOfFrame,
// WaitForFixedUpdate, nested IEnumerator or Coroutine, AsyncOperation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }
    internal enum CoWait { Frame, EndOfFrame, FixedUpdate }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal string m_MethodName;
        internal Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal bool m_Done;
        internal CoWait m_Phase;
        internal int m_ResumeFrame;
        internal float m_ResumeTime;
        internal Func<bool> m_Until;
    }

    public static partial class Engine
    {
        static List<Coroutine> s_Coroutines = new List<Coroutine>();

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { m_Owner = owner, m_MethodName = methodName };
            co.m_Stack.Push(routine);
            s_Coroutines.Add(co);
            Step(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var co in s_Coroutines.ToArray())
                if (co.m_Owner == (object)owner && which(co)) { co.m_Done = true; s_Coroutines.Remove(co); }
        }

        // Runs the coroutine until its next yield and records what it waits for.
        static void Step(Coroutine co)
        {
            while (!co.m_Done)
            {
                if (co.m_Stack.Count == 0) { Finish(co); return; }
                IEnumerator top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception ex) { LogException(ex); Finish(co); return; }
                if (co.m_Done) return;
                if (!more) { co.m_Stack.Pop(); continue; }
                object y = top.Current;
                co.m_Until = null; co.m_Phase = CoWait.Frame; co.m_ResumeFrame = Time.frameCount + 1; co.m_ResumeTime = 0;
                switch (y)
                {
                    case WaitForSeconds w: co.m_ResumeTime = Time.time + w.m_Seconds; break;
                    case WaitForEndOfFrame _: co.m_Phase = CoWait.EndOfFrame; co.m_ResumeFrame = Time.frameCount; break;
                    case WaitForFixedUpdate _: co.m_Phase = CoWait.FixedUpdate; co.m_ResumeFrame = Time.frameCount; break;
                    case Coroutine other: co.m_Until = () => other.m_Done; break;
                    case AsyncOperation op: co.m_Until = () => op.isDone; break;
                    // A yielded IEnumerator is pushed onto this coroutine's own stack and runs
                    // inside it, so stopping this coroutine also stops the nested routine; in
                    // Unity a yielded IEnumerator runs as a coroutine of its own, which keeps
                    // going when the outer one is stopped.
                    case IEnumerator nested: co.m_Stack.Push(nested); continue;
                }
                return;
            }
        }
        static void Finish(Coroutine co) { co.m_Done = true; s_Coroutines.Remove(co); }

        static void ResumeCoroutines(CoWait phase)
        {
            foreach (var co in s_Coroutines.ToArray())
            {
                if (co.m_Done || co.m_Phase != phase) continue;
                if (co.m_Owner.m_Destroyed || !co.m_Owner.m_GameObject.activeInHierarchy) { Finish(co); continue; }
                if (Time.frameCount < co.m_ResumeFrame && phase == CoWait.Frame) continue;
                if (co.m_ResumeTime > Time.time) continue;
                if (co.m_Until != null && !co.m_Until()) continue;
                Step(co);
            }
        }
    }
}
