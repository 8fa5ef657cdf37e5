/*
 * Closes SerializableDictionary over string keys and DictionaryKStringVBool values, which nests
 * one dictionary inside another.
 */
using System;
using LuaInterface;
using UnityEngine;

namespace GameFrameWork
{
    [Serializable]
    public class DictionaryKStringVDictionaryKStringVBool : SerializableDictionary<string, DictionaryKStringVBool>
    {

    }
}
