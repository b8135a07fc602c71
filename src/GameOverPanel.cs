/*
 * Runs the game-over screen: Awake finds the child buttons by path and hooks each to a click
 * handler, and those handlers hand control to LevelManager and UIManager to go home, replay or
 * open the shop. Each time the panel is enabled it waits half a second and asks PlatformControl
 * for a native ad, registering NativeCallBack in PlatformControl's static callback slot. A reply
 * other than the two special strings is split on '|', and its first field is downloaded as an
 * image, turned into a sprite and shown on the NATIVE child. The panel keeps that sprite so it can
 * destroy it and its texture later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GameOverPanel : MonoBehaviour
{
    GameObject homeButton;
    GameObject skipButton;
    Text skipButtonText;
    GameObject evaluateButton;
    GameObject againButton;
    GameObject shopButton;
    GameObject nativeAD;
    /// <summary>
    /// Fields of the last native ad reply; only index 0, the image URL, is read.
    /// </summary>
    private string[] nativeInfo;
    /// <summary>
    /// Null until the first image arrives, which ReleaseAdSprite checks before destroying anything.
    /// </summary>
    private Sprite adSprite;
    // Use this for initialization
    private void Awake()
    {
        // Done in Awake, which runs before OnEnable, so nativeAD is found before any ad image
        // loaded from OnEnable can be assigned to it.
        InitComponent();
    }
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    void InitComponent()
    {
        // Paths are relative to this panel; Transform.Find returns null for a missing child, so
        // reading .gameObject here throws if the hierarchy is renamed.
        nativeAD = transform.Find("Contains/NATIVE").gameObject;

        UIEventListener.Get(nativeAD).onClick = OnClickNative;
        homeButton = transform.Find("homeButton").gameObject;
        UIEventListener.Get(homeButton).onClick = OnClickHomeButton;

        skipButton = transform.Find("Contains/skipButton").gameObject;
        UIEventListener.Get(skipButton).onClick = OnClickJumpLevel;
        skipButtonText = skipButton.transform.Find("Text").GetComponent<Text>();
        skipButtonText.text = "跳过";
        skipButton.SetActive(LevelManager.Instance.IsFailOverTime());
        skipButton.SetActive(false);
        evaluateButton = transform.Find("Contains/evaluateButton").gameObject;
        UIEventListener.Get(evaluateButton).onClick = OnClickEvaluate;
        evaluateButton.SetActive(false);
        againButton = transform.Find("Contains/againButton").gameObject;
        UIEventListener.Get(againButton).onClick = OnClickResetButton;
        shopButton = transform.Find("Contains/shopButton").gameObject;
        UIEventListener.Get(shopButton).onClick = OnClickShopButton;
    }
    void OnClickHomeButton(GameObject obj)
    {
        // Levels are torn down before the UI stack is cleared and the main UI is created, so the
        // main screen starts with no level behind it.
        LevelManager.Instance.DestroyAllLevels();
        UIManager.Instance.PopAll();

        UIManager.Instance.CreateUI(UIType.UI_MAIN);
    }
    public void OnClickResetButton(GameObject obj)
    {
        // A fresh level is built first, then PopAll clears the UI stack; the retry counter in
        // AchievementManager goes up by one per click.
        LevelManager.Instance.CreateLevel();
        UIManager.Instance.PopAll();
        AchievementManager.Instance.StartAgainTime++;
    }
    public void OnClickShopButton(GameObject obj)
    {
        UIManager.Instance.CreateUI(UIType.UI_SHOP);
    }
    public void OnClickJumpLevel(GameObject obj)
    {
    }
    public void ShowVedioComplete()
    {
        skipButton.SetActive(false);
        // FinishLevel is called with false before CreateLevel, so the current level is closed out
        // before the next one is built.
        LevelManager.Instance.FinishLevel(false);
        LevelManager.Instance.CreateLevel();
        UIManager.Instance.PopAll();
    }
    public void OnClickEvaluate(GameObject obj)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cashballwinner");
    }
    void OnEnable()
    {
        // Started on every enable, so reopening the panel requests a new ad; Unity stops the
        // coroutine if the object is deactivated before the half second passes.
        StartCoroutine(DelayLoad());
    }
    public void OnClickNative(GameObject obj)
    {
        // nativeCallBack is a single static slot, so this replaces whatever handler was set
        // before; the click reply itself is ignored and a new ad is loaded.
        PlatformControl.nativeCallBack = NativeClickCallBack;
        PlatformControl.Instance.SDKCallBack(ADTYPE.NATIVECLICK);
    }
    public void NativeClickCallBack(string result)
    {
        LoadAd(0);
    }

    /// 延迟0.5秒初始化
    IEnumerator DelayLoad()
    {
        yield return new WaitForSeconds(0.5f);
        LoadAd(0);
    }

    /// 预加载原生视频广告
    public void LoadAd(int item)
    {
        Debug.Log("Load ad:" + item);
        // Registered before the SDK call so that even a reply delivered during the call reaches
        // NativeCallBack.
        PlatformControl.nativeCallBack = NativeCallBack;
        PlatformControl.Instance.SDKCallBack(ADTYPE.NATIVE);
    }

    // 原生广告回调
    public void NativeCallBack(string result)
    {
        // "2" ends the exchange and leaves the panel unchanged.
        if (result == "2")
        {
            return;
        }
        else if (result == "CLICK")
        {
            // On "CLICK" the handler is re-registered and another native ad is requested, the same
            // as LoadAd without its log line.
            PlatformControl.nativeCallBack = NativeCallBack;
            PlatformControl.Instance.SDKCallBack(ADTYPE.NATIVE);
            return;
        }
        else
        {
            // Any other reply is read as '|'-separated fields: for example "u|x|y" gives three
            // entries, and u is fetched as the image.
            nativeInfo = result.Split('|');
            if (nativeInfo.Length > 0)
            {
                StartCoroutine(GetImage(nativeInfo[0]));
            }
        }
    }
    IEnumerator GetImage(string url)
    {
        // If the download fails, nothing is shown and the request is only disposed.
        WWW www = new WWW(url);

        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            // The sprite covers the whole texture, with its pivot at the bottom-left corner (0,0).
            Sprite sp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));
            nativeAD.GetComponent<Image>().sprite = sp;
            // The new sprite is assigned before the old one is released, so the Image never points
            // at a destroyed sprite.
            ReleaseAdSprite();
            adSprite = sp;
            Debug.LogError("GetImage===" + url);
            // NATIVE is activated only after a successful download, so a failed fetch leaves its
            // earlier state.
            nativeAD.SetActive(true);
        }
        www.Dispose();
    }
    // The ad image's sprite and texture were made in GetImage, so they go when it is replaced or
    // the panel is destroyed.
    void ReleaseAdSprite()
    {
        if (adSprite != null)
        {
            Destroy(adSprite.texture);
            Destroy(adSprite);
        }
    }
    private void OnDestroy()
    {
        ReleaseAdSprite();
    }
}
