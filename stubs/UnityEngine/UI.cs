// Stand-in for Unity's UI, events and event system. The widgets keep their values; the host's tap
// sends the pointer events of the EventTrigger on the object that the camera ray hits.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class PersistentCall
    {
        public Object target;
        public string methodName;
        public object argument;
    }

    // Runtime listeners live in this object; persistent calls (the inspector's wiring) are
    // serialized, so a copy made by Instantiate calls the copied targets.
    public abstract class UnityEventBase
    {
        public List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        [NonSerialized] protected List<Delegate> m_Calls = new List<Delegate>();
        /// <summary>For scene builders: wires the event to a method of a component, as the inspector does.</summary>
        public void AddPersistentListener(Object target, string methodName, object argument = null) =>
            m_PersistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
        public void RemoveAllListeners() => m_Calls.Clear();
        protected void InvokeAll(object[] args)
        {
            foreach (var pc in m_PersistentCalls.ToArray())
            {
                if (Object.IsNull(pc.target)) continue;
                var a = pc.argument != null ? new[] { pc.argument } : args;
                var m = pc.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                    .FirstOrDefault(x => x.Name == pc.methodName && x.GetParameters().Length <= a.Length
                        && (pc.argument == null || x.GetParameters().Length == 1 && x.GetParameters()[0].ParameterType.IsInstanceOfType(pc.argument)));
                if (m == null) continue;
                try { m.Invoke(pc.target, m.GetParameters().Length == 0 ? null : a); }
                catch (TargetInvocationException ex) { Engine.LogException(ex.InnerException); }
            }
            foreach (var d in m_Calls.ToArray())
            {
                try { d.DynamicInvoke(args); }
                catch (TargetInvocationException ex) { Engine.LogException(ex.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => m_Calls.Add(call);
        public void Invoke() => InvokeAll(new object[0]);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => m_Calls.Add(call);
        public void Invoke(T0 arg0) => InvokeAll(new object[] { arg0 });
    }
}

namespace UnityEngine.EventSystems
{
    public enum EventTriggerType { PointerEnter = 0, PointerDown = 2, PointerUp = 3, PointerClick = 4, Select = 9 }

    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData
    {
        protected EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject => m_EventSystem?.currentSelectedGameObject;
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventTrigger : MonoBehaviour
    {
        [Serializable] public class TriggerEvent : Events.UnityEvent<BaseEventData> { }
        [Serializable]
        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }
        public List<Entry> triggers = new List<Entry>();

        internal void Execute(EventTriggerType id, BaseEventData data)
        {
            foreach (var e in triggers.ToArray()) if (e.eventID == id) e.callback.Invoke(data);
        }
    }

    // The camera's raycaster: a tap goes to the nearest hit on its event mask's layers.
    public class PhysicsRaycaster : UIBehaviour
    {
        public LayerMask eventMask = -1;
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }
        [NonSerialized] GameObject m_Selected;
        public GameObject currentSelectedGameObject => m_Selected;
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) current = null; }

        // The tap of this frame: the camera ray's nearest hit, then that object's EventTrigger gets
        // enter, down, up and click, and becomes the selected object.
        internal static void Process()
        {
            if (!Input.s_Tapped || current == null) return;
            Camera cam = Camera.main;
            if (cam == null) return;
            var raycaster = cam.GetComponent<PhysicsRaycaster>();
            int mask = raycaster != null ? raycaster.eventMask.value : Physics.DefaultRaycastLayers;
            if (!Physics.Raycast(cam.ScreenPointToRay(Input.s_Position), out RaycastHit hit, Mathf.Infinity, mask)) { current.m_Selected = null; return; }
            EventTrigger trigger = hit.collider.GetComponentInParent<EventTrigger>();
            current.m_Selected = trigger != null ? trigger.gameObject : null;
            if (trigger == null) return;
            var data = new PointerEventData(current);
            foreach (var id in new[] { EventTriggerType.PointerEnter, EventTriggerType.PointerDown, EventTriggerType.Select, EventTriggerType.PointerUp, EventTriggerType.PointerClick })
                if (!Object.IsNull(trigger)) trigger.Execute(id, data);
        }

        // The host's click on a UI object: it becomes the selected object, its EventTrigger gets
        // the pointer events, then its Button's onClick runs when the Button is interactable.
        internal static void Click(GameObject go)
        {
            if (current == null || !go.activeInHierarchy) return;
            current.m_Selected = go;
            var data = new PointerEventData(current);
            var trigger = go.GetComponent<EventTrigger>();
            foreach (var id in new[] { EventTriggerType.PointerEnter, EventTriggerType.PointerDown, EventTriggerType.Select, EventTriggerType.PointerUp, EventTriggerType.PointerClick })
                if (trigger != null) trigger.Execute(id, data);
            var button = go.GetComponent<UI.Button>();
            if (button != null && button.isActiveAndEnabled && button.interactable) button.onClick.Invoke();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }
    public class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public Font font;
        public int fontSize = 14;
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Filled }
        public Sprite sprite;
        public Type type;
        public float fillAmount = 1;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        [Serializable] public class ButtonClickedEvent : Events.UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class InputField : Selectable
    {
        public string text = "";
    }

    public class Shadow : UIBehaviour
    {
        public Vector2 effectDistance = new Vector2(1, -1);
    }
    public class Outline : Shadow { }
}

namespace UnityEngine
{
    public enum RenderMode { WorldSpace }
    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
    }

    public static partial class Engine
    {
        /// <summary>The host's tap: touch 0 and the mouse at ground point (x, z) for the next frame.</summary>
        public static void Tap(float x, float z) { Input.Tap(new Vector2(x, z)); RunFrame(); }
        /// <summary>The host's click: a finger on the UI object go, then a frame.</summary>
        public static void Click(GameObject go) { EventSystems.EventSystem.Click(go); RunFrame(); }
    }
}
