/*
 * Serializable wrapper around a result code and a PlayerDto. GetUnSerializable turns the pair into
 * a Hashtable, nesting the map from content.getMap.
 */
using System.Collections;
using SLua;
using System;
using UnityEngine;
using GameFrameWork;

[Serializable]
public class PlayerResultDto:ISerializationCallbackReceiver {
    public int result; 
    public PlayerDto content;
    public PlayerResultDto() {
    }
    public object GetUnSerializable(){
        return getMap(this);
    }
    // hashtable化
    Hashtable getMap(object obj) {
        Hashtable ht = new Hashtable();
        ht.Add("result", this.result);
        // content must not be null, because its getMap is called here.
        ht.Add("content", this.content.getMap());

        return ht;
    }
    public void OnBeforeSerialize()
    {

    }
    public void OnAfterDeserialize()
    {
        
    }
}
