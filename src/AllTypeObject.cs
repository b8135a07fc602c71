/*
 * Holds a list of ObjectDatas entries in an asset created from the editor menu, and finds one
 * entry by its id field.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptObject/AllTypeObject")]
public class AllTypeObject : ScriptableObject {
    public List<ObjectDatas> objectDataList;
    public const int COIN_TYPE = 1;
    public const int TRAIL_TYPE = 4;
    public const int SKIN_TYPE = 5;
    /// <summary>
    /// Scans in list order and returns the first entry whose id matches, or null when none does, so
    /// callers must check the result.
    /// </summary>
    public ObjectDatas GetObjectDataById(int id) {
        foreach (var objectData in objectDataList) {
            if (objectData.id == id) {
                return objectData;
            }
        }

        return null;
    }
}
