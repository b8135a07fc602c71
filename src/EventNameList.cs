/// <summary>
/// Event name strings, each equal to its constant's name.
/// </summary>
public class EventNameList {
    public const string EV_SHOW_MAIN_EFFECT = "EV_SHOW_MAIN_EFFECT";
    public const string EV_REFRESH_GIFT_PACKAGE_TIME = "EV_REFRESH_GIFT_PACKAGE_TIME";
}
