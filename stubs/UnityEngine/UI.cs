// Stand-in for the engine's UI components (UnityEngine.UI), the event system's click interface
// (UnityEngine.EventSystems) and the scene namespace that the scripts import.
namespace UnityEngine.UI {
    public class Text : MonoBehaviour {
        public string text;
    }

    public class InputField : MonoBehaviour {
        public string text;
    }

    public class Image : MonoBehaviour {
        public Sprite sprite;
    }
}

namespace UnityEngine.EventSystems {
    public interface IPointerClickHandler {
        void OnPointerClick(PointerEventData eventData);
    }

    public class PointerEventData {
    }
}

namespace UnityEngine.SceneManagement {
}
