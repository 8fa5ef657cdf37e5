/*
 * Keeps a key-value table in LocalData.json under the persistent folder. The first read or write
 * loads it, and every SetData rewrites the whole file. All access locks the single instance, so
 * every thread sees one table. Values come back as GetJsonData parses them, so a stored float
 * reads back as double and nested data as Hashtable or ArrayList.
 */
using System;
using System.Collections;
using System.IO;
using UnityEngine;

namespace GameFrameWork
{
	/// <summary>
	/// 本地数据（键值对）
	/// 保存在可读写目录的json文件中，每次写入立即保存；读回的数字为double
	/// InitData之前也可以使用（第一次访问时读取文件）
	/// </summary>
	public class LocalData
	{
		public const string FILE_NAME = "LocalData.json";

		private static LocalData _instance;

		private Hashtable _data;

		public static LocalData instance()
		{
			if (_instance == null)
			{
				_instance = new LocalData();
			}
			return _instance;
		}

		//数据入口 LocalData.data[key]
		public static LocalData data
		{
			get { return instance(); }
		}

		public object this[string key]
		{
			get { return GetData(key); }
			set { SetData(key, value); }
		}

		//从文件读取数据
		public void InitData()
		{
			lock (this)
			{
				_data = null;
				try
				{
					string path = filePath;
					if (File.Exists(path))
					{
						// A missing file, bad JSON, or JSON that is not an object all leave _data
						// null here, and it becomes empty below.
						_data = LuaManager.GetJsonData(File.ReadAllText(path)) as Hashtable;
					}
				}
				catch (Exception e)
				{
					Debug.LogWarning("LocalData 读取本地数据失败：" + e.Message);
				}
				if (_data == null)
				{
					_data = new Hashtable();
				}
			}
		}

		//没有的key返回null
		public object GetData(string key)
		{
			lock (this)
			{
				if (_data == null)
				{
					// C# locks are re-entrant, so InitData can take the same lock from inside this
					// one.
					InitData();
				}
				return _data[key];
			}
		}

		//写入并保存 值为null时删除
		public void SetData(string key, object value)
		{
			lock (this)
			{
				if (_data == null)
				{
					InitData();
				}
				if (value == null)
				{
					_data.Remove(key);
				}
				else
				{
					_data[key] = value;
				}
				try
				{
					Directory.CreateDirectory(Path.GetDirectoryName(filePath));
					File.WriteAllText(filePath, LuaManager.ObjectToJsonString(_data));
				}
				catch (Exception e)
				{
					Debug.LogWarning("LocalData 保存本地数据失败：" + e.Message);
				}
			}
		}

		private static string filePath
		{
			get { return Path.Combine(Application.persistentDataPath, FILE_NAME); }
		}
	}
}
