/*
 * Asset listing sign-in rewards, looked up by id or returned whole.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptObject/SignRewardObject")]
public class SignRewardObject : ScriptableObject {
    public List<SignRewardData> rewardDataList;

    /// <summary>
    /// Returns the first entry with a matching id, or null.
    /// </summary>
    public SignRewardData GetRewardDataById(int id) {
        foreach (var signRewardData in rewardDataList) {
            if (signRewardData.id == id) {
                return signRewardData;
            }
        }

        return null;
    }

    public List<SignRewardData> GetRewardDataList() {
        // Returns the asset's own list, not a copy.
        return rewardDataList;
    }
}
