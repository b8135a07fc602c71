/*
 * The constructor routes console output into a StringWriter, wipes PlayerPrefs and builds the
 * scene, so each test begins as a first launch. Restart rebuilds the scene but keeps prefs, which
 * lets a test check what a second launch remembers. Commands go through Program.Execute and
 * objects are found by path with Program.Find. Shown requires an object that exists and is active
 * in its hierarchy. Timings are counted in frames of 0.1 seconds.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The game keeps static state (singletons, PlayerPrefs), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the scene of example/Program.cs and its typed commands, on fresh prefs.
/// </summary>
public class GameTests {
    /// <summary>
    /// These paths end in the "(Clone)" that Resources.Build adds to built prefabs. Menu ends with
    /// a slash so that child names can be appended to it.
    /// </summary>
    private const string Menu = "Canvas/UI_MAIN(Clone)/AllContain/";
    private const string GameOver = "Canvas/UI_GAME_OVER(Clone)";
    private const string Gift = "Canvas/UI_GIFT_PACKAGE(Clone)";
    private const string Setting = "Canvas/UI_SETTING(Clone)";
    private readonly StringWriter output = new StringWriter();

    public GameTests() {
        // Output is redirected first, so the prints of the first start are captured as well.
        Console.SetOut(output);
        PlayerPrefs.DeleteAll();
        // The sign panel opens once a run; only the test of its window lets it open.
        UIManager.Instance.HaveOpenSign = true;
        Restart();
    }

    private static void Restart() {
        EngineHost.Clear();
        Program.BuildScene();
        EngineHost.Step(Program.Frame);
    }

    private static void Run(params string[] commands) {
        foreach (var command in commands) {
            // Each command ends with its own 0.1-second frame, so commands listed together also
            // advance time.
            Program.Execute(command);
        }
    }

    private static bool Shown(string path) {
        var go = Program.Find(path);
        return go != null && go.activeInHierarchy;
    }

    private static string TextOf(string path) {
        return Program.Find(path).GetComponent<Text>().text;
    }

    private static string LevelShown() {
        var levels = Program.Find("Levels").transform;
        // The last child of Levels is taken as the level in play, for example LeveEnviron1(Clone).
        return levels.GetChild(levels.childCount - 1).gameObject.name;
    }

    // The jobs, one test each.

    [Fact]
    public void StartLogsInAndAsksForANameOnce() {
        Assert.True(LoginAndExitManager.Instance.IsLoginSuccess);
        Assert.True(Shown(Menu + "inputNameImage"));
        Run("click " + Menu + "inputNameImage/okButton");
        Assert.True(Shown(Menu + "inputNameImage"));
        Run("type " + Menu + "inputNameImage/InputField Ann", "click " + Menu + "inputNameImage/okButton");
        Assert.False(Shown(Menu + "inputNameImage"));
        Assert.Equal("Ann", UserDataManager.Instance.UserName);
        Restart();
        Assert.False(Shown(Menu + "inputNameImage"));
    }

    [Fact]
    public void PlayBuildsTheFirstLevel() {
        Run("click " + Menu + "Buttons/playButton");
        Assert.Null(Program.Find("Canvas/UI_MAIN(Clone)"));
        Assert.Equal("LeveEnviron1(Clone)", LevelShown());
        Assert.Matches("^bg[1-5]$", Program.Find("Quad").GetComponent<MeshRenderer>().material.mainTexture.name);
        Assert.Equal("关卡 1", TextOf("Canvas/LevelText"));
    }

    [Fact]
    public void WinOpensTheFinishViewWhoseAgainButtonPlaysTheNextLevel() {
        // The win frame plus the 16 frames of wait 1.5 make 1.7 seconds, which is too early for
        // the finish view. wait 0.5 adds 6 more frames, so the view must appear by 2.3 seconds.
        Run("click " + Menu + "Buttons/playButton", "win", "wait 1.5");
        Assert.False(Shown("Canvas/UI_FINISH_LEVEL(Clone)"));
        Run("wait 0.5", "click Canvas/UI_FINISH_LEVEL(Clone)/Contains/againButton");
        Assert.Equal("LeveEnviron2(Clone)", LevelShown());
        Assert.Equal("关卡 2", TextOf("Canvas/LevelText"));
    }

    [Fact]
    public void LoseOpensTheGameOverPanelWithTheFailedSound() {
        // As with a win, there is no failed sound 1.7 seconds after the loss, and both the sound
        // and the panel are there by 2.3 seconds.
        Run("click " + Menu + "Buttons/playButton", "lose", "wait 1.5");
        Assert.DoesNotContain("plays failed", output.ToString());
        Run("wait 0.5");
        Assert.Contains("plays failed", output.ToString());
        Assert.True(Shown(GameOver));
        Assert.False(Shown("Canvas/LevelText"));
        Assert.Equal(0, Program.Find("Levels").transform.childCount);
    }

    [Fact]
    public void GameOverButtonsAndNativeAd() {
        // lose and wait 2 make 22 frames, 2.2 seconds, before the native ad may show. After wait
        // 0.5 the total is 2.8 seconds and the ad must be shown.
        Run("click " + Menu + "Buttons/playButton", "lose", "wait 2");
        Assert.False(Shown(GameOver + "/Contains/NATIVE"));
        Run("wait 0.5");
        var nativeAd = Program.Find(GameOver + "/Contains/NATIVE").GetComponent<Image>();
        Assert.True(nativeAd.gameObject.activeSelf);
        // Clearing the sprite means a sprite named native_ad afterwards proves the click loaded a
        // new one from the stub's image.
        nativeAd.sprite = null;
        Run("click " + GameOver + "/Contains/NATIVE");
        Assert.Equal("native_ad", nativeAd.sprite.name);
        Run("click " + GameOver + "/Contains/shopButton");
        Assert.True(Shown("Canvas/UI_SHOP(Clone)"));
        Run("click " + GameOver + "/Contains/againButton");
        Assert.False(Shown("Canvas/UI_SHOP(Clone)") || Shown(GameOver));
        Assert.Equal("LeveEnviron1(Clone)", LevelShown());
        Assert.Equal(1, AchievementManager.Instance.StartAgainTime);
        // Here homeButton sits directly under the panel, not under Contains, and wait 2.1 gives
        // the panel 2.3 seconds.
        Run("lose", "wait 2.1", "click " + GameOver + "/homeButton");
        Assert.True(Shown("Canvas/UI_MAIN(Clone)"));
    }

    [Fact]
    public void GiftClaimPaysOnceAndStartsTheCooldown() {
        Run("click " + Menu + "Buttons/giftPackageButton");
        Assert.Equal("+100", TextOf(Gift + "/diamondAddNum"));
        // The second click falls in the cooldown that the first one starts.
        Run("click " + Gift + "/adButton", "click " + Gift + "/adButton");
        // Only the first claim paid out, giving 100.
        Assert.Equal(100, UserDataManager.Instance.Coin);
        // A 90-minute cooldown, read back within ten seconds of the claim, so anywhere from
        // 01:30:00 down to 01:29:50.
        Assert.Matches("^01:(29:5[0-9]|30:00)$", TextOf(Gift + "/adButton/timingText"));
        Assert.True(Shown(Menu + "Buttons/giftPackageButton/Text"));
        Assert.False(Program.Find(Menu + "Buttons/giftPackageButton/Image").GetComponent<Animation>().isPlaying);
        Run("click " + Gift + "/closeButton");
        Assert.False(Shown(Gift));
        Assert.True(Shown(Menu + "logo/Particle System"));
    }

    [Fact]
    public void SettingsToggleSoundAndVibrationAndKeepThem() {
        Run("click " + Menu + "Buttons/settingButton", "click " + Setting + "/AllContain/Voice/openVoice",
            "click " + Setting + "/AllContain/Vibrate/openVibrate", "click " + Setting + "/userProtocol", "wait 0.5");
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Assert.True(UserDataManager.Instance.IsCloseShake);
        Assert.Contains("user agreement", output.ToString());
        Assert.True(Shown(Setting + "/NATIVE"));
        Run("click " + Setting + "/closeButton");
        Assert.True(Shown(Menu + "logo/Particle System"));
        // After a second launch the camera's source is still muted, so the choice was stored.
        Restart();
        Assert.True(Camera.main.GetComponent<AudioSource>().mute);
        Run("click " + Menu + "Buttons/settingButton", "click " + Setting + "/AllContain/Voice/closeVoice",
            "click " + Setting + "/AllContain/Vibrate/closeVibrate");
        Assert.False(Camera.main.GetComponent<AudioSource>().mute);
        Assert.False(UserDataManager.Instance.IsCloseShake);
    }

    [Fact]
    public void MenuButtonsOpenTheirViews() {
        // Each pair names a menu button and its view: shop:UI_SHOP clicks Buttons/shopButton and
        // expects Canvas/UI_SHOP(Clone). No view is closed in between.
        foreach (var view in new[] { "shop:UI_SHOP", "sign:UI_SIGN_PANEL", "achieve:UI_ACHIEVEMENT" }) {
            var names = view.Split(':');
            Run("click " + Menu + "Buttons/" + names[0] + "Button");
            Assert.True(Shown("Canvas/" + names[1] + "(Clone)"));
        }
    }

    [Fact]
    public void EscapeEndsTheProgram() {
        // The game runs in a separate process because escape is expected to end it through
        // SDK.exitGame, whose Environment.Exit would otherwise end the test host.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Game.dll")) {
            RedirectStandardInput = true, RedirectStandardOutput = true
        };
        using (var game = Process.Start(start)) {
            // If the program ended on escape, the show line is never read and so never echoed.
            game.StandardInput.Write("key escape\nshow\n");
            var printed = game.StandardOutput.ReadToEnd();
            game.WaitForExit();
            Assert.Contains("SDK: exit game", printed);
            Assert.DoesNotContain("> show", printed);
        }
    }

    // What other code calls.

    [Fact]
    public void LanguageLookupFollowsTheChosenLanguage() {
        var language = LanguageManager.Instance;
        // The default language gives the Chinese entry; after English is chosen, lookups follow
        // it, and an unknown key gives a fixed message.
        Assert.Equal("商店", language.GetLanguageByKey(LanguageManager.SHOP));
        language.SetCurLanguage(LanguageType.ENGLISH);
        Assert.Equal("The card is sent to your email\nwithin 7 days", language.GetLanguageByKey(LanguageManager.CASH_CARD_DESCRIPTION));
        Assert.Equal("不存在的多语言key", language.GetLanguageByKey("no_such_key"));
    }

    [Fact]
    public void DataObjectsFindTheFirstMatchAndSortTheirLists() {
        var types = new AllTypeObject { objectDataList = new List<ObjectDatas> {
            new ObjectDatas { id = 1, itemId = 7 }, new ObjectDatas { id = 1, itemId = 8 } } };
        // Two entries share id 1, so the first in the list wins, and an absent id gives null.
        Assert.Equal(7, types.GetObjectDataById(1).itemId);
        Assert.Null(types.GetObjectDataById(2));
        var cards = new CashCardObject { cashCardList = new List<CashCardData> {
            new CashCardData { id = 1, sortIndex = 3 }, new CashCardData { id = 2, sortIndex = 1 } } };
        // Cards come back ordered by ascending sortIndex, and ranks below by descending score.
        Assert.Equal(new[] { 2, 1 }, cards.GetCashCardDatas().Select(card => card.id));
        Assert.Equal(3, cards.GetCashCardDataById(1).sortIndex);
        Assert.Null(cards.GetCashCardDataById(3));
        var ranks = new RankListObject { rankList = new List<RankList> {
            new RankList { _name = "low", score = 5 }, new RankList { _name = "high", score = 9 } } };
        Assert.Equal(new[] { "high", "low" }, ranks.GetRankList().Select(rank => rank._name));
        var rewards = new SignRewardObject { rewardDataList = new List<SignRewardData> {
            new SignRewardData { id = 1, rewardNum = 10 }, new SignRewardData { id = 1, rewardNum = 20 } } };
        Assert.Equal(10, rewards.GetRewardDataById(1).rewardNum);
        Assert.Null(rewards.GetRewardDataById(2));
    }

    [Fact]
    public void ScriptObjectManagerLoadsEachAssetOnce() {
        var manager = ScriptObjectManager.Instance;
        // Repeated loads return the same object, and an unknown asset name gives null.
        Assert.Same(manager.GetScriptObjectByName("LanguageObject"), manager.GetScriptObjectByName("LanguageObject"));
        Assert.Null(manager.GetScriptObjectByName("NoSuchAsset"));
    }

    [Fact]
    public void CoinsNeverGoBelowZero() {
        UserDataManager.Instance.Coin = 30;
        // 30 minus 50 would be -20, but the balance stops at 0 and later gains add from there.
        UserDataManager.Instance.ChangeCoin(-50);
        Assert.Equal(0, UserDataManager.Instance.Coin);
        UserDataManager.Instance.ChangeCoin(20);
        Assert.Equal(20, UserDataManager.Instance.Coin);
    }

    [Fact]
    public void TipPanelsPopThePanelUnderThemAfterTheirDelays() {
        Run("click " + Menu + "Buttons/shopButton");
        // The tip panel is added by hand to the open shop view. That view must still show 1.6
        // seconds later and be gone by 2.2 seconds.
        Program.Find("Canvas/UI_SHOP(Clone)").AddComponent<NoAdTipPanel>();
        Run("wait 1.5");
        Assert.True(Shown("Canvas/UI_SHOP(Clone)"));
        Run("wait 0.5");
        Assert.False(Shown("Canvas/UI_SHOP(Clone)"));
        Run("click " + Menu + "Buttons/shopButton");
        // The interstitial tip waits longer: the view is still shown at 2.6 seconds and gone by
        // 3.2.
        Program.Find("Canvas/UI_SHOP(Clone)").AddComponent<InterstitialTipPanel>();
        Run("wait 2.5");
        Assert.True(Shown("Canvas/UI_SHOP(Clone)"));
        Run("wait 0.5");
        Assert.False(Shown("Canvas/UI_SHOP(Clone)"));
    }

    // The rules the jobs rest on.

    [Fact]
    public void FinishLevelAdvancesProgressThenDrawsAnotherLevel() {
        var levels = LevelManager.Instance;
        // On fresh prefs, finishing level 1 moves CUR_LEVEL to 2 and records 1 as the furthest
        // level finished.
        levels.FinishLevel(false);
        Assert.Equal(2, PlayerPrefs.GetInt("CUR_LEVEL"));
        Assert.Equal(1, levels.HaveFinishMostLevel);
        // Another level than the next one brings CurLevel back to the next one only.
        PlayerPrefs.SetInt("CUR_LEVEL", 1);
        levels.FinishLevel(false);
        Assert.Equal(2, PlayerPrefs.GetInt("CUR_LEVEL"));
        Assert.Equal(1, levels.HaveFinishMostLevel);
        // The last level finishes all, and from then on each finish draws a different level.
        levels.HaveFinishMostLevel = 2;
        PlayerPrefs.SetInt("CUR_LEVEL", 3);
        var drawn = new HashSet<int>();
        // With three levels, each of thirty finishes must change CUR_LEVEL, and between them they
        // must draw all of 1, 2 and 3.
        for (var round = 0; round < 30; round++) {
            var played = PlayerPrefs.GetInt("CUR_LEVEL");
            levels.FinishLevel(false);
            Assert.NotEqual(played, PlayerPrefs.GetInt("CUR_LEVEL"));
            drawn.Add(PlayerPrefs.GetInt("CUR_LEVEL"));
        }
        Assert.Equal(new[] { 1, 2, 3 }, drawn.OrderBy(level => level));
        Assert.True(levels.HaveFinishAllLevel);
        Assert.Equal(3, levels.HaveFinishMostLevel);
    }

    [Fact]
    public void WinsAndFailsShareTheInterstitialCount() {
        var levels = LevelManager.Instance;
        Action win = () => levels.FinishLevel(), lose = levels.FailedThisLevel;
        // interAdOffTime is 3: the fourth round of each four asks for one, a win first, then a fail.
        foreach (var round in new[] { lose, win, lose, win, win, lose, win, lose }) {
            round();
        }
        // Splitting at each "interstitial" gives one more piece than there are occurrences, so
        // this counts two ad requests. The shared count is back at 0 after the eighth round.
        Assert.Equal(2, output.ToString().Split("interstitial").Length - 1);
        Assert.Equal(0, PlayerPrefs.GetInt("ADCOUNT"));
    }

    [Fact]
    public void StraightFailsOnOneLevelCountTowardsTheLimit() {
        var levels = LevelManager.Instance;
        // FAIL_TIME_LIMIT - 1 fails stay under the limit, and one more reaches it.
        for (var fail = 1; fail < levels.FAIL_TIME_LIMIT; fail++) {
            levels.FailCountData();
        }
        Assert.False(levels.IsFailOverTime());
        levels.FailCountData();
        Assert.True(levels.IsFailOverTime());
        // A fail on another level starts the count again at 1, and a finish clears it.
        PlayerPrefs.SetInt("CUR_LEVEL", 2);
        levels.FailCountData();
        Assert.Equal(1, levels.ContinueFailTime);
        levels.FinishLevel(false);
        Assert.Equal(0, levels.ContinueFailTime);
    }

    [Fact]
    public void SignPanelOpensOnceARunWithinSevenDaysOfTheFirstLogin() {
        UIManager.Instance.HaveOpenSign = false;
        // The time is stored in the invariant culture, as UIManager reads it, and a first login
        // exactly seven days ago still opens the panel.
        PlayerPrefs.SetString("FIRST_LOGIN_DAY_TIME", DateTime.Now.AddDays(-7).ToString(CultureInfo.InvariantCulture));
        Restart();
        Assert.True(Shown("Canvas/UI_SIGN_PANEL(Clone)"));
        // HaveOpenSign stays set across Restart, so the same run does not open the panel twice.
        Restart();
        Assert.False(Shown("Canvas/UI_SIGN_PANEL(Clone)"));
        UIManager.Instance.HaveOpenSign = false;
        PlayerPrefs.SetString("FIRST_LOGIN_DAY_TIME", DateTime.Now.AddDays(-8).ToString(CultureInfo.InvariantCulture));
        Restart();
        Assert.False(Shown("Canvas/UI_SIGN_PANEL(Clone)"));
    }

    [Fact]
    public void GiftCountdownHidesOnceTheCooldownEnds() {
        // A cooldown an hour ahead shows the countdown. Once it is set one second into the past,
        // the countdown hides within the two frames of wait 0.1.
        GiftPackagePanel.NextAdTime = DateTime.Now.AddHours(1);
        Run("click " + Menu + "Buttons/giftPackageButton");
        Assert.True(Shown(Gift + "/adButton/timingText"));
        GiftPackagePanel.NextAdTime = DateTime.Now.AddSeconds(-1);
        Run("wait 0.1");
        Assert.False(Shown(Gift + "/adButton/timingText"));
    }
}
