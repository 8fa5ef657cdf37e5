/*
 * Data holders for a Lua value's name, type and text, and for a search hit pairing a key and value
 * with that description.
 */
using UnityEngine;
using SLua;

[CustomLuaClass]
public class LuaValueInfo
{
    public string name;
    public string valueType;
    public string valueStr;
    public bool isValue;
}

public class SearchValueInfo
{
    public object value;

    public string key;

    public LuaValueInfo luaValueInfo;
}
