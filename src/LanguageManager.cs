/*
 * Looks up localized text by key for the language the player chose. Awake registers the static
 * Instance and loads the LanguageData rows from the LanguageObject asset through
 * ScriptObjectManager's cache. GetLanguageByKey then finds a row by key and picks the column that
 * matches the language stored in PlayerPrefs. Changing the language only rewrites that PlayerPrefs
 * entry, so text already on screen is not updated by this class.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageManager : MonoBehaviour {
    /// <summary>
    /// Read from PlayerPrefs on every access rather than cached, defaulting to TRADITIONCN;
    /// Enum.Parse throws if the stored text is not a LanguageType name.
    /// </summary>
    public LanguageType curLanguageType {
        get {
            return (LanguageType)
                System.Enum.Parse(typeof(LanguageType), PlayerPrefs.GetString(CUR_LANGUAGE_TYPE, "TRADITIONCN"));
        }
        set { PlayerPrefs.SetString(CUR_LANGUAGE_TYPE, value.ToString()); }
    }

    /// <summary>
    /// These are keys passed to GetLanguageByKey, and each must equal some LanguageData.key for the
    /// lookup to succeed.
    /// </summary>
    public const string DAY = "day";
    public const string START_MAKE_MONNEY = "start_make_monney";
    public const string PLAY = "play";
    public const string OK = "ok";
    public const string DAILY_CHECK_IN = "daily_check_in";
    public const string GET = "get";
    public const string HAVE_NOT_ENOUGH_CASH = "have_not_enough_cash";
    public const string PRICE = "price";
    public const string CASH = "cash";
    public const string ENTER_YOUR_EMAIL = "enter_your_email";
    public const string CASH_CARD_DESCRIPTION = "cash_card_description";
    public const string SENT = "sent";
    public const string FREE = "free";

    public const string SHOP = "shop";
    public const string SKIN = "skin";
    public const string TRAIL_EFFECT = "trail_effect";
    public const string GIFT_PACKAGE = "gift_package";
    public const string SETTING = "setting";
    public const string SOUND = "sound";
    public const string VIBRATE = "vibrate";
    public const string LANGUAGE = "language";
    
    public const string ACHIEVE_DESC = "achieve_desc";
    public const string GO = "go";
    public const string NOT_FINISH = "not_finish";
    public const string MYSTERIOUS_REWARD = "mysterious_reward";
    public const string ACHIEVE = "achieve";
    
    public const string NEXT = "next";
    public const string DOUBLE_REWARD = "double_reward";
    
    public const string CHECK_IN = "check_in";
    public const string SKIP = "skip";
    
    public const string SELECT = "select";

    public static LanguageManager Instance;

    private const string CUR_LANGUAGE_TYPE = "CUR_LANGUAGE_TYPE";

    public List<LanguageData> curLanguageData;

    /// <summary>
    /// Must run before any GetLanguageByKey call, because curLanguageData is only filled here.
    /// </summary>
    private void Awake() {
        Instance = this;
        var languageObject = ScriptObjectManager.Instance.GetScriptObjectByName("LanguageObject") as LanguageObject;
        curLanguageData = languageObject.GetCurLanguageList();
    }

    /// <summary>
    /// Returns a fixed placeholder string when the key is unknown, and a different one when the
    /// stored language has no case below.
    /// </summary>
    public string GetLanguageByKey(string _key) {
        var languageData = GetLanguageDataByKey(_key);
        if (languageData == null) {
            return "不存在的多语言key";
        }

        string returnStr;
        switch (curLanguageType) {
            case LanguageType.ENGLISH:
                returnStr = languageData.English;
                break;

            case LanguageType.TRADITIONCN:
                returnStr = languageData.TraiditionCn;
                break;

            case LanguageType.JAPAN:
                returnStr = languageData.Japan;
                break;

            case LanguageType.KOREA:
                returnStr = languageData.Korea;
                break;

            case LanguageType.THAI:
                returnStr = languageData.Thai;
                break;

            case LanguageType.VIETNAMESE:
                returnStr = languageData.Vietnamese;
                break;
            
            case LanguageType.FRENCH:
                returnStr = languageData.French;
                break;

            case LanguageType.PORTUGUESE:
                returnStr = languageData.Portuguese;
                break;
            default:
                returnStr = "不存在的语言类型";
                break;
        }

        // Turns each "<n" marker into a line break, so "Daily<nReward" is shown on two lines.
        return returnStr.Replace("<n", "\n");
    }

    /// <summary>
    /// Uses an exact, case-sensitive key match and returns the first matching row, or null.
    /// </summary>
    public LanguageData GetLanguageDataByKey(string _key) {
        foreach (var languageData in curLanguageData) {
            if (languageData.key == _key) {
                return languageData;
            }
        }

        return null;
    }

    /// <summary>
    /// The choice is saved at once through the curLanguageType setter.
    /// </summary>
    public void SetCurLanguage(LanguageType languageType) {
        curLanguageType = languageType;
    }
}
