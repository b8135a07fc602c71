/*
 * Asset holding cash card entries, which it hands out sorted by sortIndex or looks up by id.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptObject/CashCardObject")]
public class CashCardObject : ScriptableObject {
    public List<CashCardData> cashCardList;

    public const int GOOGLE_TYPE = 1;
    public const int AMAZON_TYPE = 2;
    public const int STEAM_TYPE = 3;
    public const int PAYPAL_TYPE = 4;
    
    /// <summary>
    /// Sorts the asset's own list in place by ascending sortIndex and returns that same list, so
    /// every caller shares the new order; sortIndex values 3, 1, 2 come back as 1, 2, 3.
    /// </summary>
    public List<CashCardData> GetCashCardDatas() {
        cashCardList.Sort((x, y) => x.sortIndex - y.sortIndex);
        return cashCardList;
    }

    /// <summary>
    /// Returns the first entry with a matching id, or null.
    /// </summary>
    public CashCardData GetCashCardDataById(int id) {
        foreach (var cashCardData in cashCardList) {
            if (cashCardData.id == id) {
                return cashCardData;
            }
        }

        return null;
    }
}
