/*
 * Toggles the voice and vibration flags on UserDataManager, each shown as an open/close button
 * pair with one button of each pair active. Awake reads the stored flags to choose the visible
 * button in each pair, and each click flips the flag and swaps the pair. Closing raises
 * EV_SHOW_MAIN_EFFECT before popping the UI, so the main menu turns its logo effect back on. Half
 * a second after each enable it also requests a native ad through PlatformControl's static
 * callback and shows the downloaded image on its NATIVE child, keeping the sprite it creates so it
 * can destroy it later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SettingPanel : MonoBehaviour
{
    Text titleText;
    Text voiceText;
    Text vibrateText;
    Transform allContain;
    GameObject openVoiceButton, closeVoiceButton;
    GameObject openVibrateButton, closeVibrateButton;
    GameObject closeButton;
    GameObject userProtocol;
    GameObject nativeAD;
    /// <summary>
    /// Fields of the last native ad reply; only the first, the image URL, is used.
    /// </summary>
    private string[] nativeInfo;
    /// <summary>
    /// Null until an image has loaded; ReleaseAdSprite skips it while null.
    /// </summary>
    private Sprite adSprite;

    private void Awake()
    {
        InitComponent();
    }

    public void OnClickNative(GameObject obj)
    {
        // This replaces the static handler any other panel has set; the reply is ignored and a
        // fresh ad is loaded.
        PlatformControl.nativeCallBack = NativeClickCallBack;
        PlatformControl.Instance.SDKCallBack(ADTYPE.NATIVECLICK);
    }
    public void NativeClickCallBack(string result)
    {
        LoadAd(0);
    }

    void OnEnable()
    {
        // Runs on every enable, and Unity stops it if the panel is deactivated within the half
        // second.
        StartCoroutine(DelayLoad());
    }
    IEnumerator DelayLoad()
    {
        yield return new WaitForSeconds(0.5f);
        LoadAd(0);
    }

    /// 预加载原生视频广告
    public void LoadAd(int item)
    {
        Debug.Log("Load ad:" + item);
        // Registered before the SDK call so that a reply delivered during the call still lands
        // here.
        PlatformControl.nativeCallBack = NativeCallBack;
        PlatformControl.Instance.SDKCallBack(ADTYPE.NATIVE);
    }

    // 原生广告回调
    public void NativeCallBack(string result)
    {
        // "2" returns without touching the panel.
        if (result == "2")
        {
            return;
        }
        else if (result == "CLICK")
        {
            // "CLICK" re-registers this handler and requests another native ad.
            PlatformControl.nativeCallBack = NativeCallBack;
            PlatformControl.Instance.SDKCallBack(ADTYPE.NATIVE);
            return;
        }
        else
        {
            // For example, "u|x" splits into two fields, and u is downloaded as the image.
            nativeInfo = result.Split('|');
            if (nativeInfo.Length > 0)
            {
                StartCoroutine(GetImage(nativeInfo[0]));
            }
        }
    }
    IEnumerator GetImage(string url)
    {
        // On a download error, nothing is shown and the request is only disposed.
        WWW www = new WWW(url);

        yield return www;
        if (string.IsNullOrEmpty(www.error))
        {
            Texture2D texture2D = www.texture;
            // The sprite spans the whole texture, with its pivot at (0,0).
            Sprite sp = Sprite.Create(texture2D, new Rect(0, 0, texture2D.width, texture2D.height), new Vector2(0, 0));
            nativeAD.GetComponent<Image>().sprite = sp;
            // The old sprite is destroyed only after the Image holds the new one, so no destroyed
            // sprite stays assigned.
            ReleaseAdSprite();
            adSprite = sp;
            Debug.LogError("GetImage===" + url);
            // Activated only after a good download.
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
    // Update is called once per frame
    void Update()
    {

    }
    public void InitComponent()
    {
        // NATIVE sits directly under this panel, unlike the game-over panel, where it sits under
        // Contains.
        nativeAD = transform.Find("NATIVE").gameObject;
        UIEventListener.Get(nativeAD).onClick = OnClickNative;
        titleText = transform.Find("title").GetComponent<Text>();
        allContain = transform.Find("AllContain");
        voiceText = allContain.transform.Find("Voice/Text").GetComponent<Text>();
        vibrateText = allContain.transform.Find("Vibrate/Text").GetComponent<Text>();

        openVoiceButton = allContain.transform.Find("Voice/openVoice").gameObject;
        // openVoice shows while voice is on and closeVoice while it is off, so the visible button
        // reflects the stored flag; both buttons share one handler.
        openVoiceButton.SetActive(!UserDataManager.Instance.IsCloseVoice);
        UIEventListener.Get(openVoiceButton).onClick = OnClickVoiceButton;

        closeVoiceButton = allContain.transform.Find("Voice/closeVoice").gameObject;
        closeVoiceButton.SetActive(UserDataManager.Instance.IsCloseVoice);
        UIEventListener.Get(closeVoiceButton).onClick = OnClickVoiceButton;





        openVibrateButton = allContain.transform.Find("Vibrate/openVibrate").gameObject;
        openVibrateButton.SetActive(!UserDataManager.Instance.IsCloseShake);
        UIEventListener.Get(openVibrateButton).onClick = OnClickVibrate;

        closeVibrateButton = allContain.transform.Find("Vibrate/closeVibrate").gameObject;
        closeVibrateButton.SetActive(UserDataManager.Instance.IsCloseShake);
        UIEventListener.Get(closeVibrateButton).onClick = OnClickVibrate;

        closeButton = transform.Find("closeButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;

        userProtocol = transform.Find("userProtocol").gameObject;
        UIEventListener.Get(userProtocol).onClick = OnClickUserProtocol;
    }
    public void OnClickVoiceButton(GameObject obj)
    {
        // The two buttons are told apart by GameObject name, so any click on an object not named
        // exactly "openVoice" takes the else branch and turns voice on.
        if (obj.name == "openVoice")
        {
            UserDataManager.Instance.IsCloseVoice = true;
            openVoiceButton.SetActive(false);
            closeVoiceButton.SetActive(true);
        }
        else
        {
            UserDataManager.Instance.IsCloseVoice = false;
            openVoiceButton.SetActive(true);
            closeVoiceButton.SetActive(false);
        }

    }

    void OnClickVibrate(GameObject obj)
    {
        // As with voice, only an object named exactly "openVibrate" turns vibration off; the other
        // button turns it on.
        if (obj.name == "openVibrate")
            {
            UserDataManager.Instance.IsCloseShake = true;
            openVibrateButton.SetActive(false);
            closeVibrateButton.SetActive(true);
        }
        else
        {
            UserDataManager.Instance.IsCloseShake = false;
            openVibrateButton.SetActive(true);
            closeVibrateButton.SetActive(false);
        }
    }
    public void CloseThis(GameObject obj)
    {
        // The event is raised before PopUi, and MainUi's listener turns its logo effect back on.
        EventDispatcher.Instance.InvokeEvent(EventNameList.EV_SHOW_MAIN_EFFECT);
        UIManager.Instance.PopUi();
    }
    public void OnClickUserProtocol(GameObject obj)
    {
        SDK.showUserProtocol();
    }
}
