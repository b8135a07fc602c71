/*
 * Defines the serializable row types that the asset classes keep in lists, so Unity can edit and
 * save them in the inspector. ScriptObjects itself has no members.
 */
using UnityEngine;

public class ScriptObjects {
}

[System.Serializable]
public class RankList {
    public string _name;
    /// <summary>
    /// RankListObject sorts entries by this value, highest first.
    /// </summary>
    public int score;
}

[System.Serializable]
public class ObjectDatas {
    public int id;
    public int itemType;
    public int itemId;
}

[System.Serializable]
public class SkinData {
    public int id;
    public string _name;
    public int getType;
    public int price;
    public string materialPath;
    public string atlasName;
    public string spriteName;
    public int sortIndex;
}

[System.Serializable]
public class TrailData {
    public int id;
    public string _name;
    public int getType;
    public int price;
    public string prefabPath;
    public string atlasName;
    public string spriteName;
    public int sortIndex;
}

[System.Serializable]
public class CashCardData {
    public int id;
    public string _name;
    public string typeName;
    public int cardType;
    public int moneyValue;
    public int price;
    public string atlasName;
    public string spriteName;
    /// <summary>
    /// CashCardObject.GetCashCardDatas orders cards by this value, lowest first.
    /// </summary>
    public int sortIndex;
}

[System.Serializable]
public class SignRewardData {
    public int id;
    public int rewardId;
    public int rewardNum;
}

[System.Serializable]
public class LanguageData {
    /// <summary>
    /// Matched exactly by LanguageManager.GetLanguageDataByKey. Each remaining field holds the text
    /// for one LanguageType, and GetLanguageByKey chooses among them.
    /// </summary>
    public string key;
    public string English;
    public string TraiditionCn;
    
    public string Japan;
    public string Korea;
    public string Thai;
    public string Vietnamese;

    public string French;
    public string Portuguese;
}

[System.Serializable]
public class AchievementData {
    public int id;
    public int achieveType;
    public int needNum;
    public int rewardId;
    public int rewardNum;
    public bool isBigReward;
    public int sortIndex;
}
