/// <summary>
/// Each type opens the prefab "UI/" + its name.
/// </summary>
public enum UIType {
    UI_MAIN,
    UI_SHOP,
    UI_GAME_OVER,
    UI_FINISH_LEVEL,
    UI_SETTING,
    UI_GIFT_PACKAGE,
    UI_SIGN_PANEL,
    UI_ACHIEVEMENT
}
