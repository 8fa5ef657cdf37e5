/*
 * Converts data into SLua tables and back. JSON nodes, Hashtables, ArrayLists and the public
 * fields of objects are walked recursively, and each nested level becomes a new LuaTable from
 * LuaManager.CreatLuaTable. List-like input is filled with 1-based keys and then handed to a Lua
 * array object through its SetContent function. On the C# object path, scalars pass through
 * unchanged except long, which becomes a string. CopyLuaTableToObj goes the other way: it builds
 * Hashtables and turns whole-number doubles into longs, while a thread-static stack of objects
 * under copy keeps CopyClassToLuaTable from looping on reference cycles.
 */
using System;

using SLua;
using System.Collections;
using System.Reflection;
namespace GameFrameWork
{
    /// <summary>
    /// 到lua标签的转化
    /// </summary>
    public class LuaSamePropertyObjectUtil
    {
        // Objects whose fields are being copied on this thread, outermost first.
        [ThreadStatic]
        private static ArrayList s_copying;

        /// <summary>
        /// Every member is static, and the empty constructor does no setup.
        /// </summary>
        public LuaSamePropertyObjectUtil()
        {
        }

        /// <summary>
        /// Entry point for any JSON node. Containers go to the object or array copier, and a scalar
        /// is mapped by the same rules those copiers use for their members, so the result may be a
        /// LuaTable, string, bool, int, double or null.
        /// </summary>
        public static object CopyJsonToLuaTable(JSONNode origin)
        {
            // A null node is logged and gives null, which is the same result a JSON null value
            // produces.
            if (origin == null)
            {
                LogManager.instance.LogError("LuaSamePropertyObjectUtil.CopyJsonToLuaTable()中origin没有实例化");
                return null;
            }

            object rD = null;
            // Both casts are taken up front, and the object case is tested before the array case.
            JSONClass jsonClass = origin.AsObject;
            JSONArray jsonAry = origin.AsArray;
            if (jsonClass != null)
            {
                rD = CopyJsonClasToLuaTable(jsonClass);
            }
            else if (jsonAry != null)
            {
                rD = CopyJsonAryToLuaTable(jsonAry);
            }
            else
            {
                // Strings are checked before bools and numbers, so a node flagged as a string
                // keeps its text.
                if (origin.isString)
                {
                    rD = origin.Value;
                }
                else if (origin.isBool)
                {
                    rD = origin.AsBool;
                }
                else if (origin.isLong)
                {
                    // Only isInt values become a C# int; a value flagged isLong but not isInt is
                    // handed over as its text (Value), not as a number.
                    if (origin.isInt)
                    {
                        rD = origin.AsInt;
                    }
                    else
                    {
                        rD = origin.Value;
                    }
                }
                else if (origin.Value == "null")
                {
                    rD = null;
                }
                else
                {
                    // Any other scalar is read as a double, so a value such as 1.5 reaches Lua as
                    // that number.
                    rD = origin.AsDouble;
                }
            }

            return rD;
        }

        /// <summary>
        /// 处理对象转table
        /// </summary>
        private static LuaTable CopyJsonClasToLuaTable(JSONClass originClas)
        {
            // Copies every key of a JSON object into a fresh LuaTable under the same string key,
            // recursing for nested objects and arrays. A null input is logged and gives null.
            if (originClas == null)
            {
                LogManager.instance.LogError("LuaSamePropertyObjectUtil.CopyJsonClasToLuaTable()中originClas没有实例化");
                return null;
            }

            LuaTable rD = LuaManager.CreatLuaTable();
            // If LuaManager cannot create a table, the copy stops here and returns null.
            if (rD == null)
            {
                return null;
            }

            foreach (string key in originClas.keys)
            {
                JSONNode node = originClas[key];
                JSONClass jsonClass = node.AsObject;
                JSONArray jsonAry = node.AsArray;
                if (jsonClass != null)
                {
                    rD[key] = CopyJsonClasToLuaTable(jsonClass);
                }
                else if (jsonAry != null)
                {
                    rD[key] = CopyJsonAryToLuaTable(jsonAry);
                }
                else
                {
                    // Uses the same scalar mapping as CopyJsonToLuaTable: string, bool, int, long
                    // as text, null, otherwise double.
                    object val = null;
                    if (node.isString)
                    {
                        val = node.Value;
                    }
                    else if (node.isBool)
                    {
                        val = node.AsBool;
                    }
                    else if (node.isLong)
                    {
                        if (node.isInt)
                        {
                            val = node.AsInt;
                        }
                        else
                        {
                            val = node.Value;
                        }
                    }
                    else if (node.Value == "null")
                    {
                        val = null;
                    }
                    else
                    {
                        val = node.AsDouble;
                    }
                    // In Lua, assigning nil means no entry, so a JSON null member leaves no key in
                    // the table.
                    rD[key] = val;
                }
            }
            return rD;
        }

        /// <summary>
        /// 处理array转为table
        /// </summary>
        /// <param name="originAry"></param>
        private static LuaTable CopyJsonAryToLuaTable(JSONArray originAry)
        {
            // Applies the same null checks as the object copier; elements are written to a plain
            // table first and wrapped afterwards.
            if (originAry == null)
            {
                LogManager.instance.LogError("LuaSamePropertyObjectUtil.CopyJsonAryToLuaTable()中originAry没有实例化");
                return null;
            }

            LuaTable rD = LuaManager.CreatLuaTable();
            if (rD == null)
            {
                return null;
            }
            // Lua lists start at 1, so element i goes to key i + 1; for example, the JSON array
            // [7, "x"] fills keys 1 and 2.
            for (int i = 0; i < originAry.Count; ++i)
            {
                JSONNode node = originAry[i];
                JSONClass jsonClass = node.AsObject;
                JSONArray jsonAry = node.AsArray;
                if (jsonClass != null)
                {
                    rD[i + 1] = CopyJsonClasToLuaTable(jsonClass);
                }
                else if (jsonAry != null)
                {
                    rD[i + 1] = CopyJsonAryToLuaTable(jsonAry);
                }
                else
                {
                    // Uses the same scalar mapping as CopyJsonToLuaTable.
                    object val = null;
                    if (node.isString)
                    {
                        val = node.Value;
                    }
                    else if (node.isBool)
                    {
                        val = node.AsBool;
                    }
                    else if (node.isLong)
                    {
                        if (node.isInt)
                        {
                            val = node.AsInt;
                        }
                        else
                        {
                            val = node.Value;
                        }
                    }
                    else if (node.Value == "null")
                    {
                        val = null;
                    }
                    else
                    {
                        val = node.AsDouble;
                    }
                    // A JSON null element is set to nil, which leaves a gap at its index instead
                    // of shifting later elements.
                    rD[i + 1] = val;
                }
            }
            // The caller receives a new Lua array object, not the filled table. Its SetContent
            // function is called method-style, with the array as self and the filled table as
            // argument.
            LuaTable ltArray = LuaManager.CreatLuaArray();
            LuaFunction luaFunc = ltArray["SetContent"] as LuaFunction;
            luaFunc.call(ltArray, rD);
            return ltArray;
        }

        /// <summary>
        /// 处理Obj到LuaTable
        /// </summary>
        /// <param name="origin"></param>
        public static LuaTable CopyObjToLuaTable(object origin)
        {
            // Dispatches on the runtime type. Hashtable and ArrayList each use their own copier,
            // and every other object is treated as a class whose public fields are copied.
            if (origin == null)
            {
                LogManager.instance.LogError("LuaSamePropertyObjectUtil.CopyObjToLuaTable()中origin没有实例化");
                return null;
            }

            if (origin is Hashtable)
            {
                return CopyHashtableToLuaTable(origin as Hashtable);
            }
            else if (origin is ArrayList)
            {
                return CopyArrayListToLuaTable(origin as ArrayList);
            }
            else
            {
                return CopyClassToLuaTable(origin);
            }
        }


        /// <summary>
        /// 处理Hashtable到LuaTable
        /// </summary>
        /// <param name="origin"></param>
        public static LuaTable CopyHashtableToLuaTable(Hashtable origin)
        {
            // Each key is turned into a string with ToString, so the keys 1 and "1" land on the
            // same Lua key and the one enumerated later wins. Nested Hashtables and ArrayLists
            // recurse, and long values are sent as their decimal text.
            if (origin == null)
            {
                LogManager.instance.LogError("LuaSamePropertyObjectUtil.CopyHashtableToLuaTable()中origin没有实例化");
                return null;
            }

            LuaTable luaT = LuaManager.CreatLuaTable();
            if (luaT == null)
            {
                return null;
            }
            foreach (DictionaryEntry oEntry in origin)
            {
                if (oEntry.Value is Hashtable)
                {
                    luaT[oEntry.Key.ToString()] = CopyHashtableToLuaTable(oEntry.Value as Hashtable);
                }
                else if (oEntry.Value is ArrayList)
                {
                    luaT[oEntry.Key.ToString()] = CopyArrayListToLuaTable(oEntry.Value as ArrayList);
                }
                else if (oEntry.Value is long)//不是C#6，并且有问题，无法支持大数
                {
                    luaT[oEntry.Key.ToString()] = oEntry.Value.ToString();
                }
                else
                {
                    // Anything else is stored unchanged, including null, class instances and
                    // generic lists; their fields are not copied as CopyClassToLuaTable would do.
                    luaT[oEntry.Key.ToString()] = oEntry.Value;
                }
            }
            return luaT;
        }

        /// <summary>
        /// 把ArrayList转化为LuaTable
        /// </summary>
        /// <param name="origin"></param>
        public static LuaTable CopyArrayListToLuaTable(ArrayList origin)
        {
            // Builds the list the same way as the JSON array copier: 1-based keys in a plain
            // table, which a Lua array object then wraps through SetContent.
            if (origin == null)
            {
                LogManager.instance.LogError("LuaSamePropertyObjectUtil.CopyArrayListToLuaTable()中origin没有实例化");
                return null;
            }

            LuaTable luaTable = LuaManager.CreatLuaTable();
            if (luaTable == null)
            {
                return null;
            }

            int num = origin.Count;
            for (int i = 0; i < num; i++)
            {
                object oEntry = origin[i];
                object targetValue = oEntry;
                // Null elements are skipped and leave a gap at their 1-based index; for example,
                // [a, null, b] fills keys 1 and 3.
                if (oEntry != null)
                {
                    // Hashtable and ArrayList are tested before the general class test because
                    // both are classes and would otherwise be copied field by field.
                    if (oEntry is Hashtable)
                    {
                        targetValue = CopyHashtableToLuaTable(oEntry as Hashtable);
                    }
                    else if (oEntry is ArrayList)
                    {
                        targetValue = CopyArrayListToLuaTable(oEntry as ArrayList);
                    }
                    else if ((oEntry.GetType() == typeof(string) == false) && oEntry.GetType().IsClass)
                    {
                        targetValue = CopyClassToLuaTable(oEntry);
                    }
                    else if (oEntry is long)//不是C#6，并且有问题，无法支持大数
                    {
                        targetValue = oEntry.ToString();
                    }
                    else
                    {
                        targetValue = oEntry;
                    }
                    luaTable[i + 1] = targetValue;
                }
            }

            LuaTable ltArray = LuaManager.CreatLuaArray();
            LuaFunction luaFunc = ltArray["SetContent"] as LuaFunction;
            luaFunc.call(ltArray, luaTable);

            return ltArray;
        }

        /// <summary>
        /// 把类对象的公共字段转化为LuaTable
        /// </summary>
        /// <param name="origin"></param>
        public static LuaTable CopyClassToLuaTable(object origin)
        {
            // Copies each public field into a table keyed by field name. Fields that hold null are
            // left out, and a null input is logged and gives null.
            if (origin == null)
            {
                LogManager.instance.LogError("LuaSamePropertyObjectUtil.CopyClassToLuaTable()中origin没有实例化");
                return null;
            }

            LuaTable luaTable = LuaManager.CreatLuaTable();
            if (luaTable == null)
            {
                return null;
            }

            // An object already being copied further up gives null, so a reference back to it is left out.
            if (s_copying == null)
            {
                // ThreadStatic fields start null on every thread, and a field initializer would
                // run only once, so the stack is created on first use per thread.
                s_copying = new ArrayList();
            }
            // The check compares by reference, not Equals, so only an object already on the
            // current path is refused. For example, if A.child is B and B.parent is A, copying A
            // pushes A and then B, and B.parent finds A on the stack, gets null and is left out of
            // B's table.
            foreach (object copying in s_copying)
            {
                if (ReferenceEquals(copying, origin))
                {
                    return null;
                }
            }
            // The object is pushed before its fields are read so that nested calls can see it; the
            // finally block pops it even when a getter or a nested copy throws.
            s_copying.Add(origin);
            try
            {
            // GetFields with no arguments returns public instance and static fields.
            FieldInfo[] fileInfos = origin.GetType().GetFields();
            for (int i = 0; i < fileInfos.Length; i++)
            {
                string fieldName = fileInfos[i].Name;
                object fieldValue = fileInfos[i].GetValue(origin);
                if (fieldValue != null)
                {
                    // ArrayList is tested before IList because it is also an IList. IList is
                    // tested before the class test because arrays and generic lists are classes;
                    // they are copied into an ArrayList so they share the list copier.
                    if (fieldValue is Hashtable)
                    {
                        luaTable[fieldName] = CopyHashtableToLuaTable(fieldValue as Hashtable);
                    }
                    else if (fieldValue is ArrayList)
                    {
                        luaTable[fieldName] = CopyArrayListToLuaTable(fieldValue as ArrayList);
                    }
                    else if (fieldValue is IList)
                    {
                        luaTable[fieldName] = CopyArrayListToLuaTable(new ArrayList(fieldValue as IList));
                    }
                    else if ((fieldValue.GetType() == typeof(string) == false) && fieldValue.GetType().IsClass)
                    {
                        // Nested objects recurse through this method and so pass through the cycle
                        // guard.
                        luaTable[fieldName] = CopyClassToLuaTable(fieldValue);
                    }
                    else if (fieldValue is long)//不是C#6，并且有问题，无法支持大数
                    {
                        luaTable[fieldName] = fieldValue.ToString();
                    }
                    else
                    {
                        // The remaining value types (int, float, bool, enums, structs) are stored
                        // unchanged.
                        luaTable[fieldName] = fieldValue;
                    }
                }
            }
            }
            finally
            {
                // Nested calls push and pop in strict order, so the last entry is the one this
                // call added.
                s_copying.RemoveAt(s_copying.Count - 1);
            }
            return luaTable;
        }

        /// <summary>
        /// 到C#HashTable标签的转化
        /// </summary>
        public static object CopyLuaTableToObj(LuaTable origin)
        {
            // Each pair of the Lua table becomes a Hashtable entry. Values go through
            // ParseLuaValue, keys are kept as given, and a null table gives null.
            Hashtable rD = null;
            if (origin != null)
            {
                rD = new Hashtable();
                foreach (LuaTable.TablePair pair in origin)
                {
                    object targetValue = ParseLuaValue(pair.value);
                    // Hashtable.Add throws if a key is already present; keys are not passed
                    // through ParseLuaValue, so they keep whatever type the table enumeration
                    // gives.
                    rD.Add(pair.key, targetValue);
                }
            }
            return rD;
        }

        /// <summary>
        /// 对Lua解析的值预处理，原值为double 转换成 long
        /// </summary>
        private static object ParseLuaValue(object srcValue)
        {
            // Returns the value unchanged unless it is a double, ArrayList, LuaTable or Hashtable.
            // The container cases recurse, so nested numbers are converted too.
            object targetValue = srcValue;
            if (srcValue is double)
            {
                targetValue = ParseLuaDoubleValue((double)srcValue);
            }
            else if (srcValue is ArrayList)
            {
                targetValue = ParseLuaArrayListValue((ArrayList)srcValue);
            }
            else if (srcValue is LuaTable)
            {
                // Nested LuaTables go back through CopyLuaTableToObj, so a whole tree comes back
                // as nested Hashtables.
                targetValue = CopyLuaTableToObj((LuaTable)srcValue);
            }
            else if (srcValue is Hashtable)
            {
                targetValue = ParseLuaHashtableValue((Hashtable)srcValue);
            }
            return targetValue;
        }

        /// <summary>
        /// 对Lua解析的Number预处理，原值为double 转换成 long
        /// </summary>
        private static object ParseLuaDoubleValue(double srcValue)
        {
            object targetValue = srcValue;
            // Convert.ToInt64 rounds to the nearest whole number, so the equality holds only for
            // whole values. For example, 3.0 becomes long 3, while 2.5 rounds to 2, fails the test
            // and stays a double; NaN or a value outside the long range makes Convert.ToInt64
            // throw OverflowException.
            long numberLong = Convert.ToInt64(srcValue);
            if (numberLong == srcValue)
            {
                targetValue = numberLong;
            }
            return targetValue;
        }

        /// <summary>
        /// 对Lua解析的ArrayList预处理
        /// </summary>
        private static object ParseLuaArrayListValue(ArrayList srcValue)
        {
            // Builds a new list instead of editing the source, running each element through
            // ParseLuaValue in order.
            ArrayList tempList = new ArrayList();
            for (int i = 0; i < srcValue.Count; i++)
            {
                object srcValueChild = srcValue[i];
                object targetValue = ParseLuaValue(srcValueChild);
                tempList.Add(targetValue);
            }
            return tempList;
        }

        /// <summary>
        /// 对Lua解析的Hashtable预处理
        /// </summary>
        private static object ParseLuaHashtableValue(Hashtable srcValue)
        {
            // Builds a new Hashtable with the same keys and each value run through ParseLuaValue.
            Hashtable tempHashtable = new Hashtable();
            foreach (DictionaryEntry oEntry in srcValue)
            {
                object srcValueChild = oEntry.Value;
                object targetValue = ParseLuaValue(srcValueChild);
                tempHashtable.Add(oEntry.Key, targetValue);
            }
            return tempHashtable;
        }
    }
}
