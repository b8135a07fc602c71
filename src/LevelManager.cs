/*
 * Tracks level progress in PlayerPrefs and runs each level's life cycle. CreateLevel spawns the
 * prefab for the current level under the Levels root and shows a random background. FinishLevel or
 * FailedThisLevel then update progress and count results toward an ad. After two seconds they call
 * OpenFinishLevelPanel or GameOver, which open the result UI and clear the level. CurLevel,
 * HaveFinishMostLevel and TotalFinishLevel survive restarts, and the fail fields record repeated
 * losses on one level.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelManager : MonoBehaviour {
    public static LevelManager Instance;

    private const string CUR_LEVEL = "CUR_LEVEL";
    private int CurLevel {
        get { return PlayerPrefs.GetInt(CUR_LEVEL, 1); }
        set { PlayerPrefs.SetInt(CUR_LEVEL, value); }
    }

    private const string HAVE_FINISH_MOSET_LEVEL = "HAVE_FINISH_MOSET_LEVEL";

    private const string LAST_FAIL_LEVEL = "LAST_FAIL_LEVEL";
    private const string CONTINUE_FAILE_TIME = "CONTINUE_FAILE_TIME";

    private const string HAVE_OPEN_EVALUATE_PANEL = "HAVE_OPEN_EVALUATE_PANEL";

    private const string PLAY_TIMES = "PLAY_TIMES";

    private const string TOTAL_FINISH_LEVEL = "TOTAL_FINISH_LEVEL";

    /// <summary>
    /// Counts every win, replays included, and sets the number shown on screen.
    /// </summary>
    public int TotalFinishLevel {
        get { return PlayerPrefs.GetInt(TOTAL_FINISH_LEVEL, 0); }
        set { PlayerPrefs.SetInt(TOTAL_FINISH_LEVEL, value); }
    }

    /// <summary>
    /// True once the highest finished level reaches levelNum; after that, levels are picked at
    /// random.
    /// </summary>
    public bool HaveFinishAllLevel {
        get { return HaveFinishMostLevel >= levelNum; }
    }

    public int HaveFinishMostLevel {
        get { return PlayerPrefs.GetInt(HAVE_FINISH_MOSET_LEVEL, 0); }
        set { PlayerPrefs.SetInt(HAVE_FINISH_MOSET_LEVEL, value); }
    }

    public int LastFailLevel {
        get { return PlayerPrefs.GetInt(LAST_FAIL_LEVEL, 0); }
        set { PlayerPrefs.SetInt(LAST_FAIL_LEVEL, value); }
    }

    /// <summary>
    /// Counts consecutive failures on LastFailLevel; any win resets it.
    /// </summary>
    public int ContinueFailTime {
        get { return PlayerPrefs.GetInt(CONTINUE_FAILE_TIME, 0); }
        set { PlayerPrefs.SetInt(CONTINUE_FAILE_TIME, value); }
    }
    public int FAIL_TIME_LIMIT = 5;

    public bool HaveOpenEvaluatePanel {
        get { return PlayerPrefs.GetInt(HAVE_OPEN_EVALUATE_PANEL, 0) == 1; }
        set {
            int openValue = value ? 1 : 0;
            PlayerPrefs.SetInt(HAVE_OPEN_EVALUATE_PANEL, openValue);
        }
    }

    public int PlayTimes {
        get { return PlayerPrefs.GetInt(PLAY_TIMES, 0); }
        set { PlayerPrefs.SetInt(PLAY_TIMES, value); }
    }

    public int PlayTimesOpenEvaluate = 5;

    public int levelNum;
    private Text curLevelText;
    private Transform levelsRoot;
    private MeshRenderer gameBg;

    /// <summary>
    /// Expects this object to have a parent, plus active objects named Levels, Quad and Canvas
    /// (with a LevelText child), because they are found by name here.
    /// </summary>
    private void Awake() {
        DontDestroyOnLoad(transform.parent.gameObject);
        Instance = this;
        levelsRoot = GameObject.Find("Levels").transform;
        gameBg = GameObject.Find("Quad").GetComponent<MeshRenderer>();
        gameBg.gameObject.SetActive(false);
        curLevelText = GameObject.Find("Canvas").transform.Find("LevelText").GetComponent<Text>();
    }

    void Start() { }

    void Update() { }

    public void CreateLevel() {
        DestroyAllLevels();
        // The prefab path ends in the level number, so CurLevel 3 loads Levels/LeveEnviron3.
        var levelPrefab = Util.GetObjectByPath("Levels/LeveEnviron" + CurLevel);
        var level = Instantiate(levelPrefab, levelsRoot);
        level.transform.localPosition = Vector3.zero;
        gameBg.gameObject.SetActive(true);
        RandomBg();
        RefreshShowLevelText();
    }

    public void DestroyAllLevels() {
        int child = levelsRoot.childCount;
        if (child > 0) {
            for (var i = child - 1; i >= 0; i--) {
                Destroy(levelsRoot.GetChild(i).gameObject);
            }
        }

        gameBg.gameObject.SetActive(false);
    }

    /// <summary>
    /// With levelNum 10 and HaveFinishMostLevel 3, winning level 4 moves CurLevel to 5 and
    /// HaveFinishMostLevel to 4. Winning a replayed level only resets CurLevel to 4, the first
    /// unfinished one.
    /// </summary>
    public void FinishLevel(bool showGameOver = true) {
        if (!HaveFinishAllLevel) {
            if (CurLevel != HaveFinishMostLevel + 1) {
                CurLevel = HaveFinishMostLevel + 1;
            }
            else {
                var nextLevel = CurLevel + 1;
                // Clamps at levelNum, so the win on the last level does not point past the final
                // prefab.
                CurLevel = nextLevel > levelNum ? levelNum : nextLevel;
                HaveFinishMostLevel++;
            }
        }

        // Also runs right after the last level is first finished, choosing a random level other
        // than the one just played.
        if (HaveFinishAllLevel) {
            var playedLevel = CurLevel;
            while (CurLevel == playedLevel) {
                CurLevel = Random.Range(1, levelNum + 1);
            }
        }

        ClearFailData();
        if (showGameOver) {
            TalkingDataTools.Instance.TkEvent("TK_PLAY_GAME", string.Empty);
            TalkingDataTools.Instance.TkEvent("TK_WIN_GAME", string.Empty);
            // ADCOUNT is shared with FailedThisLevel. With interAdOffTime 3, the stored count goes
            // 1, 2, 3, and the fourth result shows the ad and resets the count to 0.
            int adcount = PlayerPrefs.GetInt("ADCOUNT");
            if (adcount >= AdsManager.Instance.curHttpData.interAdOffTime) {
                AdsManager.Instance.ShowInsertAd(2);
                PlayerPrefs.SetInt("ADCOUNT",0);
            } else {
                PlayerPrefs.SetInt("ADCOUNT", ++adcount);
            }
            // Invoked by method name, so renaming OpenFinishLevelPanel breaks this delayed call.
            Invoke("OpenFinishLevelPanel", 2f);
        }

        // Runs even when showGameOver is false.
        TotalFinishLevel++;
        TalkingDataTools.Instance.TkEvent("TK_TOTAL_FINISH_LEVEL", TotalFinishLevel.ToString());
        SDK.sendEvent("stagewin", "{level : " + TotalFinishLevel+"}");
    }

    public void FailedThisLevel() {
        TalkingDataTools.Instance.TkEvent("TK_PLAY_GAME", string.Empty);
        FailCountData();
        PlayTimes++;

        int adcount = PlayerPrefs.GetInt("ADCOUNT");
        if (adcount >= AdsManager.Instance.curHttpData.interAdOffTime) {
            AdsManager.Instance.ShowInsertAd(2);
            PlayerPrefs.SetInt("ADCOUNT", 0);
        }
        else {
            PlayerPrefs.SetInt("ADCOUNT", ++adcount);
        }

        Invoke("GameOver", 2f);
    }

    public void GameOver() {
        Util.PlayVoice("failed",0.8f);
        curLevelText.gameObject.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_GAME_OVER);
        DestroyAllLevels();
    }

    public void ClearFailData() {
        LastFailLevel = 0;
        ContinueFailTime = 0;
    }

    /// <summary>
    /// Two losses on level 4 give LastFailLevel 4 and ContinueFailTime 2; a loss on level 5 then
    /// restarts the count at 1.
    /// </summary>
    public void FailCountData() {
        var curLevelTemp = CurLevel;
        if (curLevelTemp != LastFailLevel) {
            LastFailLevel = curLevelTemp;
            ContinueFailTime = 1;
        }
        else {
            ContinueFailTime++;
        }
    }

    /// <summary>
    /// True after FAIL_TIME_LIMIT consecutive losses on the same level, which is 5 unless changed
    /// in the inspector.
    /// </summary>
    public bool IsFailOverTime() {
        return ContinueFailTime >= FAIL_TIME_LIMIT;
    }

    public void OpenFinishLevelPanel() {
        PlayTimes++;
        curLevelText.gameObject.SetActive(false);
        UIManager.Instance.CreateUI(UIType.UI_FINISH_LEVEL);
        DestroyAllLevels();
    }

    public void RandomBg() {
        // The integer overload excludes the upper bound, so only bg1 to bg5 are loaded.
        var bgIndex = Random.Range(1, 6);
        gameBg.material.mainTexture = Resources.Load<Texture>("Textures/bg" + bgIndex);
    }
    
    public void RefreshShowLevelText() {
        curLevelText.gameObject.SetActive(true);
        // Shows TotalFinishLevel plus one rather than CurLevel, so the number keeps rising through
        // random replays.
        curLevelText.text = "关卡 " + (TotalFinishLevel + 1);
    }
}
