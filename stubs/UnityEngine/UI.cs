// Engine stand-in: UI graphics, controls and the event system's selection. Not the engine.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        CanvasRenderer cr = new CanvasRenderer();
        public Color color = Color.white;

        public CanvasRenderer canvasRenderer { get { return cr; } }
        public Canvas canvas { get { return GetComponentInParent<Canvas>(); } }

        internal override void OnCloned() { cr = cr.Copy(); }
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 50;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable { }

    public class Toggle : Selectable
    {
        public bool isOn;
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class Dropdown : Selectable
    {
        public readonly List<string> options = new List<string>();
        public int value;

        public void ClearOptions() { options.Clear(); }
        public void AddOptions(List<string> more) { options.AddRange(more); }
    }
}

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler { }
    public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
    public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }
    public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
    public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface ISubmitHandler : IEventSystemHandler { void OnSubmit(BaseEventData eventData); }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem) { }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
    }

    public class EventSystem : MonoBehaviour
    {
        GameObject selected;

        // An enabled one.
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem es in FindObjectsOfType<EventSystem>()) if (es.enabled) return es;
                return null;
            }
        }

        public GameObject currentSelectedGameObject { get { return selected; } }

        public void SetSelectedGameObject(GameObject go) { SetSelectedGameObject(go, new BaseEventData(this)); }

        // Sends OnDeselect to the old and OnSelect to the new object's handlers.
        public void SetSelectedGameObject(GameObject go, BaseEventData data)
        {
            if (selected == go) return;
            GameObject old = selected;
            selected = go;
            if (old != null) foreach (IDeselectHandler h in Handlers<IDeselectHandler>(old)) h.OnDeselect(data);
            if (go != null) foreach (ISelectHandler h in Handlers<ISelectHandler>(go)) h.OnSelect(data);
        }

        public static List<T> Handlers<T>(GameObject go)
        {
            var found = new List<T>();
            foreach (T h in go.GetComponents<T>()) found.Add(h);
            return found;
        }
    }
}
