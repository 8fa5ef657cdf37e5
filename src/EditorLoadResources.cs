/*
 * Serves editor-side resource lookups from a path-keyed dictionary. Paths with the .unity
 * extension always return null. Any other path returns the object stored under that exact path.
 * The optional callback receives the same result.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
public class EditorLoadResources
{
    private Dictionary<string, UnityEngine.Object> _loadList = new Dictionary<string, UnityEngine.Object>();
    private Dictionary<string, Dictionary<string, UnityEngine.Object>> _loadLists = new Dictionary<string, Dictionary<string, UnityEngine.Object>>();
    public EditorLoadResources()
    {

    }

    public UnityEngine.Object LoadResource(string path, Action<UnityEngine.Object, object> action = null, object parm = null)
    {
        UnityEngine.Object retObj = null;
        string extensionName = System.IO.Path.GetExtension(path);
        if (extensionName == ".unity")
        {
            if (action != null)
            {
                action(retObj, parm);
            }
            return retObj;
        }
        // An unknown path returns null without calling the callback, unlike the scene case above.
        if (!_loadList.ContainsKey(path)){
            return null;
        }
        if (action!=null){
            action(_loadList[path], parm);
        }
        return _loadList[path];
    }
}
