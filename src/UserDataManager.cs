/*
 * A lazily created singleton that keeps the player's coins, name, and sound and vibration switches
 * in PlayerPrefs, reading them fresh on every access.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class UserDataManager {
    private static UserDataManager _instance;
    public static UserDataManager Instance {
        get {
            if (_instance == null) {
                _instance = new UserDataManager();
            }
            return _instance;
        }
    }

    public const string appUrl = "https://play.google.com/store/apps/details?id=com.zenledor.cashballwinner";

    private const string COIN_KEY = "COIN_KEY";
    public int Coin {
        get { return PlayerPrefs.GetInt(COIN_KEY, 0); }
        set { PlayerPrefs.SetInt(COIN_KEY, value); }
    }
    private const string USER_NAME_KEY = "USER_NAME_KEY";

    public string UserName {
        get { return PlayerPrefs.GetString(USER_NAME_KEY, string.Empty); }
        // Also passes the new name on through SetTkName.
        set {
            PlayerPrefs.SetString(USER_NAME_KEY, value);
            TalkingDataTools.Instance.SetTkName(value);
        }
    }

    private const string IS_CLOSE_VOICE = "IS_CLOSE_VOICE";

    public bool IsCloseVoice {
        get { return PlayerPrefs.GetInt(IS_CLOSE_VOICE, 0) == 1; }
        // Flags are stored as 1 or 0; after saving, the audio sources are refreshed so the change
        // takes effect at once.
        set {
            int closeValue = value ? 1 : 0;
            PlayerPrefs.SetInt(IS_CLOSE_VOICE, closeValue);
            AudioManager.Instance.RefreshAudioSources();
        } 
    }

    private const string IS_CLOSE_SHAKE = "IS_CLOSE_SHAKE";
    public bool IsCloseShake {
        get { return PlayerPrefs.GetInt(IS_CLOSE_SHAKE, 0) == 1; }
        set {
            int closeValue = value ? 1 : 0;
            PlayerPrefs.SetInt(IS_CLOSE_SHAKE, closeValue);
        }
    }

    /// <summary>
    /// Clamps at zero: with 30 coins, ChangeCoin(-50) leaves 0 rather than -20.
    /// </summary>
    public void ChangeCoin(int changeNum) {
        var curCoin = Coin;
        var resultCoin = curCoin + changeNum;
        Coin = resultCoin >= 0 ? resultCoin : 0;
    }
}
