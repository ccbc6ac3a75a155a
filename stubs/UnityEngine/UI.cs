// Stand-in for Unity's UI, events and event systems (not Unity's code): the values the game sets
// and the listeners it adds. Left out: layout, drawing, raycasting of the UI and the event system
// itself; the host invokes the clicks and drags.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }
        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray())
                call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }
        public bool preserveAspect { get; set; }
        public Material material { get; set; }
    }

    public class Text : MonoBehaviour
    {
        public string text { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public class ButtonClickedEvent : Events.UnityEvent { }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        /// <summary> A copy gets listeners of its own, none of the original's added at run time. </summary>
        internal override Component Copy(GameObject owner)
        {
            Button c = (Button)base.Copy(owner);
            c.onClick = new ButtonClickedEvent();
            return c;
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        /// <summary> How far the pointer moved since the last event, in pixels. </summary>
        public Vector2 delta { get; set; }
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }
}
