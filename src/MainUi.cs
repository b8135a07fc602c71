/*
 * Drives the main menu. Awake finds the buttons and texts under AllContain and subscribes to two
 * EventDispatcher events, which OnDestroy removes. Start registers the camera's AudioSource, may
 * open the sign panel, and logs in with RefreshInputNameShow as the callback. Buttons that open
 * another panel hide the logo particle effect first, and EV_SHOW_MAIN_EFFECT, raised by
 * SettingPanel and GiftPackagePanel when they close, turns it back on. A name prompt appears while
 * no user name is stored, and the gift button shows either a countdown text or a playing
 * animation, depending on GiftPackagePanel.NextAdTime.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class MainUi : MonoBehaviour
{
    Transform buttonsRoot;
    GameObject shareButton;
    GameObject settingButton;
    GameObject signButton;

    GameObject playButton;
    GameObject evaluateButton;
    GameObject shopButton;
    GameObject giftPackageButton;
    Animation giftAnim;
    GameObject achieveButton;
    Text giftTimeText;
    Text playText;
    bool isTimingAdGift = false;
    private GameObject inputNameImage;
    private Text inputTitleText;
    private InputField inputName;
    private GameObject okButton;
    private Text okText;
    private GameObject effect;
    private Text nameText;

    private void Awake()
    {
        InitComponent();
    }
    // Use this for initialization
    void Start()
    {
        // Camera.main must exist and carry an AudioSource; it is added before RefreshAudioSources
        // so the refresh includes it.
        AudioManager.Instance.AddSource(Camera.main.GetComponent<AudioSource>());
        AudioManager.Instance.RefreshAudioSources();
        CheckOpenSignPanel();
        // Whether the name prompt shows depends on UserName, so it is decided in the login
        // callback rather than here.
        LoginAndExitManager.Instance.Login(RefreshInputNameShow);

    }

    // Update is called once per frame
    void Update()
    {

    }
    void InitComponent()
    {
        // Each lookup below is relative to this root, and a missing child throws when .gameObject
        // is read.
        buttonsRoot = transform.Find("AllContain/Buttons");

        settingButton = buttonsRoot.Find("settingButton").gameObject;
        UIEventListener.Get(settingButton).onClick = OnClickSettingButton;

        signButton = buttonsRoot.Find("signButton").gameObject;
        UIEventListener.Get(signButton).onClick = OnClickSignButton;


        playButton = buttonsRoot.Find("playButton").gameObject;
        UIEventListener.Get(playButton).onClick = ClickPlayButton;
        playText = playButton.transform.Find("playText").GetComponent<Text>();

        evaluateButton = buttonsRoot.Find("evaluateButton").gameObject;
        UIEventListener.Get(evaluateButton).onClick = OnClickEvaluateButton;
        evaluateButton.SetActive(false);

        shopButton = buttonsRoot.Find("shopButton").gameObject;
        UIEventListener.Get(shopButton).onClick = OnClickShopButton;

        achieveButton = buttonsRoot.transform.Find("achieveButton").gameObject;
        UIEventListener.Get(achieveButton).onClick = OnClickAchieve;

        giftPackageButton = buttonsRoot.Find("giftPackageButton").gameObject;
        UIEventListener.Get(giftPackageButton).onClick = OnClickGiftButton;
        giftAnim = giftPackageButton.transform.Find("Image").GetComponent<Animation>();
        giftTimeText = giftPackageButton.transform.Find("Text").GetComponent<Text>();
        inputNameImage = transform.Find("AllContain/inputNameImage").gameObject;
        inputNameImage.SetActive(true);
        inputName = inputNameImage.transform.Find("InputField").GetComponent<InputField>();
        okButton = inputNameImage.transform.Find("okButton").gameObject;
        UIEventListener.Get(okButton).onClick = OnClickOkButton;
        okText = okButton.transform.Find("Text").GetComponent<Text>();

        effect = transform.Find("AllContain/logo/Particle System").gameObject;
        // Both listeners added here are removed in OnDestroy, so the dispatcher keeps no handler
        // of a destroyed menu.
        EventDispatcher.Instance.AddEventListener(EventNameList.EV_SHOW_MAIN_EFFECT,ShowEffect);

        nameText = transform.Find("AllContain/Name").GetComponent<Text>();
        nameText.gameObject.SetActive(false);

        // GiftPackagePanel raises this after a reward is claimed, so the button's timer appears
        // without reopening the menu.
        EventDispatcher.Instance.AddEventListener(EventNameList.EV_REFRESH_GIFT_PACKAGE_TIME,RefreshAdGiftTime);

        inputTitleText = inputNameImage.transform.Find("Text").GetComponent<Text>();
        // Kept hidden until RefreshInputNameShow decides after login.
        inputNameImage.SetActive(false);
        inputTitleText.text = "开始游戏";
        playText.text = "开始";
        okText.text = "确定";
    }

    void OnClickSettingButton(GameObject obj)
    {
        // The effect stays hidden while another panel is on top; ShowEffect restores it when that
        // panel closes.
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_SETTING);
    }
    public void ClickPlayButton(GameObject obj)
    {
        LevelManager.Instance.CreateLevel();
        UIManager.Instance.PopAll();
        // The menu destroys itself after PopAll, and OnDestroy then removes its event listeners.
        Destroy(gameObject);
    }
    void OnClickEvaluateButton(GameObject obj)
    {
        Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.cashballwinner");
    }
    void OnClickShopButton(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_SHOP);
    }

    void OnClickGiftButton(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_GIFT_PACKAGE);
    }
    void OnClickSignButton(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_SIGN_PANEL);

    }
    public void RefreshAdGiftTime(object obj)
    {
        // The timer shows only while the stored next time is still ahead; with nothing stored,
        // NextAdTime is DateTime.MinValue, the difference is negative, and the animation plays.
        isTimingAdGift = (GiftPackagePanel.NextAdTime - System.DateTime.Now).TotalSeconds > 0;
        giftTimeText.gameObject.SetActive(isTimingAdGift);
        if (isTimingAdGift)
        {
            giftAnim.Stop();
            // The scale is reset so the icon returns to its normal size once the animation stops.
            giftAnim.transform.localScale = Vector3.one;
        }
        else
        {
            giftAnim.Play();

        }
    }

    public void RefreshInputNameShow()
    {
        // No stored name counts as a first entry: the prompt is shown and the logo effect hidden,
        // and otherwise the reverse.
        bool isFirstEnter = string.IsNullOrEmpty(UserDataManager.Instance.UserName);
        effect.SetActive(!isFirstEnter);
        inputNameImage.SetActive(isFirstEnter);
    }

    public void OnClickOkButton(GameObject obj)
    {
        string nameStr = inputName.text;
        // An empty entry keeps the prompt open; RefreshName still runs and shows the stored name,
        // which may still be empty.
        if (!string.IsNullOrEmpty(nameStr))
        {
            UserDataManager.Instance.UserName = nameStr;
            inputNameImage.SetActive(false);
            effect.SetActive(true);
        }
        RefreshName();
    }

    public void ShowEffect(object obj)
    {
        effect.SetActive(true);

    }
    void OnDestroy()
    {
        EventDispatcher.Instance.RemoveEventListener(EventNameList.EV_SHOW_MAIN_EFFECT, ShowEffect);
        EventDispatcher.Instance.RemoveEventListener(EventNameList.EV_REFRESH_GIFT_PACKAGE_TIME, RefreshAdGiftTime);

    }
    void RefreshName()
    {
        // With UserName "ab", the label reads "ID:ab".
        nameText.text = "ID:" + UserDataManager.Instance.UserName;
    }

    void CheckOpenSignPanel()
    {
        // The sign panel opens at most once while UIManager's HaveOpenSign stays false, and only
        // inside the seven-day window from first login.
        if (!UIManager.Instance.HaveOpenSign && !CheckSevenDayFromFirst())
        {
            UIManager.Instance.CreateUI(UIType.UI_SIGN_PANEL);
            UIManager.Instance.HaveOpenSign = true;
        }

    }

    bool CheckSevenDayFromFirst()
    {
        DateTime firstDay = UIManager.Instance.GetFirstLoginDayTime();
        DateTime sevenDaysFromFirst = firstDay.AddDays(7);
        DateTime now = DateTime.Now;
        // True only when the moment seven days after first login has passed and today is a later
        // calendar day. Example: a first login on day 1 at 10:00 gives day 8 at 10:00; at day 8 at
        // 23:00 that time has passed but it is the same day, so the result is false; on day 9 it
        // is true.
        if ((sevenDaysFromFirst - now).TotalSeconds < 0 && !TimeTools.IsSameDay(sevenDaysFromFirst, now))
        {
            return true;
        }
        return false;
    }

    public void OnClickAchieve(GameObject obj)
    {
        effect.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_ACHIEVEMENT);
    }
}
