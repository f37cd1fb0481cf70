// Stand-in for the Unity engine's UI: UnityEngine.UI components holding their state,
// UnityEngine.EventSystems pointer handlers, RectTransform and ICanvasRaycastFilter. Nothing is
// drawn; the host calls the handlers as a touch would. Not the engine.
namespace UnityEngine
{
    public class RectTransform : Component
    {
        public Rect rect;
    }

    public interface ICanvasRaycastFilter
    {
        bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera);
    }
}

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Scrollbar : MonoBehaviour
    {
        public float value;
    }

    public class GridLayoutGroup : MonoBehaviour
    {
        public Vector2 cellSize, spacing;
        public int constraintCount = 2;
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData { }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

// HornButton imports it; nothing of it is used.
namespace UnityEngine.Serialization { }
