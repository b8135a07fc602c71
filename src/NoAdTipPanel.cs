using UnityEngine;

public class NoAdTipPanel : MonoBehaviour
{
    public float delayClose = 2;
    // Use this for initialization
    void Start()
    {
        // Pops itself delayClose seconds after Start (2 by default). The Invoke string must match
        // the method name.
        Invoke("CloseThis", delayClose);
    }

    public void CloseThis()
    {
        UIManager.Instance.PopUi();
    }
}
