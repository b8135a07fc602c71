/*
 * A lazily created, process-wide cache that loads assets from the Resources ScriptObjects folder
 * by name and returns the same object on later requests.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScriptObjectManager {
    public static ScriptObjectManager _instance;
    public static ScriptObjectManager Instance {
        get {
            if (_instance == null) {
                _instance = new ScriptObjectManager();
            }
            return _instance;
        }
    }

    private Dictionary<string, Object> scriptObjectDic = new Dictionary<string, Object>();

    public Object GetScriptObjectByName(string _name) {
        if (scriptObjectDic.ContainsKey(_name)) {
            return scriptObjectDic[_name];
        }

        // A name with no matching asset loads null, and that null is cached as well.
        var _object = Resources.Load("ScriptObjects/" + _name);
        scriptObjectDic.Add(_name, _object);
        return _object;
    }
}
