using UnityEngine;

public class ScriptObjects {
}

/// <summary>
/// Serializable so rows can be edited and saved inside RankListObject.
/// </summary>
[System.Serializable]
public class RankList {
    public string _name;
    public int score;
}
