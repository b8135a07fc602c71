/*
 * Lazily creates one shared instance whose StartAgainTime is an int kept in PlayerPrefs under
 * START_AGAIN_TIME, and reads 0 until it is first set.
 */
using UnityEngine;

public class AchievementManager {
    private static AchievementManager _instance;
    public static AchievementManager Instance {
        get {
            if (_instance == null) {
                _instance = new AchievementManager();
            }
            return _instance;
        }
    }

    private const string START_AGAIN_TIME = "START_AGAIN_TIME";
    public int StartAgainTime {
        get { return PlayerPrefs.GetInt(START_AGAIN_TIME, 0); }
        set { PlayerPrefs.SetInt(START_AGAIN_TIME, value); }
    }
}
