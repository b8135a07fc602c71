// Stand-in for the ad networks: prints the interstitials it is asked for. Rewarded videos come through
// PlatformControl.
using UnityEngine;

/// <summary>
/// The ad config that the game's server sends.
/// </summary>
public class HttpData {
    public int interAdOffTime = 3;
}

public class AdsManager : SingletonMonoBehaviour<AdsManager> {
    public HttpData curHttpData = new HttpData();

    public void ShowInsertAd(int type) {
        Debug.Log("AdsManager: shows an interstitial ad (" + type + ")");
    }
}
