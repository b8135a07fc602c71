using System.Collections.Generic;
using UnityEngine;

public class UIManager {
    private static UIManager _instance;
    public static UIManager Instance {
        get {
            if (_instance == null) {
                _instance = new UIManager();
            }
            return _instance;
        }
    }

    private const string FIRST_LOGIN_DAY_TIME = "FIRST_LOGIN_DAY_TIME";

    /// <summary>
    /// Kept for this run only, so the sign panel opens at most once a run.
    /// </summary>
    public bool HaveOpenSign;

    private Stack<UIClass> uiStack = new Stack<UIClass>();

    /// <summary>
    /// Opens the view "UI/" + type under Canvas, on top of the panel stack.
    /// </summary>
    public void CreateUI(UIType type) {
        var canvas = GameObject.Find("Canvas").transform;
        var obj = Object.Instantiate(Util.GetObjectByPath("UI/" + type), canvas);
        uiStack.Push(new UIClass { type = type, obj = obj });
    }

    public void PopUi() {
        if (uiStack.Count > 0) {
            Object.Destroy(uiStack.Pop().obj);
        }
    }

    public void PopAll() {
        while (uiStack.Count > 0) {
            PopUi();
        }
    }

    /// <summary>
    /// The first call stores its own time, in the invariant culture as GiftPackagePanel.NextAdTime;
    /// later calls read it back.
    /// </summary>
    public System.DateTime GetFirstLoginDayTime() {
        string ts_str = PlayerPrefs.GetString(FIRST_LOGIN_DAY_TIME, string.Empty);
        if (ts_str == string.Empty) {
            var now = System.DateTime.Now;
            PlayerPrefs.SetString(FIRST_LOGIN_DAY_TIME, now.ToString(System.Globalization.CultureInfo.InvariantCulture));
            return now;
        }
        return System.Convert.ToDateTime(ts_str, System.Globalization.CultureInfo.InvariantCulture);
    }
}
