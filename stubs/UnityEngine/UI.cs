// Stands in for the Unity engine's UI components (UnityEngine.UI), the EventSystem's selection,
// and the two namespaces that src/ only names in using lines.
namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text { get; set; } = "";

        public override string ToString()
        {
            return "Text \"" + text + "\"";
        }
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite { get; set; }

        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);

        public override string ToString()
        {
            return "Image " + (sprite?.name ?? "(no sprite)") + " " + color;
        }
    }

    public struct ColorBlock
    {
        public Color highlightedColor { get; set; }
    }

    public class Button : MonoBehaviour
    {
        public ColorBlock colors { get; set; }
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : MonoBehaviour
    {
        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject { get; private set; }

        /// <summary>
        /// Only stores the object, unlike Unity's EventSystem, which also sends deselect and select
        /// events to the old and new selection.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            currentSelectedGameObject = selected;
        }
    }
}

namespace UnityEngine.Events
{
    public class UnityEvent
    {
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
    }
}
