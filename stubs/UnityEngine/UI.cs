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

        // The scene's event wiring, set by the host: a public method of a script, with the
        // arguments set in the scene. A target inside a prefab points to the clone's part.
        public Object target;
        public string method;
        public object[] args;

        public void Wire(Object target, string method, params object[] args)
        {
            this.target = target; this.method = method; this.args = args;
        }

        // Calls the wired handler; an exception is logged.
        public void Fire()
        {
            if (!target) return;
            try { target.GetType().GetMethod(method).Invoke(target, args); }
            catch (System.Reflection.TargetInvocationException e) { Debug.LogError(e.InnerException); }
        }
    }

    // A click or submit calls the wired handler, unless it is not interactable.
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public void OnPointerClick(PointerEventData eventData) { if (interactable) Fire(); }
        public void OnSubmit(BaseEventData eventData) { if (interactable) Fire(); }
    }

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

        // The handlers on an active object that are enabled and awake.
        public static List<T> Handlers<T>(GameObject go)
        {
            var found = new List<T>();
            foreach (T h in go.GetComponents<T>())
            {
                var b = (Behaviour)(object)h;
                if (go.activeInHierarchy && b.enabled && !(b is MonoBehaviour mb && !mb.awoken)) found.Add(h);
            }
            return found;
        }
    }
}
