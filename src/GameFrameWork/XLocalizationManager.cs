/*
 * Keeps one XLocalization per text-table file of the current language and turns key lookups into
 * finished text. Each table is addressed by a path built from XLocalizationTextPath:
 * LgFatherFolder, then language_F, then the current language folder, then the file name with .txt.
 * A table is created on first request and loads itself on its first lookup. GetValue resolves a
 * key, then fills the placeholders [&0&] to [&10&] from Lua tables. A one-element table gives
 * literal text, and a three-element table is looked up through the Lua BaseDataManager. ChangeLg
 * empties the cache and switches folder, so later requests build tables for the new language.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using SLua;
/// <summary>
/// 语言管理器 会加载指定路径下的所有语言表
///使用方法  var tmpStr = XLocalizationManager.instance.GetModuleLocal("loading_F").Get("TipsKey"+randomNum);
///获取文本，参数1为文件名，参数2为KEY,所有参数会自动加上 Mobile
/// 
/// 第二种用法    var a= XLocalizationManager.instance.GetModuleLocal("loading_F");
///  a.localizationHasBeenSet=true;//是手动设置为true用于表示表是有数据的
///  a.LoadCSV(StringDB.GetBytes(),true)//表数据，参数2是否后续加载表的标识(视为填充)
/// 
/// 有些界面的需要改成动态获取时也可以使用这种方式：
/// 首先界面那边要问服务器要表
/// 收到表后根据表名解析文本表
/// 设置t_hero时将表设置为LoadCSV(StringDB.GetBytes(),true);添加到集合中不远老的表。
/// 在Awake中使用加载语言类，获取文本
/// 文本保存在集合中，在不同的语言类中使用即可。
/// 也可以加载表设置为老表(之前的表)
/// 
/// </summary>

namespace GameFrameWork
{
    public class XLocalizationManager
    {
        /// <summary>
        /// Table behind GetResourcesLanguage; it reads from Resources and is created on that
        /// method's first call.
        /// </summary>
        XLocalization _prelocalization = null;
        /// <summary>
        ///  存储所有加载过的语言表 根据文本的相对路径区分
        /// </summary>
        public Dictionary<string, XLocalization> mLocalDice = new Dictionary<string, XLocalization>();
        /// <summary>
        /// 单例处理
        /// </summary>
        public static readonly XLocalizationManager instance = new XLocalizationManager();

        /// <summary>
        /// 为动态替换label文本提供的替换符
        /// </summary>
        public string[] replaceList = { "[&0&]", "[&1&]", "[&2&]", "[&3&]", "[&4&]", "[&5&]", "[&6&]", "[&7&]", "[&8&]", "[&9&]", "[&10&]" };

        /// <summary>
        /// Gets the module local.
        /// </summary>
        /// <returns>The module local.</returns>
        /// <param name="name">Name.</param>
        /// example:   XLocalizationManager.instance.GetModuleLocal("loading_F").Get("TipsKey"+10001)
        public XLocalization GetModuleLocal(string  name)
        {
            // Any ".txt" is removed and one is appended, so "loading_F" and "loading_F.txt" share
            // an entry. Example: with LgFatherFolder "GameData" and folder "zh-CN", "loading_F"
            // maps to "GameData/language_F/zh-CN/loading_F.txt".
            name = name.Replace(".txt", string.Empty);
            name = name + ".txt";
            var ioRoot = XLocalizationTextPath.LgFatherFolder + "/" + "language_F/" + XLocalizationTextPath.GetCurrentLgFolder() + "/" + name;
            // The key includes the current language folder, so every language gets its own
            // entries. A new table comes back unloaded and reads its file on the first Get.
            if (!mLocalDice.ContainsKey(ioRoot))
            {
                XLocalization tempLocal = new XLocalization(ioRoot);
                mLocalDice[ioRoot] = tempLocal;
                return tempLocal;
            }
            else
            {
                return mLocalDice[ioRoot];
            }
        }

        /// <summary>
        ///  加载所有可用的语言
        /// </summary>
        public void LoadAllLgText()
        {
            // Scans the current language folder and its subfolders. Entries are keyed by the
            // absolute FileInfo.FullName, so they are separate from the relative keys that
            // GetModuleLocal builds.
            var ioRoot = XLocalizationTextPath.LgFatherFolder + "/" + "language_F/" + XLocalizationTextPath.GetCurrentLgFolder();
           DirectoryInfo PathDic = new DirectoryInfo(ioRoot);
            foreach (FileInfo f in PathDic.GetFiles("*.txt", SearchOption.AllDirectories))
            {
                var tempPathName = f.FullName;
                XLocalization tempLocal = new XLocalization(tempPathName);
                mLocalDice[f.FullName] = tempLocal;
            }
        }
        /// <summary>
        /// 清除指定的文本
        /// 如果界面使用动态设置key需要将动态对应的key的语言表在关闭界面时 clear 掉
        /// </summary>
        /// <param name="name">语言文本的文件名</param>

        public void ClearText(string name)
        {
            // name is used exactly as given, with no .txt added, so it must match the file-name
            // part of a stored key, such as "loading_F.txt".
            var ioRoot = XLocalizationTextPath.LgFatherFolder + "/" + "language_F/" + XLocalizationTextPath.GetCurrentLgFolder() + "/" + name;
            if (mLocalDice.ContainsKey(ioRoot))
            {
                mLocalDice.Remove(ioRoot);
            }
        }

        /// <summary>
        /// 清除所有文本
        /// </summary>
        public void ClearAllText()
        {
            mLocalDice.Clear();
        }

        /// <summary>
        /// 切换语言 该动作会clear 掉所有加载过的语言 (二次加载只是重新使用路径加载)
        /// </summary>
        /// <param name="lgId">游戏给语言规定的ID</param>
        public void ChangeLg(string lgId)
        {
            //切换某一种语言的所有文本
            instance.ClearAllText();
            // The cache is cleared before the folder changes, so no table of the old language is
            // reused. Notifications then go out in order: BEFORE_ON_LOCALIZE, the NGUI OnLocalize
            // broadcast, then CHANGE_LANGUAGE.
            XLocalizationTextPath.ChangeLg(lgId);
            EventManager.instance.SendEvent("BEFORE_ON_LOCALIZE", null);

            UIRoot.Broadcast("OnLocalize");
            EventManager.instance.SendEvent("CHANGE_LANGUAGE", null);
        }

        /// <summary>
        /// 当前语言的ID
        /// </summary>
        public string GetCurrentLg()
        {
            return XLocalizationTextPath.GetCurrentLgId();
        }

        //根据标识查找具体的文本
        //fileName区分具体的文件key为键在这个文件中所需要查找的key
        //replaceStack 替换符参数列表
        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="fileName">File name.</param>
        /// <param name="key">Key.</param>
        /// <param name="replaceStack">Replace stack.动态文本替换Token列表,在获取单个文本的时候需要替换动态文本的时候使用</param>
        public string GetValue(string fileName, string key, params object[] replaceStack)
        {
            // Only the file-name part is kept, so a path with folders resolves to the same table
            // as the bare name.
            fileName = Path.GetFileName(fileName);
            XLocalization module = instance.GetModuleLocal(fileName);
            string returnText = string.Empty;
            // A null or empty key gives an empty string. A key missing from the table comes back
            // from Get as the key itself, and a table with no data gives null.
            if (module != null && key != null && key != string.Empty)
            {
                returnText = module.Get(key);
                //这里的代码会将文本中的占位符进行一次替换,替换后的文新本传出
                if (replaceStack != null && replaceStack.Length > 0)
                {
                    returnText = ReplaceTextLabel(returnText, replaceStack);
                }
                return returnText;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Gets the value.
        /// </summary>
        /// <returns>The value.</returns>
        /// <param name="text">Text.</param>
        /// <param name="replaceStack">Replace stack.</param>
        public string ReplaceTextLabel(string text, params object[] replaceStack)
        {
            // Each parameter is turned into text by ParseText, and the i-th result replaces every
            // [&i&] token. Example: "Gain [&0&] gold" with one Lua table { "50" } becomes "Gain 50
            // gold". Only eleven tokens exist in replaceList, so at most eleven parameters have a
            // place.
            List<string> textStack = new List<string>();
            if (replaceStack != null && replaceStack.Length > 0)
            {
                ParseText(replaceStack, textStack);
                // Null or empty text is returned unchanged, even when parameters were given.
                if (text != null && text != string.Empty)
                {
                    for (int i = 0; i < textStack.Count; i++)
                    {
                        text = text.Replace(replaceList[i], textStack[i] + "");
                    }
                }
            }
            return text;
        }

        /// <summary>
        /// Replaces the text by arr.
        /// </summary>
        /// <returns>The text by arr.</returns>
        /// <param name="replaceStack">Replace stack.</param>
        /// <param name="textStack">Text stack.</param>
        /// <param name="parmStack">Parm stack.</param>
        public void ReplaceTextByArr(object[] replaceStack, List<string> textStack, List<LocationParmVO> parmStack)
        {
            // Records each Lua table as a LocationParmVO, read with Lua's 1-based indices. One
            // element gives numberValue; three give table name, id and field key; other lengths
            // are logged and skipped. The same parameters are then resolved to text into
            // textStack, independent of parmStack.
            if (replaceStack != null && replaceStack.Length > 0)
            {
                for (int i = 0; i < replaceStack.Length; i++)
                {
                    LocationParmVO vo = new LocationParmVO();
                    LuaTable temp = replaceStack[i] as LuaTable;
                    if (temp.length() == 1)
                    {
                        vo.numberValue = temp[1].ToString();
                    }
                    else if (temp.length() == 3)
                    {
                        vo.tableName = temp[1].ToString();
                        vo.id = temp[2].ToString();
                        vo.tableKey = temp[3].ToString();
                    }
                    else
                    {
                        LogManager.instance.Log("动态替换文本的格式有误，请先检查", "NORMAL");
                        continue;
                    }
                    parmStack.Add(vo);
                }
            }
            //这里的代码会把replaceStack 中的文本，需要动态替换的部分做动态替换，返回列表添加到textStack
            ParseText(replaceStack, textStack);
        }

        /// <summary>
        /// Parses the text.
        /// </summary>
        /// <param name="parmStack">Parm stack.</param>
        /// <param name="textStack">Text stack.</param>
        public void ParseText(IList parmStack, IList textStack)
        {
            // Appends one string per well-formed parameter, in order. A malformed parameter gets
            // no slot, so every later value moves down one token. Example: with {"a"}, {"x","y"},
            // {"c"}, the value "c" fills [&1&].
            if (parmStack != null)
            {
                for (int i = 0; i < parmStack.Count; i++)
                {
                    LuaTable vo = parmStack[i] as LuaTable;
                    if (vo.length() == 1)
                    {
                        textStack.Add(vo[1].ToString());
                    }
                    else if (vo.length() == 3)
                    {
                        // For { tableName, id, field }, the Lua function
                        // BaseDataManager.getBaseDataLO is called with the name and id, and the
                        // named field of the returned table becomes the text.
                        LuaTable tempTable = (LuaTable)GameGlobalData.instance.callLuaFun("BaseDataManager", "getBaseDataLO", vo[1].ToString(), vo[2].ToString());
                        textStack.Add(tempTable[vo[3].ToString()].ToString());
                    }
                    else
                    {
                        LogManager.instance.Log("动态替换文本的格式有误，请先检查", "NORMAL");
                        continue;
                    }
                }
            }
        }

        public string GetResourcesLanguage(string key)
        {
            // Created with loadFunction reading from Resources, so LoadDictionary asks Resources
            // for "PreLanguage/Language". The language code is fixed at this moment and not
            // recomputed.
            if (_prelocalization == null)
            {
                _prelocalization = new XLocalization("PreLanguage/Language");
                _prelocalization.loadFunction = LoadLanguageFunction;
                _preLanguageCode = GetCurrentLanguage();
            }

            // Keys in this table carry a language suffix. Example: key "Tips" on a Korean system
            // looks up "Tips_ko". If that is empty, or comes back unchanged as the id (Get's
            // result for a missing key), "Tips_en" is returned instead.
            string id = key + "_" + _preLanguageCode;
            string returnStr = _prelocalization.Get(id);
            if (string.IsNullOrEmpty(returnStr) || returnStr == id)
            {
                id = key + "_en";
                return _prelocalization.Get(id);
            }
            else
            {
                return returnStr;
            }
        }

        private string _preLanguageCode = string.Empty;

        byte[] LoadLanguageFunction(string path)
        {
            // Resources.Load gives null for a missing asset; the null return makes the caller's
            // load attempt fail.
            TextAsset bytes = Resources.Load<TextAsset>(path);
            if (bytes == null)
            {
                Debug.Log(path + ",文件不存在 DecompressPackage.LoadFunction");
                return null;
            }
            return bytes.bytes;
        }

        string GetCurrentLanguage()
        {
            string languageCode = string.Empty;
            if (string.IsNullOrEmpty(languageCode))
            {
                // Plain Chinese is treated as Simplified Chinese.
                languageCode = Application.systemLanguage.ToString();
                if (languageCode == SystemLanguage.Chinese.ToString())
                {
                    languageCode = SystemLanguage.ChineseSimplified.ToString();
                }
            }
            string returnCode = string.Empty;
            // Unity SystemLanguage names map to short codes; any language not listed falls back to
            // "en".
            switch (languageCode)
            {
                case "English":
                    {
                        returnCode = "en";
                        break;
                    }
                case "ChineseSimplified":
                    {
                        returnCode = "zh-CN";
                        break;
                    }
                case "ChineseTraditional":
                    {
                        returnCode = "zh-TW";
                        break;
                    }
                case "French":
                    {
                        returnCode = "fr";
                        break;
                    }
                case "German":
                    {
                        returnCode = "de";
                        break;
                    }
                case "Russian":
                    {
                        returnCode = "ru";
                        break;
                    }
                case "Spanish":
                    {
                        returnCode = "es";
                        break;
                    }
                case "Indonesian":
                    {
                        returnCode = "id";
                        break;
                    }
                case "Turkish":
                    {
                        returnCode = "tr";
                        break;
                    }
                case "Thai":
                    {
                        returnCode = "th";
                        break;
                    }
                case "Portuguese":
                    {
                        returnCode = "pt";
                        break;
                    }
                case "Korean":
                    {
                        returnCode = "ko";
                        break;
                    }
                case "Arabic":
                    {
                        returnCode = "ar";
                        break;
                    }
                default:
                    {
                        returnCode = "en";
                        break;
                    }
            }
            return returnCode;
        }
    }
}
