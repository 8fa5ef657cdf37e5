/*
 * Serves static game tables parsed from JSON and builds each table on its first request.
 * getBaseDataMap reads GameData/basedb_A/basedata/<name>.json and turns each data entry into a
 * Hashtable row. It stores the rows both by primary key and as a list under <name>_Ary, then
 * overlays text from the current language's file. Init subscribes OnLocalize to
 * BEFORE_ON_LOCALIZE, which reloads language files and rewrites the rows of every table already
 * built. Attribute searches cache their results per table and per query.
 */
using System;
using System.Collections;
using System.Text;
using SimpleJSON;

namespace GameFrameWork{
	
	public class BaseDataManager{
		/// <summary>
		/// 所有基础数据的JSON数据，KEY：基础数据的KEY，Data：JSON数据
		/// </summary>
		private Hashtable _allBaseDataDic = new Hashtable();
		
		/// <summary>
		/// 所有的语言部分的JSON数据，KEY：基础数据的KEY，Data：JSON数据
		/// </summary>
		private Hashtable _allLanguageDataDic = new Hashtable();
		/// <summary>
		/// 所有数据，KEY：基础数据名称，Data：Hashtable，key：属性名，Data：属性值
		/// 如果是数字类型的key，那么KEY后面加个"_Ary", Data：ArrayList
		/// </summary>
		private Hashtable _allDataDic = new Hashtable();
		/// <summary>
		/// 属性搜索后得到的数组缓存
		/// </summary>
		private Hashtable _allAtrDataAryDic = new Hashtable();
		/// <summary>
		/// 属性搜索后得到的单体缓存
		/// </summary>
		private Hashtable _allAtrDataDic = new Hashtable();
		
		public BaseDataManager(){
		}
		public void Init()
		{
			// Call this after EventManager.Init, because that method discards all registrations.
			EventManager.EventHandler handler = new EventManager.EventHandler(OnLocalize);
			EventManager.instance.AddHandler("BEFORE_ON_LOCALIZE", handler);
		}
		public void OnLocalize(object pSelf, string type, params object[] parms)
		{
			//重新加载本地化数据
			foreach (DictionaryEntry var in this._allDataDic)
			{
				// The map also holds the <name>_Ary list entries, which InitLanguage skips. Rows
				// are changed in place, so Hashtables already handed out or cached by searches
				// show the new text.
				string loName = (string) var.Key;
				this.LoadLanguageFile(loName);
				this.InitLanguage(loName);
			}
		}
		/// <summary>
		/// 加载Language文件，仅仅添加进字段，还不会替换拷贝数据
		/// </summary>
		/// <param name="loName"></param>
		private void LoadLanguageFile(string loName){
			//文件不存在则添加一个空对象
			_allLanguageDataDic[loName] = null;
			// The entry was set to null first, so InitLanguage's Contains check passes even when
			// no language file exists, and the null value then makes it stop.
			string cnfgPath = XLocalizationManager.instance.GetCurrentLg();
			// Example: language "en" and table "Item" give GameData/basedb_A/en/Item.json.
			string lgPath = "GameData/basedb_A/" + cnfgPath + "/" + loName + ".json";
			if(!AssetManager.HasAsset(lgPath))
			{
				return;
			}
			string json = AssetManager.LoadTextFileStringSync(lgPath);
			if(string.IsNullOrEmpty(json)) return;
			var jsonObj = JSON.Parse(json);
			//添加到所有语言缓存中
			_allLanguageDataDic[loName] = jsonObj;
		}
		private void InitBaseData(string loName){
			var cnfgPath = XLocalizationManager.instance.GetCurrentLg();
			string path = "GameData/basedb_A/basedata/" + loName + ".json";
			string json = AssetManager.LoadTextFileStringSync(path);
			
			// An empty or missing file stores null, which getBaseDataMap then reports as a missing
			// table.
			if(!string.IsNullOrEmpty(json))	{
				var jsonObj = JSON.Parse(json);
				_allBaseDataDic[loName] = jsonObj;
			}else{
				_allBaseDataDic[loName] = null;
			}
			
			//加载相同路径下的文件*_Language
			LoadLanguageFile(loName);
		}
		/// <summary>
		/// 初始化属性
		/// </summary>
		/// <param name="loName"></param>
		private void InitLanguage(string loName){
			//还没有存储基础数据
			if(!_allDataDic.Contains(loName) || !_allLanguageDataDic.Contains(loName))
			{
				return;
			}
			//用于搜集属性的数值
			if(loName.IndexOf("_Ary")>=0)
			{
				// List entries hold no keyed rows, so there is nothing to copy into.
				return;
			}
			Hashtable basedataMap = (Hashtable) _allDataDic[loName];
			if (null == basedataMap)
			{
				return;
			}
			JSONNode langJSON = (JSONNode)_allLanguageDataDic[loName];
			if(langJSON == (object)null) return;
			
			//遍历json，拷贝属性值
			JSONClass jsonClass = langJSON.AsObject;
			// Each language key is looked up as a primary key of the table, and that row receives
			// the language fields through the same copy helper and flag used when rows were built.
			foreach (string dataId in jsonClass.keys)
			{
				JSONNode lgJSON = jsonClass[dataId];
				Hashtable lgMap = (Hashtable)basedataMap[dataId];
				var bInsertNullValue = false;
				SamePropertyObjectUtil.CopyJsonToHashtable(lgJSON, lgMap, bInsertNullValue);
			}
			// The parsed language JSON is dropped once applied; OnLocalize reloads it before
			// reapplying.
			_allLanguageDataDic.Remove(loName);
		}

		/// <summary>
		/// 获取基础数据数据
		/// </summary>
		private object getBaseDataMap(string loName, bool isMap){
			Hashtable basedataMap = null;
			ArrayList basedataArray = null;
			//找不到数据类型则添加一个容器
			if(!_allDataDic.Contains(loName))
			{
				// Containers are registered before parsing so InitLanguage can find the table. If
				// the JSON turns out to be missing, the empty containers stay, and later calls
				// take the else branch and get them without the warning.
				_allDataDic[loName] = new Hashtable();
				basedataMap = (Hashtable) _allDataDic[loName];
				
				_allDataDic[loName+"_Ary"] = new ArrayList();
				basedataArray = (ArrayList) _allDataDic[loName+"_Ary"];
				if(!_allBaseDataDic.Contains(loName)){
					InitBaseData(loName);
				}
				//找到基础数据的JSON数据
				if(_allBaseDataDic[loName] != null){
					JSONNode jsonAry = (JSONNode)_allBaseDataDic[loName];
					if(jsonAry == (object)null) {
						LogManager.instance.Log("基础数据表"+loName+"的json文件不存在", "WARNING");
						return null;
					}
					// The "key" field names the primary-key column. For example,
					// {"key":"id","data":{"a":{"id":"101"}}} stores the row under "101" and
					// appends the same Hashtable to the _Ary list. Hashtable.Add throws if two
					// rows share a key value.
					string key = jsonAry["key"].Value;
					JSONClass jsonClass = jsonAry["data"].AsObject;
					foreach (string s in jsonClass.keys){
						JSONNode jsond = jsonClass[s];
						Hashtable tmap = new Hashtable();
						var bInsertNullValue = false;
						SamePropertyObjectUtil.CopyJsonToHashtable(jsond, tmap, bInsertNullValue);
						
						basedataMap.Add(jsond[key].Value, tmap);
						basedataArray.Add(tmap);
					}
					// The raw JSON is released once the rows exist; later lookups use the built
					// rows.
					_allBaseDataDic.Remove(loName);
					InitLanguage(loName);
					
				}else{
					LogManager.instance.Log("基础数据表"+loName+"不存在", "WARNING");
					return null;
				}
			}else{
				basedataMap = ((Hashtable) _allDataDic[loName]);
				basedataArray = ((ArrayList) _allDataDic[loName+"_Ary"]);
			}
			
			// isMap selects the keyed Hashtable; otherwise the list is returned in the order the
			// JSON keys were enumerated.
			if(isMap) return basedataMap;
			return basedataArray;
		}

		/// <summary>
		/// 读取对象数据
		/// @param loName 文件名
		/// @param baseId表格中的所属Id
		/// @return 子表数据
		/// </summary>
		public Hashtable getBaseDataLO(string loName, string baseId){
			Hashtable basedataMap = getBaseDataMap(loName, true) as Hashtable;
			if(basedataMap == null)
				return null;
			if(basedataMap.Contains(baseId))
				return (Hashtable)basedataMap[baseId];
			// Logs a warning naming the table and id; getBaseDataLONoLog does the same lookup
			// silently.
			LogManager.instance.Log("基础数据表"+loName+"基础数据主键值为"+baseId+"不存在", "WARNING");
			return null;
		}
		
		/// <summary>
		/// 读取对象数据（不存在时不输出日志）
		/// @param loName 文件名
		/// @param baseId表格中的所属Id
		/// @return 子表数据
		/// </summary>
		public Hashtable getBaseDataLONoLog(string loName, string baseId){
			Hashtable basedataMap = getBaseDataMap(loName, true) as Hashtable;
			if(basedataMap == null)
				return null;
			if(basedataMap.Contains(baseId))
				return (Hashtable)basedataMap[baseId];
			return null;
		}
		
		/// <summary>
		/// 获取基础数据表的数据数量
		/// </summary>
		/// <param name="loName">需要读取的基础数据表</param>
		public int getBaseDataNum(string loName){
			Hashtable basedataMap = getBaseDataMap(loName, true) as Hashtable;
			// A missing table counts as zero rows.
			if(basedataMap == null) return 0;
			
			return basedataMap.Count;
		}
		
		/// <summary>
		/// 检查子表数据是否存在
		/// @param loName 文件名
		/// @param baseId表格中的所属Id
		/// @return 子表数据是否存在
		/// </summary>
		public Boolean checkBaseDataLO(string loName, String baseId){
			Hashtable basedataMap = getBaseDataMap(loName, true) as Hashtable;
			if(basedataMap == null)
				return false;
			if(basedataMap.Contains(baseId))
				return true;
			return false;
		}
		/// <summary>
		/// 读取子数组数据
		/// @param loName 文件名
		/// @return 为数组子表数组
		/// </summary>
		public ArrayList getBaseDataLOAry(string loName){
			ArrayList basedataArray = getBaseDataMap(loName, false) as ArrayList;
			return basedataArray;
		}
		/// <summary>
		/// 依据键值对搜索获取数组
		/// @param loName
		/// @param parms
		/// @return 
		/// </summary>
		public ArrayList getBaseDataByAttr(string loName,Hashtable parms){
			if(parms == null)
				return null;
			if(!_allAtrDataAryDic.Contains(loName))
			{
				_allAtrDataAryDic[loName] = new Hashtable();
			}
			Hashtable allAttrMap = (Hashtable) _allAtrDataAryDic[loName];
			
			// The cache key joins each pair as name:value in the Hashtable's enumeration order,
			// e.g. {type:2} gives "type:2,".
			StringBuilder checkKey = new StringBuilder(string.Empty);
			ICollection Coll = parms.Keys;
			foreach (string p in Coll) { 
				checkKey.Append(p + ":");
				checkKey.Append(parms[p] + ",");
			}
			string cacheKey = checkKey.ToString();
			if(allAttrMap.Contains(cacheKey)){
				return (ArrayList)allAttrMap[cacheKey];
			}
			ArrayList tempArray = getBaseDataLOAry(loName);
			if(tempArray == null || tempArray.Count <= 0) return null;
			
			var retArray = new ArrayList();
			foreach (Hashtable item in tempArray)
			{
				bool isbreak = true;
				foreach (string p in Coll) { 
					// Values are compared as strings, so 2 and "2" match, and a row lacking a
					// queried field never matches. With no query keys, every row matches.
					if(!item.Contains(p) || item[p].ToString() != parms[p].ToString())
					{
						isbreak = false;
						break;
					}
				}
				if(isbreak)
				{
					retArray.Add(item);
				}
			}
			// An empty result list is cached too. Only an empty or missing table returns null, and
			// that outcome is not cached.
			allAttrMap[cacheKey] = retArray;
			return retArray;
		}

		/// <summary>
		/// 依据键值对搜索单个
		/// @param loName
		/// @param parms
		/// @return 
		/// </summary>
		public Hashtable getSingleBaseDataByAttr(string loName, Hashtable parms){
			if(parms == null)
				return null;
			if(!_allAtrDataDic.Contains(loName))
			{
				_allAtrDataDic[loName] = new Hashtable();
			}
			Hashtable allAttrMap = (Hashtable) _allAtrDataDic[loName];
			
			StringBuilder checkKey = new StringBuilder(string.Empty);
			ICollection Coll = parms.Keys;
			foreach (string p in Coll) { 
				checkKey.Append(p + ":");
				checkKey.Append(parms[p] + ",");
			}
			string cacheKey = checkKey.ToString();
			if(allAttrMap.Contains(cacheKey))
			{
				return (Hashtable) allAttrMap[cacheKey];
			}
			ArrayList tempArray = getBaseDataLOAry(loName);
			if(tempArray == null || tempArray.Count <= 0) return null;
			Hashtable result = null;
			foreach (Hashtable item in tempArray)
			{
				bool isbreak = true;
				foreach (string p in Coll) { 
					if(!item.Contains(p) || item[p].ToString() != parms[p].ToString())
					{
						isbreak = false;
						break;
					}
				}
				if(isbreak)
				{
					// Stops at the first match in list order. A null result is cached as well, so
					// repeating the same query skips the scan.
					result = item;
					break;
				}
			}
			allAttrMap[cacheKey] = result;
			return result;
		}
		
		/// <summary>
		/// 根据LO类型和赋值后的Hashtable创建LO对象。
		/// </summary>
		/// <param name="loData"></param>
		/// <returns></returns>
		public T CreatLOByHashtabel<T>(Hashtable loData) where T: class{
			Type LOType = typeof(T);
			// T needs a public parameterless constructor, or Activator.CreateInstance throws.
			object lo = Activator.CreateInstance(LOType);
			SamePropertyObjectUtil.CopyHashtableToLO(loData, lo);
			return lo as T;
		}
	}
}
