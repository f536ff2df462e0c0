// Stand-in for Unity's UI: events, Button, Toggle and ToggleGroup, Text, Image, RawImage,
// InputField, Canvas, EventTrigger and the mesh-effect types. Nothing is drawn; the state is kept.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    public class UnityEvent
    {
        List<UnityAction> m_Listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { m_Listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in m_Listeners.ToArray())
            {
                call();
            }
        }
    }

    public class UnityEvent<T0>
    {
        List<UnityAction<T0>> m_Listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) { m_Listeners.Add(call); }

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in m_Listeners.ToArray())
            {
                call(arg0);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class BaseEventData
    {
    }

    public enum EventTriggerType
    {
        PointerEnter,
        PointerExit,
        PointerDown,
        PointerUp,
        PointerClick
    }

    public class EventTrigger : MonoBehaviour
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        {
        }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        public List<Entry> triggers = new List<Entry>();

        /// <summary>
        /// Runs the entries of one event type, as the event system does on a pointer event.
        /// </summary>
        public void Raise(EventTriggerType type)
        {
            foreach (Entry entry in triggers.ToArray())
            {
                if (entry.eventID == type)
                {
                    entry.callback.Invoke(new BaseEventData());
                }
            }
        }
    }
}

namespace UnityEngine
{
    public class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>
        /// A tap: pointer down and up to the object's EventTriggers, then the click; nothing when
        /// the button is not interactable.
        /// </summary>
        public void Tap()
        {
            if (!interactable || !isActiveAndEnabled)
            {
                return;
            }
            foreach (EventTrigger trigger in GetComponents<EventTrigger>())
            {
                trigger.Raise(EventTriggerType.PointerDown);
            }
            foreach (EventTrigger trigger in GetComponents<EventTrigger>())
            {
                trigger.Raise(EventTriggerType.PointerUp);
            }
            onClick.Invoke();
        }
    }

    public class Toggle : Selectable
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_IsOn;
        public ToggleEvent onValueChanged = new ToggleEvent();
        public ToggleGroup group;

        /// <summary>
        /// Turning a grouped toggle on turns the group's others off first; each change raises
        /// onValueChanged.
        /// </summary>
        public bool isOn
        {
            get { return m_IsOn; }
            // Switching a grouped toggle off is always accepted here; Unity switches it back on
            // when it is the group's only toggle that is on and allowSwitchOff is false.
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (value && group != null)
                {
                    group.NotifyToggleOn(this);
                }
                onValueChanged.Invoke(m_IsOn);
            }
        }

        public void Tap()
        {
            if (!interactable || !isActiveAndEnabled)
            {
                return;
            }
            if (m_IsOn && group != null && !group.allowSwitchOff)
            {
                return;
            }
            isOn = !m_IsOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        public bool allowSwitchOff;

        internal void NotifyToggleOn(Toggle on)
        {
            foreach (Toggle t in gameObject.transform.root.gameObject.GetComponentsInChildren<Toggle>(true))
            {
                if (t != on && t.group == this)
                {
                    t.isOn = false;
                }
            }
        }
    }

    public class InputField : Selectable
    {
        public string text = string.Empty;
    }

    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }

    public class VertexHelper
    {
        List<UIVertex> m_Verts = new List<UIVertex>();

        public int currentVertCount { get { return m_Verts.Count; } }
        public void AddVert(UIVertex v) { m_Verts.Add(v); }
        public void PopulateUIVertex(ref UIVertex vertex, int i) { vertex = m_Verts[i]; }
        public void SetUIVertex(UIVertex vertex, int i) { m_Verts[i] = vertex; }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
