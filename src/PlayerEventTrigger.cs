/*
 * Lazily found or created singleton that wires EventTrigger components to the player controller's
 * PointDown handler.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class PlayerEventTrigger : MonoBehaviour {

    static PlayerEventTrigger m_Instance = null;

    public PlayerController m_PlayerCtlr { get; set; }

    public static PlayerEventTrigger Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = FindObjectOfType(typeof(PlayerEventTrigger)) as PlayerEventTrigger;
            }

            // When none exists in the scene, a new GameObject carrying this component is made.
            if (m_Instance == null)
            {
                GameObject instance = new GameObject("PlayerEventTrigger");
                m_Instance = instance.AddComponent(typeof(PlayerEventTrigger)) as PlayerEventTrigger;
            }

            return m_Instance;
        }
    }

    void OnApplicationQuit()
    {
        m_Instance = null;
    }

    public void AddEventTrigger(EventTrigger eventTrigger)
    {
        EventTrigger.Entry entry = new EventTrigger.Entry();
        EventTrigger.TriggerEvent trigger = new EventTrigger.TriggerEvent();
        // m_PlayerCtlr must be set before this call; each call adds one more entry bound to that
        // controller's PointDown.
        trigger.AddListener(m_PlayerCtlr.PointDown);
        entry.callback = trigger;
        eventTrigger.triggers.Add(entry);
    }
}
