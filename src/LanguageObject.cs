/*
 * A ScriptableObject asset holding LanguageData entries; GetCurLanguageList returns the whole list
 * itself, unfiltered.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(menuName = "ScriptObject/LanguageObject")]
public class LanguageObject : ScriptableObject {
    public List<LanguageData> languageDataList;

    public List<LanguageData> GetCurLanguageList() {
        return languageDataList;
    }
}
