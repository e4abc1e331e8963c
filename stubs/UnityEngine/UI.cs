// Stand-in for Unity's uGUI (UnityEngine.UI, UnityEngine.EventSystems, UnityEngine.Events) and
// its canvas: data holders that the debug console is built from. Nothing is drawn or laid out.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() => listeners.ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        readonly List<UnityAction<T0>> listeners = new List<UnityAction<T0>>();
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) => listeners.ForEach(call => call(arg0));
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
    }

    public class BaseInputModule : UIBehaviour
    {
    }

    public class StandaloneInputModule : BaseInputModule
    {
    }

    public class EventTrigger : MonoBehaviour
    {
    }
}

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay }

    public enum TextAnchor { MiddleLeft, MiddleCenter }

    public sealed class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public int sortingOrder;
    }

    public sealed class CanvasGroup : Behaviour
    {
    }

    public sealed class CanvasRenderer : Component
    {
    }

    public sealed class Font : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : UIBehaviour
    {
        public Color color = Color.white;
        public bool raycastTarget = true;
    }

    public class Image : Graphic
    {
        public enum Type { Simple, Sliced }
        public Type type;
    }

    public class Text : Graphic
    {
        public string text;
        public Font font;
        public float lineSpacing;
        public TextAnchor alignment;
    }

    public class GraphicRaycaster : UIBehaviour
    {
    }

    public class Selectable : UIBehaviour
    {
        public enum Transition { ColorTint }
        public Transition transition;
        public Graphic targetGraphic;
    }

    public class Button : Selectable
    {
        /// <summary>
        /// Fires only when code calls Invoke; no pointer input reaches it, unlike Unity, where a
        /// click on the button fires it.
        /// </summary>
        public UnityEvent onClick = new UnityEvent();
    }

    public class Toggle : Selectable
    {
        bool on;
        public Graphic graphic;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        /// <summary>A new value invokes onValueChanged.</summary>
        public bool isOn
        {
            get => on;
            set
            {
                if (on == value)
                    return;
                // The graphic is left as it is here, whereas Unity's Toggle also fades it in or
                // out when the value changes.
                on = value;
                onValueChanged.Invoke(value);
            }
        }
    }

    public class Scrollbar : Selectable
    {
        public RectTransform handleRect;
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
        public bool horizontal = true;
        public Scrollbar verticalScrollbar;
    }

    public class VerticalLayoutGroup : UIBehaviour
    {
        public bool childForceExpandHeight = true;
    }

    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }
        public FitMode verticalFit;
    }
}
