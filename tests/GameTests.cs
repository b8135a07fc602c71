using UnityEngine;
using Xunit;

// The game keeps static state (singletons, PlayerPrefs), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class GameTests {
    public GameTests() {
        EngineHost.Clear();
        Program.BuildScene();
    }

    [Fact]
    public void LanguageLookupFollowsTheChosenLanguage() {
        var language = LanguageManager.Instance;
        Assert.Equal("商店", language.GetLanguageByKey(LanguageManager.SHOP));
        language.SetCurLanguage(LanguageType.ENGLISH);
        Assert.Equal("The card is sent to your email\nwithin 7 days", language.GetLanguageByKey(LanguageManager.CASH_CARD_DESCRIPTION));
        Assert.Equal("不存在的多语言key", language.GetLanguageByKey("no_such_key"));
    }
}
