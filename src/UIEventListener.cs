/*
 * Forwards pointer clicks on a GameObject to a single onClick delegate, passing that object. Get
 * returns the object's one listener so callers can set onClick on it, and a click with nothing set
 * does nothing.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIEventListener : MonoBehaviour, IPointerClickHandler {
    public delegate void VoidDelegate(GameObject go);
    public VoidDelegate onClick;

    /// <summary>
    /// Returns the object's listener, adding one where it has none.
    /// </summary>
    public static UIEventListener Get(GameObject go) {
        var listener = go.GetComponent<UIEventListener>();
        if (listener == null) {
            listener = go.AddComponent<UIEventListener>();
        }
        return listener;
    }

    public void OnPointerClick(PointerEventData eventData) {
        if (onClick != null) {
            onClick(gameObject);
        }
    }
}
