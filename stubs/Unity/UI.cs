// Stand-in for Unity's UI, EventSystems, Events, Tilemaps, TextMeshPro and UI Extensions: the values
// and events the game's scripts use; nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

    /// <summary>
    /// Listeners that are methods of Unity objects stand for the persistent listeners of a scene:
    /// a copy of the event (Instantiate) keeps them, pointing at the copied objects.
    /// </summary>
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> listeners = new List<Delegate>();

        /// <summary>
        /// Clears every listener, those standing for persistent ones too; Unity's
        /// RemoveAllListeners leaves persistent listeners in place.
        /// </summary>
        public void RemoveAllListeners() => listeners.Clear();

        internal UnityEventBase CopyWith(Func<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var listener in listeners)
            {
                // A listener on a Unity object is copied even if it came from AddListener, which
                // Unity never copies; listeners on other targets, such as closures or static
                // methods, are dropped.
                if (listener.Target is Object target)
                {
                    copy.listeners.Add(Delegate.CreateDelegate(listener.GetType(), map(target), listener.Method));
                }
            }
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            foreach (UnityAction listener in listeners.ToArray())
            {
                listener();
            }
        }
    }

    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in listeners.ToArray())
            {
                listener(arg0);
            }
        }
    }

    public class UnityEvent<T0, T1> : UnityEventBase
    {
        public void AddListener(UnityAction<T0, T1> call) => listeners.Add(call);

        public void Invoke(T0 arg0, T1 arg1)
        {
            foreach (UnityAction<T0, T1> listener in listeners.ToArray())
            {
                listener(arg0, arg1);
            }
        }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        private void OnEnable()
        {
            current = this;
        }

        /// <summary>
        /// Returns a flag the host sets, where Unity raycasts the pointer against the UI.
        /// </summary>
        public bool IsPointerOverGameObject() => Host.pointerOverGameObject;

        public void SetSelectedGameObject(GameObject selected)
        {
            // Only stores the object; Unity also sends deselect and select events to the old and
            // new selection.
            currentSelectedGameObject = selected;
        }
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }
}

namespace UnityEngine.UI
{
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color selectedColor { get; set; }
        public Color disabledColor { get; set; }
    }

    public class Graphic : UIBehaviour
    {
        [field: UnityEngine.SerializeField] public Color color { get; set; } = Color.white;
        [field: UnityEngine.SerializeField] public Material material { get; set; }
    }

    public class Image : Graphic
    {
        [field: UnityEngine.SerializeField] public Sprite sprite { get; set; }
    }

    public class Selectable : UIBehaviour
    {
        [field: UnityEngine.SerializeField] public bool interactable { get; set; } = true;
        /// <summary>
        /// Highlighted, pressed and disabled colours stay default(Color), all zeros, where Unity's
        /// default colour block gives them visible values.
        /// </summary>
        [field: UnityEngine.SerializeField] public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white, selectedColor = Color.white };
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Canvas : Behaviour
    {
    }

    public class ScrollRect : UIBehaviour
    {
        public RectTransform content;
    }
}

namespace UnityEngine.Tilemaps
{
    public class TileBase : ScriptableObject
    {
    }

    public class Tile : TileBase
    {
    }

    public class Tilemap : Component
    {
        private readonly Dictionary<(int, int, int), TileBase> tiles = new Dictionary<(int, int, int), TileBase>();

        public void SetTile(Vector3Int position, TileBase tile) => tiles[(position.x, position.y, position.z)] = tile;

    }
}

namespace UnityEngine.UI.Extensions
{
    public class RangeSlider : Selectable
    {
        public class RangeSliderEvent : Events.UnityEvent<float, float>
        {
        }

        [SerializeField] private float low;
        [SerializeField] private float high;

        public float MinValue = 0;
        public float MaxValue = 1;
        public RangeSliderEvent OnValueChanged { get; set; } = new RangeSliderEvent();

        public float LowValue
        {
            get => low;
            set => Set(value, high, true);
        }

        public float HighValue
        {
            get => high;
            set => Set(low, value, true);
        }

        public void SetValueWithoutNotify(float low, float high)
        {
            Set(low, high, false);
        }

        /// <summary>
        /// Values are stored as given, with no clamp to MinValue and MaxValue, unlike the UI
        /// Extensions slider, which clamps each value into its range.
        /// </summary>
        private void Set(float newLow, float newHigh, bool notify)
        {
            low = newLow;
            high = newHigh;
            if (notify)
            {
                OnValueChanged.Invoke(low, high);
            }
        }
    }
}

namespace UnityEngine.UI.Extensions.ReorderableList
{
    /// <summary>A list whose elements are dragged into other lists; a list that clones leaves its own element in place.</summary>
    public class ReorderableList : MonoBehaviour
    {
        public class ReorderableListHandler : Events.UnityEvent<ReorderableListEventStruct>
        {
        }

        public RectTransform ContentLayout;
        public bool IsDropable = true;
        public bool CloneDraggedObject;

        [field: SerializeField] public ReorderableListHandler OnElementAdded { get; set; } = new ReorderableListHandler();
        [field: SerializeField] public ReorderableListHandler OnElementRemoved { get; set; } = new ReorderableListHandler();

        /// <summary>
        /// The user drops an element of another list (or of this one) on this list at the given index: it moves here,
        /// or, when its list clones, a copy of it does.
        /// </summary>
        public void Drop(GameObject element, int index)
        {
            var from = element.transform.parent.GetComponentInParent<ReorderableList>();
            if (!IsDropable || from == null)
            {
                return;
            }
            bool clone = from.CloneDraggedObject && from != this;
            GameObject dropped = clone ? Instantiate(element, ContentLayout) : element;
            if (!clone)
            {
                dropped.transform.SetParent(ContentLayout, false);
            }
            dropped.transform.SetSiblingIndex(index);
            var e = new ReorderableListEventStruct { DroppedObject = dropped, IsAClone = clone };
            if (from != this && !clone)
            {
                from.OnElementRemoved.Invoke(e);
            }
            OnElementAdded.Invoke(e);
        }
    }

    public struct ReorderableListEventStruct
    {
        public GameObject DroppedObject;
        public bool IsAClone;
    }
}

namespace TMPro
{
    public class TMP_Text : UnityEngine.UI.Graphic
    {
        [UnityEngine.SerializeField] private float _fontSize = 36;

        [field: UnityEngine.SerializeField] public string text { get; set; } = "";

        public void SetText(string sourceText)
        {
            text = sourceText;
        }
        [field: UnityEngine.SerializeField] public bool enableAutoSizing { get; set; }
        [field: UnityEngine.SerializeField] public float fontSizeMin { get; set; } = 18;
        [field: UnityEngine.SerializeField] public float fontSizeMax { get; set; } = 72;

        /// <summary>With auto sizing, the size the text gets between its least and greatest size.</summary>
        public float fontSize
        {
            get => enableAutoSizing ? UnityEngine.Mathf.Clamp(_fontSize, fontSizeMin, fontSizeMax) : _fontSize;
            set => _fontSize = value;
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }
}

namespace UnityToolbag
{
    /// <summary>Runs actions from any thread on the main thread, in the frame after they were queued.</summary>
    public static class Dispatcher
    {
        private static readonly System.Collections.Concurrent.ConcurrentQueue<Action> pending = new System.Collections.Concurrent.ConcurrentQueue<Action>();

        public static void InvokeAsync(Action action)
        {
            pending.Enqueue(action);
        }

        internal static void RunPending()
        {
            int count = pending.Count;
            for (int i = 0; i < count && pending.TryDequeue(out var action); i++)
            {
                action();
            }
        }

        internal static void Clear()
        {
            while (pending.TryDequeue(out _))
            {
            }
        }
    }
}
