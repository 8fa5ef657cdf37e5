/*
 * Formats chat-style rich text for NGUI labels. ForMatColor rewrites the custom tags [#Cn],
 * [#CEND] and [#BR] into NGUI color codes and line breaks, looking colors up through Lua base
 * data. FormatColorCode and FormatNguiCode strip tags instead. Two registries filled from outside
 * drive keyword substitution, using C# delegates, and link clicks, using Lua functions. Text width
 * is measured with one hidden UILabel that is reused, and parsed maps can be cached per text and
 * width. All state belongs to the static intance, except _cacheFormat, which is itself static.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using GameFrameWork;
using GameFrameWork.MelneVel;
using SLua;
using UnityEngine;


namespace GameFrameWork
{
	public class RichLabelManager
	{
        /// <summary>
        /// Matches tags such as "[#C7]" or "[#C123]", with one to three digits.
        /// </summary>
        public static Regex colorReg = new Regex(@"\[#C[0-9]{1,3}\]");                              //颜色匹配 - 开始
        public static Regex colorEndReg = new Regex(@"\[#CEND\]");                                  //颜色匹配 - 结束
        /// <summary>
        /// In "[#LINK(a,b)]text[#LEND]", group 1 captures "a,b)", including the closing
        /// parenthesis, and group 2 captures "text".
        /// </summary>
        public static Regex linkReg = new Regex(@"\[#LINK\((.+\))\](.*)\[#LEND\]");                 //连接匹配
        public static Regex linkStarReg = new Regex(@"\[#LINK\]");                                  //连接匹配 - 开始
        public static Regex linkEndReg = new Regex(@"\[#LEND\]");                                   //连接匹配 - 结束
        /// <summary>
        /// Allows up to two whitespace characters on each side of the digits, so "[# 12 ]" matches
        /// as well as "[#12]".
        /// </summary>
        public static Regex emojReg = new Regex(@"\[#\s{0,2}[0-9]+\s{0,2}\]");                      //emoj表情匹配
        public static Regex brReg = new Regex(@"\[#BR\]");                                          //换行匹配
        public static Regex nReg = new Regex(@"\n");                                          //换行匹配
        /// <summary>
        /// Matches the full-width ＃ together with any surrounding whitespace; FormatColorCode turns
        /// each such run into an ASCII "#".
        /// </summary>
        public static Regex sharpReg = new Regex(@"\s*＃\s*");                                            //匹配双#中间内容
        /// <summary>
        /// Shared instance; ForMatColor reaches its helpers through this field.
        /// </summary>
        public static readonly RichLabelManager intance= new RichLabelManager();

		/// <summary>
		/// Keys are searched as plain substrings, not regex patterns, by TransString.
		/// </summary>
		private Dictionary<string, Func<string, object, string>> _valuesMap = new Dictionary<string, Func<string, object, string>>();               // 需要替换的关键词
        private Dictionary<string, LuaFunction> _linkMap = new Dictionary<string, LuaFunction>();  //连接匹对应的点击处理
        public GameObject labelObj;
        /// <summary>
        /// 用于备取不要的[/color] ,[/c] 保证不会vector的问题
        /// </summary>
        public static Regex nguiCodeReg = new Regex(@"\[c\]|\[b\]|\[i\]|\[u\]|\[s\]|\[sup\]|\[sub\]|\[url=.+?\]|\[-\]|\[/c\]|\[/b\]|\[/i\]|\[/u\]|\[/s\]|\[/sup\]|\[/sub\]|\[/u\]|\[/url\]|\[([0-9]|[A-F]|[a-f]){6}\]");


        /// <summary>
        /// Keys have the form text + "_" + width, so "hello" measured at width 300 is stored under
        /// "hello_300".
        /// </summary>
        private Dictionary<string, Hashtable> _cacheValueMap = new Dictionary<string, Hashtable>();
        public void AddStringToCache(string text, Hashtable map, int textWidth)
        {
            // Once the cache holds more than 200 entries, every later call is ignored, including
            // calls for keys already present.
            if (_cacheValueMap.Count > 200)
                return;
            string keyValue = text + "_" + textWidth;
            _cacheValueMap[keyValue] = map;
        }
        /// <summary>
        /// Returns null on a cache miss.
        /// </summary>
        public Hashtable GetStringMapFromCache(string text, int textWidth)
        {
            string keyValue = text + "_" + textWidth;
            if (_cacheValueMap.ContainsKey(keyValue))
                return _cacheValueMap[keyValue];
            return null;
        }
        public void ClearAllCache()
        {
            // Also clears the static _cacheFormat used by FormatColorCode.
            _cacheValueMap.Clear();
            _cacheFormat.Clear();
        }
		/**
		 * 获取中英文混排时字符的宽度（透明的不可见字符）
         * 自定义找到已有的NGUI label组件
		 * */
        public int GetTextWidth(string value, int fontSize, UIFont uiFont)                         //文字长度
        {
            UILabel uiLabel;
            if (labelObj == null)
            {
               labelObj = new GameObject();
               labelObj.name = "RichLabelManager-GetTextWidth";
               if(LayerManager.instance.UI){
                       labelObj.transform.parent = LayerManager.instance.LAYER_POOL.transform;
               }
               else{
                       GameObject uiRoot = GameObject.Find("UI Root");
                       labelObj.transform.parent = uiRoot.transform;
               }
               labelObj.layer = LayerMask.NameToLayer("NGUI");

               uiLabel = labelObj.AddComponent<UILabel>();
               uiLabel.bitmapFont = uiFont;
               uiLabel.overflowMethod = UILabel.Overflow.ResizeFreely;
               uiLabel.fontSize = fontSize;
               uiLabel.transform.localScale = new Vector3(1,1,1);
               labelObj.transform.localPosition =new Vector3(5000,5000,0);
            
            }
            // The font and size are set again on every call, because the shared label may still
            // carry the values from a previous call.
            uiLabel = labelObj.GetComponent<UILabel>();
            uiLabel.bitmapFont = uiFont;
            uiLabel.fontSize = fontSize;
            uiLabel.text = value;
            int width = uiLabel.width;
            return width;
        }

       /// <summary>
        /// 通过方便注册关键词处理器
       /// </summary>
       /// <param name="key">关键词ID</param>
       /// <param name="luaFun">处理的方法</param>
        public void RegisterLinkKeyHandler(string key, LuaFunction luaFun)
        {
            if (_linkMap.ContainsKey(key))
                return;
            _linkMap.Add(key, luaFun);
        }
        /// <summary>
        /// 发送关键词连接处理
        /// </summary>
        /// <param name="key"></param>
        /// <param name="dataObj"></param>
        /// <param name="labelObj"></param>
        /// <param name="addInfo"></param>
        public void SendLinkKeyHandler(string key, string dataObj, GameObject labelObj,object addInfo)
        {
            // An unregistered key does nothing; otherwise the Lua handler receives the key, the
            // data string, the label object and addInfo, in that order.
            if (!_linkMap.ContainsKey(key))
                return;
            LuaFunction luaFun = _linkMap[key];
            luaFun.call((object)key, (object)dataObj, labelObj, addInfo);

        }
		/// <summary>
		/// 通过方便注册关键词
		/// </summary>
		/// <param name="key">替换关键词</param>
		/// <param name="func">返回要替换的内容</param>
        public void RegisterTransKeyValues(string key, Func<string, object, string> func)
        {
            // On a duplicate key the first delegate is kept and only a log line is written.
            if (!_valuesMap.ContainsKey(key))
            { 
                _valuesMap.Add(key, func);
            }
            else
            {
               LogManager.instance.LogNormal("RichLabelManager,添加聊天替换语法关键词重复了");
            }
        }

		/// <summary>
		/// 替换对应关键词
		/// </summary>
		/// <param name="value">要替换的字符串</param>
		/// <returns>返回替换后的字符串</returns>
		public string TransString(string value, object info)
		{
			if (_valuesMap.Keys == null)
				return value;
            // Iterates over a snapshot of the keys rather than the live key collection.
            List<string> keyList = new List<string>(_valuesMap.Keys);
            int itemLen = keyList.Count;
            int whileCount = 0;
            for (int i = 0; i < itemLen; i++)
            {
                string key = keyList[i];
                // Null and empty keys are skipped, because IndexOf("") is always 0 and the while
                // loop would otherwise run to its cap.
                if (key == null || key == string.Empty || key == null)
                    continue;
                whileCount = 0;
                // Replace swaps every occurrence at once. The loop repeats only if a replacement
                // brings the key back, and it stops after at most 31 passes. Example: with key
                // "{name}" mapped to "Bob", "Hi {name}!" becomes "Hi Bob!" in a single pass.
                while (value.IndexOf(key)>=0)
				{
                    whileCount++;
                    Func<string, object, string> func = _valuesMap[key];
					// A null delegate substitutes the literal text "undefind".
					if (func == null)
						value = value.Replace(key, "undefind");
					else
					{ 
                        string keyStr=func(key, info);
                        value = value.Replace(key, keyStr);
					}
					if(whileCount>30){
						break;
					}
                }
            }
			return value;
		}
        /// <summary>
		/// 替换对应关键词 - 颜色格式
		/// </summary>
		/// <param name="labelObject">要替换文字的label对象</param>
		public void ForMatColor(GameObject labelObject)
		{
            // The object must carry both a UILabel and an ExtendLabel; ExtendLabel supplies the
            // default color.
            UILabel uiLabel = labelObject.GetComponent<UILabel>();
            ExtendLabel item = labelObject.GetComponent<ExtendLabel>();

            string value = uiLabel.text;
            Color defaultColor = item.defaultColor;
            // NextMatch keeps walking the original text, while Replace rewrites every copy in
            // value, so repeated tags are already gone after their first hit.
            for (Match match = colorReg.Match(value); match.Success; match = match.NextMatch())
            {
                string key = RichLabelManager.intance.GetColorById(match.Value);
                value = value.Replace(match.Value, "[" + key + "]");
            }

            for (Match match = colorEndReg.Match(value); match.Success; match = match.NextMatch())
            {
                value = value.Replace(match.Value, "[-]");
            }

            for (Match match = brReg.Match(value); match.Success; match = match.NextMatch())
            {
                value = value.Replace(match.Value, "\n");
            }

			string defaultColorStr = RichLabelManager.intance.ColorToColorString(defaultColor);
            // Wraps the whole text in the default color. For example, with a white default,
            // "[#C1]hi[#CEND]" becomes "[FFFFFF][RRGGBB]hi[-][-]", where RRGGBB is the looked-up
            // color.
            value = "[" + defaultColorStr + "]" + value + "[-]";
			uiLabel.text = value;
        }

		public string GetColorById(string id)
		{
			// Turns "[#C12]" into "#C12", which is then passed to Lua as colorType in the
			// ChatColor lookup.
			id = id.Replace("[", string.Empty);
			id = id.Replace("]", string.Empty);
			string defaultColorVal = "#FFFFFF";
			LuaTable tableInfo = LuaManager.CreatLuaTable();
			tableInfo["colorType"] = id;
			LuaTable baseData = (SLua.LuaTable)GameGlobalData.instance.callLuaFun("BaseDataManager", "getSingleBaseDataByAttr", "ChatColor", tableInfo);
			// Falls back to white when the lookup returns no row or an empty color.
			if(baseData != null && baseData["color"] as string != string.Empty && baseData["color"] != null)
			{
				defaultColorVal = baseData["color"].ToString();
			}

			// Drops "#" so the result fits NGUI's "[RRGGBB]" tag form.
			defaultColorVal = defaultColorVal.Replace("#", string.Empty);
			return defaultColorVal;
        }

		/// <summary>
		/// Scales each channel to 0–255, rounds it, writes it in uppercase hex and pads it to two
		/// digits. For example, r=1, g=0.2 and b=0 give 255, 51 and 0, which produce "FF3300".
		/// </summary>
		public string ColorToColorString(Color defaultColor)
		{
			string defaultColorVal = string.Empty;
			string red = Mathf.RoundToInt(defaultColor.r * 255).ToString("X");
			string green = Mathf.RoundToInt(defaultColor.g * 255).ToString("X");
			string blue = Mathf.RoundToInt(defaultColor.b * 255).ToString("X");
            if (red.Length == 1) red = "0"+red;
            if (green.Length == 1) green = "0" + green;
            if (blue.Length == 1) blue = "0" + blue;

			defaultColorVal = "" + red + green + blue;
			return defaultColorVal;
		}
		/// <summary>
		/// 备取标签，将已经被识别的混合标题混淆
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
        public string FormatNguiCode(string value)
        {
            
            // Deletes every matched NGUI tag, so "[b]Hi[/b]" becomes "Hi".
            Match match = nguiCodeReg.Match(value);
            if (match.Success)
            {
                for (; match.Success; match = match.NextMatch())
                {
                    string value3 = match.Value;
                    value = value.Replace(value3,string.Empty);
                }
            }
            return value;
        }

		/// <summary>
		/// Static and unbounded; only ClearAllCache empties it.
		/// </summary>
		private static Hashtable _cacheFormat = new Hashtable();
		public string FormatColorCode(string oriValue)
		{
            // Results are cached under the input string, so repeated calls skip all regex work.
            if(_cacheFormat.ContainsKey(oriValue)&&_cacheFormat[oriValue] !=null )
                return _cacheFormat[oriValue] as string;
			string value = oriValue;
			// Normalizes full-width ＃ first, so "[＃C3]" also counts as a color tag.
			if(sharpReg.IsMatch(value)){
				value =  sharpReg.Replace(value,"#");
			}
            Match match = colorReg.Match(value);
			int whileCount = 0;
            // Strips [#Cn] tags; the whileCount>20 check allows at most 21 passes.
            while (match.Success)
            {

				if(whileCount>20){
					break;
				}
                string value3 = match.Value;
                value = value.Replace(value3, string.Empty);
                match = match.NextMatch();
				whileCount++;
            }
			whileCount =0;
			match = colorEndReg.Match(value);
			// Strips [#CEND] tags under the same 21-pass cap. For example, "[#C3]Hi[#CEND]"
			// becomes "Hi".
			while(match.Success){

				if(whileCount>20){
					break;
				}
				string value3 = match.Value;
				value = value.Replace(value3,string.Empty);
				match = match.NextMatch();
				whileCount++;
			}
            _cacheFormat.Add(oriValue, value);
            return value;
		}
		
	}
}
