/*
 * Asset holding rank entries, returned sorted by descending score.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptObject/RankListObject")]
public class RankListObject : ScriptableObject {
    public List<RankList> rankList;

    public List<RankList> GetRankList() {
        // Sorts the stored list in place, so all callers share the new order.
        rankList.Sort((x, y) => y.score - x.score);
        return rankList;
    }
}
