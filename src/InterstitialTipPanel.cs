/*
 * Start waits delayAdTime seconds and calls ShowInterstitialAd, which pops the top UI one second
 * later.
 */
using UnityEngine;

public class InterstitialTipPanel : MonoBehaviour
{
    public float delayAdTime = 2;
    // Use this for initialization
    void Start()
    {
        Invoke("ShowInterstitialAd", delayAdTime);
    }
    public void ShowInterstitialAd()
    {

        Invoke("CloseThis", 1);

    }
    public void CloseThis()
    {
        UIManager.Instance.PopUi();
    }
}
