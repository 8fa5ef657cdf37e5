/*
 * Copies data between loosely typed containers (Hashtable, ArrayList, JSONNode trees) and ordinary
 * objects by reflection, matching keys to public field and property names exactly, case included.
 * CopyHashtableToLO writes Hashtable entries into an object. CopyObjToJson builds a JSON tree
 * through HashtableToJson, ArrayToJson and ClassToJson, which call each other for nested values.
 * CopyJsonValue goes the other way: Hashtable targets go to CopyJsonToHashtable, JSON objects to
 * parseObj and JSON arrays to parseArray, and these come back through CopyJsonValue for nested
 * objects and arrays. Targets are filled in place, so callers must create them first, and null
 * arguments are logged and ignored rather than thrown.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using UnityEngine;
namespace GameFrameWork
{
    /// <summary>
    ///相同属性对象工具类. 
    /// 
    /// <samp>
    /// 
    ///             if (_msg.data != null && testSameAttributeClassVO == null)
    ///               {
    ///                   testSameAttributeClassVO = new TestSameAttributeClassVO();
    ///               }
    ///               SamePropertyObjectUtil.CopyHashtableToLO(_msg.data, testSameAttributeClassVO);
    ///
    /// </samp>
    /// 
    /// </summary>
    public class SamePropertyObjectUtil
    {
        /// <summary>
        /// All members are static, so an instance holds no state.
        /// </summary>
        public SamePropertyObjectUtil()
        {
        }

        //字符串转字节
        public static byte[] GetStringForBytes(string str)
        {
            // Null or empty input gives null, not an empty array.
            if (!string.IsNullOrEmpty(str))
            {
                // ASCII gives one byte per char, so a 3-char string always yields 3 bytes; chars
                // outside ASCII each become a replacement byte.
                return Encoding.ASCII.GetBytes(str.ToCharArray());
            }
            return null;
        }

        /// <summary>
        ///将Hashtable中的对象.会根据Key值找出Object中的属性. 
        /// 如果找到.会赋上.如果没有找到则不进行操作.
        /// 
        /// </summary>
        /// <param name="origin">原始Hashtable.Key为属性名称. Value为属性值 </param>
        /// <param name="target">目标对象,具有Get,Set方法的对象,.</param>
        /// 
        public static void CopyHashtableToLO(Hashtable origin, System.Object target)
        {
            // Both null checks log an error and return, so nothing in target changes.
            if (target == null)
            {
                LogManager.instance.LogError("SamePropertyObjectUtil.CopyHashtableToLO()中target没有实例化");
                return;
            }

            if (origin == null)
            {
                LogManager.instance.LogError("SamePropertyObjectUtil.CopyHashtableToLO()中origin没有实例化");
                return;
            }

            // The target type is read once, and each key is then looked up as a public property
            // first and a public field second, by exact name.
            Type targetClassType = target.GetType();
            // Keys must be strings, or the cast throws. A key that matches no public property or
            // field is skipped.
            foreach (DictionaryEntry item in origin)
            {
                //key值必须与vo属性名相符!区分大小写
                PropertyInfo p = targetClassType.GetProperty((string)item.Key);
                FieldInfo f = targetClassType.GetField((string)item.Key);

                object converValue = null;

                // A property wins over a field of the same name, and it must have a setter for
                // SetValue to succeed. Convert.ChangeType turns the stored value into the member
                // type, e.g. Double 3.0 becomes Int32 3 for an int property. A value that cannot
                // convert, or null for a value-type member, throws, and the entries not yet
                // visited are not copied.
                if (p != null)
                {
                    converValue = Convert.ChangeType(item.Value, p.PropertyType);

                    p.SetValue(target, converValue, null);

                }
                else if (f != null)
                {

                    converValue = Convert.ChangeType(item.Value, f.FieldType);

                    f.SetValue(target, converValue);
                }
            }
        }

        /// <summary>
        /// Makes a deep copy by writing the whole object graph to memory with BinaryFormatter and
        /// reading it back. Every type in the graph must be serializable or Serialize throws. The
        /// returned graph shares no references with origin.
        /// </summary>
        public static System.Object CloneObject(System.Object origin)
        {
            System.Object objCopy = null;
            using (MemoryStream s = new MemoryStream())
            {
                BinaryFormatter formatter = new BinaryFormatter();
                //序列化成流
                formatter.Serialize(s, origin);
                // Rewinding is required because Deserialize reads from the current position, which
                // after Serialize is the end of the stream.
                s.Position = 0;
                //反序列化成对象
                objCopy = formatter.Deserialize(s);
                s.Close();
            }
            return objCopy;
        }

        /// <summary>
        /// Dispatch is on the runtime type. Hashtable and ArrayList get their own converters, and
        /// any other object goes to ClassToJson, which reads public fields.
        /// </summary>
        public static JSONNode CopyObjToJson(System.Object origin)
        {
            if (origin == null)
            {
                LogManager.instance.LogWarning("SamePropertyObjectUtil.CopyObjToJson()中origin没有实例化");
                return null;
            }

            if (origin is Hashtable)
            {
                return HashtableToJson((Hashtable)origin);
            }
            else if (origin is ArrayList)
            {
                return ArrayToJson((ArrayList)origin);
            }
            else
            {
                return ClassToJson(origin);
            }
        }

        /// <summary>
        /// Builds a JSON object from the public fields of obj only, so properties are not read. A
        /// field whose value is null is left out of the result. A null obj gives an empty JSON
        /// object.
        /// </summary>
        private static JSONClass ClassToJson(object obj)
        {
            JSONClass login = new JSONClass();
            if (obj != null)
            {
                // GetFields() returns public static fields as well as public instance fields.
                foreach (FieldInfo pi in obj.GetType().GetFields())
                {
                    string key = pi.Name; ;

                    object value = pi.GetValue(obj);

                    if (value != null)
                    {
                        // Hashtable and ArrayList are tested before the general class test because
                        // both are classes too. Any other reference type except string, such as a
                        // nested value object, becomes a nested JSON object.
                        if (value is Hashtable)
                        {
                            login[key] = HashtableToJson((Hashtable)value);
                        }
                        else if (value is ArrayList)
                        {
                            login[key] = ArrayToJson((ArrayList)value);
                        }
                        else if (value != null && value.GetType() != typeof(string) && value.GetType().IsClass)
                        {
                            JSONClass newLogin = ClassToJson(value);
                            login[key] = newLogin;
                        }
                        else if (value == null)
                        {
                            login[key] = string.Empty;
                        }
                        else if (value is Boolean)
                        {
                            login[key] = (Boolean)value;
                        }
                        else if (value is Int32)
                        {
                            login[key] = (Int32)value;
                        }
                        else if (value is Int64)
                        {
                            login[key] = (Int64)value;
                        }
                        else if (value is Single)
                        {
                            login[key] = (Single)value;
                        }
                        else if (value is Double)
                        {
                            login[key] = (Double)value;
                        }
                        else
                        {
                            // Other values, such as strings, enums, chars, decimals and structs,
                            // are stored as their ToString text. For example, an enum value is
                            // stored by its name.
                            login[key] = value.ToString();
                        }
                    }
                }
            }
            return login;
        }

        /// <summary>
        /// Uses the same type dispatch as ClassToJson and adds items in list order. Unlike the
        /// field walk, null elements are kept as empty text, so positions stay aligned: [1, null,
        /// "a"] gives three items with an empty middle one.
        /// </summary>
        public static JSONNode ArrayToJson(ArrayList origin)
        {
            if (origin == null)
            {
                LogManager.instance.LogWarning("SamePropertyObjectUtil.ArrayToJson()中origin没有实例化");
                return null;
            }

            JSONNode array = new JSONArray();
            foreach (object value in origin)
            {
                if (value is Hashtable)
                {
                    array.Add(HashtableToJson((Hashtable)value));
                }
                else if (value is ArrayList)
                {
                    array.Add(ArrayToJson((ArrayList)value));
                }
                else if (value != null && value.GetType() != typeof(string) && value.GetType().IsClass)
                {
                    array.Add(ClassToJson(value));
                }
                else if (value == null)
                {
                    array.Add(string.Empty);
                }
                else if (value is Boolean)
                {
                    array.Add((Boolean)value);
                }
                else if (value is Int32)
                {
                    array.Add((Int32)value);
                }
                else if (value is Int64)
                {
                    array.Add((Int64)value);
                }
                else if (value is Single)
                {
                    array.Add((Single)value);
                }
                else if (value is Double)
                {
                    array.Add((Double)value);
                }
                else
                {
                    array.Add(value.ToString());
                }
            }
            return array;
        }

        /// <summary>
        /// Keys become text through ToString, so an int key 7 becomes "7". Null values are stored
        /// as empty text. The output order follows Hashtable enumeration, which is not insertion
        /// order.
        /// </summary>
        public static JSONNode HashtableToJson(Hashtable origin)
        {
            if (origin == null)
            {
                LogManager.instance.LogWarning("SamePropertyObjectUtil.HashtableToJson()中origin没有实例化");
                return null;
            }

            JSONNode login = new JSONClass();
            foreach (DictionaryEntry pair in origin)
            {
                System.Object value = pair.Value;
                string key = pair.Key.ToString();
                if (value is Hashtable)
                {
                    login[key] = HashtableToJson((Hashtable)value);
                }
                else if (value is ArrayList)
                {
                    login[key] = ArrayToJson((ArrayList)value);
                }
                else if (value != null && value.GetType() != typeof(string) && value.GetType().IsClass)
                {
                    JSONClass newLogin = ClassToJson(value);
                    login[key] = newLogin;
                }
                else if (value == null)
                {
                    login[key] = string.Empty;
                }
                else if (value is Boolean)
                {
                    login[key] = (Boolean)value;
                }
                else if (value is Int32)
                {
                    login[key] = (Int32)value;
                }
                else if (value is Int64)
                {
                    login[key] = (Int64)value;
                }
                else if (value is Single)
                {
                    login[key] = (Single)value;
                }
                else if (value is Double)
                {
                    login[key] = (Double)value;
                }
                else
                {
                    login[key] = value.ToString();
                }
            }
            return login;
        }

        /// <summary>
        /// Fills an existing object from JSON, and nothing is created at this level. Hashtable
        /// targets take the dictionary path, which guesses types from the JSON. Other targets are
        /// filled by reflection when the node is an object, or as a list when it is an array. A
        /// plain scalar node at this level changes nothing.
        /// </summary>
        public static void CopyJsonValue(JSONNode origin, System.Object target, bool isLongToString = false)
        {
            if (target == null)
            {
                LogManager.instance.LogWarning("SamePropertyObjectUtil.CopyJsonValue()中target没有实例化");
                return;
            }
            if (origin == null)
            {
                LogManager.instance.LogWarning("SamePropertyObjectUtil.CopyJsonValue()中origin没有实例化");
                return;
            }

            if (target is Hashtable)
            {
                CopyJsonToHashtable(origin, (Hashtable)target, isLongToString);
                return;
            }

            // AsObject and AsArray serve as type tests, and the object case is checked first.
            JSONClass oriObj = origin.AsObject;
            JSONArray oriArr = origin.AsArray;

            if (oriObj != null)
            {
                parseObj(oriObj, target);
            }
            else if (oriArr != null)
            {
                parseArray(oriArr, target, isLongToString);
            }
        }

        /// <summary>
        /// Merges a JSON object into target. Existing keys are overwritten or descended into, new
        /// keys are added, and keys absent from the JSON keep their old values. A node that is not
        /// an object changes nothing.
        /// </summary>
        public static void CopyJsonToHashtable(JSONNode origin, Hashtable target, bool isLongToString = false)
        {
            if (target == null)
            {
                LogManager.instance.LogError("SamePropertyObjectUtil.CopyToHashtable()中target没有实例化");
                return;
            }

            if (origin == null)
            {
                LogManager.instance.LogError("SamePropertyObjectUtil.CopyValue()中origin没有实例化");
                return;
            }

            JSONClass oriObj = origin.AsObject;

            if (oriObj != null)
            {
                foreach (string key in oriObj.keys)
                {
                    JSONNode value = oriObj[key];
                    System.Object sub = null;

                    if (value.AsObject != null)
                    {
                        // A nested object reuses the value already stored at that key, so the
                        // merge goes deep, and only a missing key gets a fresh Hashtable. An
                        // existing non-Hashtable value is filled by reflection through
                        // CopyJsonValue, and a stored null is logged there and left as it is.
                        if (!target.ContainsKey(key))
                        {
                            sub = new Hashtable();
                            target.Add(key, sub);
                        }
                        else
                        {
                            sub = target[key];
                        }

                        if (sub is Hashtable)
                        {
                            CopyJsonToHashtable(value, (Hashtable)sub, isLongToString);
                        }
                        else
                        {
                            CopyJsonValue(value, sub, isLongToString);
                        }

                    }
                    else if (value.AsArray != null)
                    {
                        // Arrays also reuse an existing list, so a typed list steers conversion in
                        // parseArray. A new key gets an ArrayList, whose elements are typed from
                        // the JSON itself.
                        if (!target.ContainsKey(key))
                        {
                            sub = new ArrayList();
                            target.Add(key, sub);
                        }
                        else
                        {
                            sub = target[key];
                        }
                        CopyJsonValue(value, sub, isLongToString);
                    }
                    else
                    {
                            // Scalars are typed from the node in this order: string, bool, whole
                            // number, the literal null, then everything else as double. Because
                            // strings come first, a quoted "123" or "null" stays text. A whole
                            // number that fits an int becomes Int32. A larger one such as
                            // 5000000000 becomes Int64, or stays the text "5000000000" when
                            // isLongToString is set.
                            object data = null;

                            if (value.isString)
                            {
                                data = value.Value;
                            }
                            else  if (value.isBool)
                            {
                                data =  value.AsBool;
                            }
                            else if (value.isLong)
                            {
                                if(value.isInt){

                                    data = value.AsInt;
                                }else if(isLongToString){

                                    data = value.Value;

                                }else{

                                    data =  value.AsLong;
                                } 
                            }
                            else if (value.Value == "null")
                            {
                              data =  null;
                            }
                            else
                            {
                               data = value.AsDouble;
                            }

                            // On a Hashtable, Contains and ContainsKey are the same test. The
                            // indexer replaces an old value, and Add is reached only for a new
                            // key, so it cannot throw on a duplicate.
                            if (target.Contains(key))
                            {
                                target[key] = data;
                            }
                            else
                            {
                                target.Add(key, data);
                            }
                    }
                }
               
            }
        }

        /// <summary>
        /// For each JSON key, this sets the first public field with that exact name and then,
        /// separately, the first writable public property with that name, so a name matching both
        /// gets both. Keys that match nothing are skipped.
        /// </summary>
        private static void parseObj(JSONClass originClas, System.Object target)
        {
            Type targetClassType = target.GetType();
            PropertyInfo[] propInfos = targetClassType.GetProperties();
            FieldInfo[] fields = targetClassType.GetFields();

            foreach (string oriKey in originClas.keys)
            {
                JSONNode value = originClas[oriKey];

                for (int j = 0; j < fields.Length; j++)
                {
                    FieldInfo fi = fields[j];
                    if (oriKey == fi.Name)
                    {
                        // A nested object or array is copied into the member's current value, not
                        // into a new instance, so the member must already hold one. A null member
                        // is logged by CopyJsonValue and stays null.
                        if (value.AsArray != null || value.AsObject != null)
                        {
                            CopyJsonValue(value, fi.GetValue(target),false);
                        }
                        else
                        {
                            // Conversion goes by the short name of the member type, so Int32
                            // covers int fields, and any type not listed, string included,
                            // receives the raw text. Members of other types must accept a string,
                            // or SetValue throws. Int64 parses the node's text with
                            // Convert.ToInt64, e.g. "5000000000" gives 5000000000L, and
                            // non-numeric text throws FormatException.
                            object converValue =  value.Value;
                            switch (fi.FieldType.Name) { 
                            
                                case "Int32":
                                    converValue = value.AsInt;
                                    break;
                                case "Int64":
                                    converValue = Convert.ToInt64((string)value);
                                    break;
                                case "Double":
                                    converValue = value.AsDouble;
                                    break;
                                case "Boolean":
                                    converValue = value.AsBool;
                                    break;
                                case "Single":
                                    converValue = value.AsFloat;
                                    break;
                            }
                            fi.SetValue(target, converValue);
                        }
                        break;
                    }
                }

                // Mirrors the field pass. Only properties with a setter match, nested objects and
                // arrays included, and those are copied into whatever the getter returns.
                for (int j = 0; j < propInfos.Length; j++)
                {
                    PropertyInfo pro = propInfos[j];
                    if (oriKey == pro.Name && pro.CanWrite)
                    {
                        if (value.AsArray != null || value.AsObject != null)
                        {
                            CopyJsonValue(value, pro.GetValue(target, null),false);
                        }
                        else
                        {
                            object converValue = value.Value;
                            switch (pro.PropertyType.Name)
                            {

                                case "Int32":
                                    converValue = value.AsInt;
                                    break;
                                case "Int64":
                                    converValue = Convert.ToInt64((string)value);
                                    break;
                                case "Double":
                                    converValue = value.AsDouble;
                                    break;
                                case "Boolean":
                                    converValue = value.AsBool;
                                    break;
                                case "Single":
                                    converValue = value.AsFloat;
                                    break;
                            }
                            pro.SetValue(target, converValue, null);
                        }
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Fills an IList one element at a time. Positions already present are overwritten, later
        /// ones are appended, and existing elements past the JSON length stay. A target that is not
        /// an IList is left unchanged. A plain array works only if it is at least as long as the
        /// JSON array, since it cannot grow.
        /// </summary>
        private static void parseArray(JSONArray originAry, System.Object target, bool isLongToString=false)
        {
            IList targetArr = target as IList; ;

            if (targetArr == null)
            {
                return;
            }

            Type subType=null;

            // The element type is the first generic argument of each generic interface the list
            // implements, and the last such interface in GetInterfaces order decides. For
            // List<int> or int[] every generic interface has int as its argument, so subType is
            // Int32. For ArrayList no interface is generic, so subType stays null.
            Type[] targetInterface = targetArr.GetType().GetInterfaces();

            foreach (Type genericInterface in targetInterface)
            {
                if (genericInterface.IsGenericType)
                {
                    Type[] types = genericInterface.GetGenericArguments();

                    foreach(Type t in types){
                        subType = t;
                        break;
                    }
                }
            }

            for (int i = 0; i < originAry.Count; i++)
            {
                JSONNode value = originAry[i];
                if (value.AsArray != null || value.AsObject != null)
                {
                    object targetItem;
                    // Reuses the existing element, so nested data merges into it.
                    if (i < targetArr.Count)
                    {
                        targetItem = targetArr[i];
                    }
                    else
                    {
                        // For a non-generic list a new slot gets a Hashtable (an ArrayList for an
                        // array). Otherwise it gets a new instance of the element type: an array
                        // as long as the JSON item, or a default-constructed class or struct.
                        if (subType == null)
                        {
                            targetItem = value.AsArray != null ? new ArrayList() : new Hashtable();
                        }
                        else
                        {
                            targetItem = subType.IsArray ? Array.CreateInstance(subType.GetElementType(), value.AsArray.Count) : Activator.CreateInstance(subType);
                        }

                    }

                    // A Hashtable item goes straight to the dictionary merge. Anything else,
                    // including a new ArrayList or a typed instance, goes through CopyJsonValue,
                    // which picks reflection or list filling by the kind of node.
                    if (targetItem is Hashtable)
                    {
                        CopyJsonToHashtable(value, (Hashtable)targetItem, isLongToString);
                    }
                    else
                    {
                        CopyJsonValue(value, targetItem, isLongToString);
                    }

                    // Writing the item back also matters for struct elements: reflection fills a
                    // boxed copy, and only this assignment stores that copy in the list.
                    if (i < targetArr.Count)
                    {
                        targetArr[i] = targetItem;
                    }
                    else
                    {
                        targetArr.Add(targetItem);
                    }
                }
                else
                {
                    // Element types other than Int32, Int64, Double, Boolean and Single get the raw
                    // text, so the list must accept strings for them.
                    object converValue = value.Value;

                    // A typed list converts by element type name, as parseObj does, so a
                    // List<float> gets AsFloat. An untyped list guesses from the JSON as
                    // CopyJsonToHashtable does, so 3 becomes Int32, 2.5 becomes Double and a JSON
                    // null becomes a null element.
                    if (subType != null)
                    {
                        switch (subType.Name)
                        {

                            case "Int32":
                                converValue = value.AsInt;
                                break;
                            case "Int64":
                                converValue = Convert.ToInt64((string)value);
                                break;
                            case "Double":
                                converValue = value.AsDouble;
                                break;
                            case "Boolean":
                                converValue = value.AsBool;
                                break;
                            case "Single":
                                converValue = value.AsFloat;
                                break;
                        }
                    }
                    else
                    {
                        if (value.isString)
                        {
                            converValue = value.Value;
                        }
                        else  if (value.isBool)
                        {
                            converValue = value.AsBool;
                        }
                        else if (value.isLong)
                        {
                            if (value.isInt)
                            {
                                converValue = value.AsInt;
                            }
                            else if (isLongToString)
                            {
                                converValue = value.Value;
                            }
                            else
                            {
                                converValue = value.AsLong;
                            }
                        }
                        else if (value.Value == "null")
                        {
                            converValue = null;
                        }
                        else
                        {
                            converValue = value.AsDouble;
                        }
                    }
                    // Scalars follow the same rule as nested items: overwrite an existing
                    // position, append past the end.
                    if (i < targetArr.Count)
                    {
                        targetArr[i] = converValue;
                    }
                    else
                    {
                        targetArr.Add(converValue);
                    }
                }
                
            }
        }
    }
}
