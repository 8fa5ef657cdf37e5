/*
 * Closes SerializableDictionary over string keys and string values as a concrete [Serializable]
 * class.
 */
using System;
using LuaInterface;
using UnityEngine;

namespace GameFrameWork
{
    [Serializable]
    public class DictionaryKStringVString : SerializableDictionary<string, string>
    {

    }
}
