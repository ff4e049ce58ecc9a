// Stand-in for the game engine (no engine here): UI components, click events and the event system.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        private readonly List<Delegate> _calls = new List<Delegate>();

        public void AddListener(UnityAction call) { _calls.Add(call); }

        public void Invoke()
        {
            foreach (Delegate call in _calls.ToList()) ((UnityAction)call)();
        }

        internal UnityEvent Copy(Func<Delegate, Delegate> remap)
        {
            var copy = new UnityEvent();
            copy._calls.AddRange(_calls.Select(remap));
            return copy;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; set; }

        private void OnEnable() { current = this; }
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public UnityEvent onClick = new UnityEvent();

        /// <summary>
        /// The start's click: only an active, enabled, interactable button takes it; the clicked
        /// object becomes the event system's selected one first. A handler's exception is logged.
        /// </summary>
        public bool Click()
        {
            if (!gameObject.activeInHierarchy || !enabled || !interactable) return false;
            if (EventSystem.current != null) EventSystem.current.currentSelectedGameObject = gameObject;
            try { onClick.Invoke(); }
            catch (Exception e) { Debug.LogError(e); }
            return true;
        }
    }

    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        /// <summary>
        /// When unset, this stays null in this stub, whereas Unity's getter falls back to the
        /// graphic's default material.
        /// </summary>
        public Material material { get; set; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Text : Graphic
    {
        public string text { get; set; } = string.Empty;
    }

    public class Slider : Selectable
    {
        /// <summary>
        /// A plain stored value in this stub, unlike Unity's slider, which clamps it to its min and
        /// max, rounds it when whole numbers are on and raises onValueChanged.
        /// </summary>
        public float value { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }
}
