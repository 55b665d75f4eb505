// Stand-in for Unity's Animator: it keeps its parameters. A scene builder may give
// it clip events: after that bool is set true or that trigger is set, the method is sent to the
// Animator's GameObject after the delay, as the clip's event would be. The parameter "" is the entry
// state, whose clip plays from when the builder gives the event. A clip may also move a collider
// (a hand or a blade on a bone): after the delay, its target takes the clip's local position.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [Serializable]
    public class AnimatorClipEvent
    {
        public string parameter;
        public float delay;
        public string method;
        public Transform target;
        public Vector3 pose;
    }

    public class Animator : Behaviour
    {
        internal static List<(Animator anim, AnimatorClipEvent ev, float time)> s_All = new List<(Animator, AnimatorClipEvent, float)>();
        public float speed = 1;
        public int layerCount = 1;
        public List<AnimatorClipEvent> clipEvents = new List<AnimatorClipEvent>();
        [NonSerialized] Dictionary<string, object> m_Params = new Dictionary<string, object>();

        /// <summary>For scene builders: the clip event that the parameter's state fires.</summary>
        public Animator AddClipEvent(string parameter, float delay, string method)
        {
            var ev = new AnimatorClipEvent { parameter = parameter, delay = delay, method = method };
            clipEvents.Add(ev);
            if (parameter == "") s_All.Add((this, ev, Time.time + delay));
            return this;
        }

        /// <summary>For scene builders: the clip moves target to the local position pose after the delay.</summary>
        public Animator AddClipPose(string parameter, float delay, Transform target, Vector3 pose)
        {
            clipEvents.Add(new AnimatorClipEvent { parameter = parameter, delay = delay, target = target, pose = pose });
            return this;
        }

        public void SetBool(string name, bool value)
        {
            bool was = GetBool(name);
            m_Params[name] = value;
            if (value && !was) Fire(name);
        }
        public bool GetBool(string name) => m_Params.TryGetValue(name, out var v) && v is bool b && b;
        public void SetTrigger(string name) { m_Params[name] = true; Fire(name); }
        // An int parameter set to a new non-zero value fires its clip events too (an attack number).
        public void SetInteger(string name, int value)
        {
            int was = GetInteger(name);
            m_Params[name] = value;
            if (value != 0 && value != was) Fire(name);
        }
        public int GetInteger(string name) => m_Params.TryGetValue(name, out var v) && v is int i ? i : 0;
        public void SetLayerWeight(int layer, float weight) { }

        void Fire(string name)
        {
            foreach (var ev in clipEvents.Where(e => e.parameter == name))
                s_All.Add((this, ev, Time.time + ev.delay));
        }

        // Sends the clip events that are due; a bool's event is dropped when the bool went false.
        internal static void StepAll()
        {
            var due = s_All.Where(e => e.time <= Time.time).ToArray();
            s_All.RemoveAll(e => e.time <= Time.time);
            foreach (var (anim, ev, _) in due)
            {
                if (Object.IsNull(anim) || !anim.enabled || !anim.gameObject.activeInHierarchy) continue;
                if (ev.method == null) { if (ev.target != null) ev.target.localPosition = ev.pose; continue; }
                if (anim.m_Params.TryGetValue(ev.parameter, out var v) && (v is bool b && !b || v is int i && i == 0)) continue;
                Engine.Send(anim.gameObject, ev.method, null);
            }
        }
    }
}
