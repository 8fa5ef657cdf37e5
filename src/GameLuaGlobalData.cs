/*
 * Holds the Lua table returned by running a Lua script and gives C# dotted-path lookups and
 * function calls into it. getLuaData walks the path one segment at a time through Lua tables,
 * Hashtables or object fields. Each callLuaFun overload resolves a table with that walk and calls
 * one of its functions, passing the table first as the Lua self. After Dispose every lookup and
 * call returns null.
 */
using UnityEngine;

public class GameLuaGlobalData
{
    SLua.LuaTable _gameLuaData;


    public GameLuaGlobalData()
    {
        // The script runs at construction, and the cast requires it to return a table.
        _gameLuaData = (SLua.LuaTable)GameFrameWork.LuaManager.luaSvr.start("LuaScript/Datas/GameLuaGlobalData.lua");
    }

    public void Dispose()
    {
        _gameLuaData.Dispose();
        _gameLuaData = null;

    }


    /// <summary>
    /// Example: "CityData.isMove" indexes the root table with "CityData", then indexes that result
    /// with "isMove". Any segment that yields null ends the walk with null.
    /// </summary>
    public object getLuaData(string dataSrc)
    {
        if (_gameLuaData == null)
        {
            return null;
        }

        string[] arr = dataSrc.Split(".".ToCharArray());

        object realCfgData = _gameLuaData;
        for (int k = 0; k < arr.Length; k++)
        {
            if (realCfgData is SLua.LuaTable)
            {
                realCfgData = (realCfgData as SLua.LuaTable)[arr[k]];
            }
            else if (realCfgData is System.Collections.Hashtable)
            {
                realCfgData = (realCfgData as System.Collections.Hashtable)[arr[k]];
            }
            else if (realCfgData is System.Collections.ArrayList)
            {
                // A path that reaches an ArrayList throws instead of indexing into it.
                throw new System.Exception("ArrayList不支持.操作");
            }
            else
            {
                // Any other object has the segment looked up by name through
                // GameFrameWork.ObjectUtil.GetFiled.
                realCfgData = GameFrameWork.ObjectUtil.GetFiled(realCfgData, arr[k]);
            }

            if (realCfgData == null)
            {
                return null;
            }
        }


        return realCfgData;

    }

    public object callLuaFun(string tablePath, string funName)
    {
        if (_gameLuaData == null)
        {
            return null;
        }

        // The path must resolve to a table that holds funName. The table is passed as the first
        // argument so the Lua function receives it as self.
        SLua.LuaTable funTable = getLuaData(tablePath) as SLua.LuaTable;
        SLua.LuaFunction fun1 = (SLua.LuaFunction)(funTable[funName]);
        return fun1.call(funTable);
    }

    /// <summary>
    /// Same as the overload above; the extra arguments follow the table in order. This also holds
    /// for the larger overloads below.
    /// </summary>
    public object callLuaFun(string tablePath, string funName, object parm1)
    {
        if (_gameLuaData == null)
        {
            return null;
        }

        SLua.LuaTable funTable = getLuaData(tablePath) as SLua.LuaTable;
        SLua.LuaFunction fun1 = (SLua.LuaFunction)(funTable[funName]);
        return fun1.call(funTable, parm1);
    }


    public object callLuaFun(string tablePath, string funName, object parm1, object parm2)
    {
        if (_gameLuaData == null)
        {
            return null;
        }

        SLua.LuaTable funTable = getLuaData(tablePath) as SLua.LuaTable;
        SLua.LuaFunction fun1 = (SLua.LuaFunction)(funTable[funName]);
        return fun1.call(funTable, parm1, parm2);
    }

    public object callLuaFun(string tablePath, string funName, object parm1, object parm2, object parm3)
    {
        if (_gameLuaData == null)
        {
            return null;
        }

        SLua.LuaTable funTable = getLuaData(tablePath) as SLua.LuaTable;
        SLua.LuaFunction fun1 = (SLua.LuaFunction)(funTable[funName]);
        return fun1.call(funTable, parm1, parm2, parm3);
    }

    public object callLuaFun(string tablePath, string funName, object parm1, object parm2, object parm3, object parm4)
    {
        if (_gameLuaData == null)
        {
            return null;
        }

        SLua.LuaTable funTable = getLuaData(tablePath) as SLua.LuaTable;
        SLua.LuaFunction fun1 = (SLua.LuaFunction)(funTable[funName]);
        return fun1.call(funTable, parm1, parm2, parm3, parm4);
    }
    public object callLuaFun(string tablePath, string funName, object parm1, object parm2, object parm3, object parm4, object parm5)
    {
        if (_gameLuaData == null)
        {
            return null;
        }

        SLua.LuaTable funTable = getLuaData(tablePath) as SLua.LuaTable;
        SLua.LuaFunction fun1 = (SLua.LuaFunction)(funTable[funName]);
        return fun1.call(funTable, parm1, parm2, parm3, parm4, parm5);
    }

    public object callLuaFun(string tablePath, string funName, object parm1, object parm2, object parm3, object parm4, object parm5, object parm6)
    {
        if (_gameLuaData == null)
        {
            return null;
        }

        SLua.LuaTable funTable = getLuaData(tablePath) as SLua.LuaTable;
        SLua.LuaFunction fun1 = (SLua.LuaFunction)(funTable[funName]);
        return fun1.call(funTable, parm1, parm2, parm3, parm4, parm5, parm6);
    }

}
