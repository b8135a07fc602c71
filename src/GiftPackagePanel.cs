using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gift panel: grants addDollarNum coins for a rewarded video, with a claim cooldown kept in
/// PlayerPrefs.
/// </summary>
public class GiftPackagePanel : MonoBehaviour
{
    Text title;
    Text addDiamondNumText;
    GameObject adButton;
    Text adButtonText;
    GameObject closeButton;

    public int addDollarNum = 100;
    public const string NEXT_AD_GIFT_TIME = "NEXT_AD_GIFT_TIME";
    bool isTimingAd = false;
    Text giftTimeText;
    public float adRewardOffTime;
    /// <summary>
    /// Next time the video gift may be claimed; MainUi reads it too. With nothing stored it is
    /// DateTime.MinValue, so the gift counts as available. Written with ToString and read with
    /// Convert.ToDateTime, both using the invariant culture, so a change of locale reads it the same.
    /// </summary>
    public static DateTime NextAdTime
    {
        get
        {
            string ts_str = PlayerPrefs.GetString(NEXT_AD_GIFT_TIME, string.Empty);
            if (ts_str == string.Empty)
            {
                return DateTime.MinValue;
            }
            return Convert.ToDateTime(ts_str, CultureInfo.InvariantCulture);

        }
        set
        {
            PlayerPrefs.SetString(NEXT_AD_GIFT_TIME, value.ToString(CultureInfo.InvariantCulture));
        }
    }
    // Use this for initialization
    private void Awake()
    {
        InitComponent();

    }
    private void Start()
    {
        RefreshAdGiftTime();

    }
    // Update is called once per frame
    void Update()
    {
        // During a cooldown the state is rechecked every frame. Once NextAdTime passes, isTimingAd
        // turns false and the countdown text hides in the same frame.
        if (isTimingAd)
        {
            RefreshAdGiftTime();
            if (isTimingAd)
            {
                giftTimeText.text = TimeTools.GetHourStrByTs(NextAdTime - DateTime.Now);
            }
        }

    }

    private void InitComponent()
    {
        title = transform.Find("title").GetComponent<Text>();
        title.text = "礼包";
        addDiamondNumText = transform.Find("diamondAddNum").GetComponent<Text>();
        addDiamondNumText.text = "+" + addDollarNum.ToString();
        adButton = transform.Find("adButton").gameObject;
        adButtonText = adButton.transform.Find("Text").GetComponent<Text>();
        adButtonText.text = "领取";
        UIEventListener.Get(adButton).onClick = OnClickAdButton;
        closeButton = transform.Find("closeButton").gameObject;
        UIEventListener.Get(closeButton).onClick = CloseThis;
        giftTimeText = adButton.transform.Find("timingText").GetComponent<Text>();
    }

    public void RefreshAdGiftTime()
    {
        // Zero or negative remaining seconds means no cooldown.
        isTimingAd = (NextAdTime - DateTime.Now).TotalSeconds > 0;
        giftTimeText.gameObject.SetActive(isTimingAd);
    }
    public void OnClickAdButton(GameObject obj)
    {
        //take ad to get diamond
        if (isTimingAd)
        {
            return;
        }
        PlatformControl.sdkCallBack = ShowVideoCallBack;
        PlatformControl.Instance.SDKCallBack(ADTYPE.REWARD);
    }
    public void ShowVideoCallBack(bool result)
    {
        // Coins are added only when the video reports success.
        if (result)
        {
            ShowVedioAdComplete();
        }
    }
    public void ShowVedioAdComplete()
    {
        UserDataManager.Instance.ChangeCoin(addDollarNum);
        TalkingDataTools.Instance.TkGetVirtualMonney(addDollarNum, "看广告领；礼包");
        // adRewardOffTime is in hours: 1.5 sets the next claim 90 minutes from now.
        NextAdTime = DateTime.Now.AddHours(adRewardOffTime);
        //refresh ad gift time
        RefreshAdGiftTime();
        // Lets MainUi update its gift button to the new cooldown.
        EventDispatcher.Instance.InvokeEvent(EventNameList.EV_REFRESH_GIFT_PACKAGE_TIME);
    }
    public void CloseThis(GameObject obj)
    {
        UIManager.Instance.PopUi();
        EventDispatcher.Instance.InvokeEvent(EventNameList.EV_SHOW_MAIN_EFFECT);

    }
}
