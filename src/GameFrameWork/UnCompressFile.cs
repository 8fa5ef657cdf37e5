/*
 * Loads a semicolon-separated list of path fragments from the DeCompress text resource and answers
 * whether a path contains any of them. InitData must run first; until then IsNoCompressFile
 * returns false.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace GameFrameWork
{
	/// <summary>
	/// 记录不需要压缩的资源文件
	/// </summary>
	public class UnCompressFile
	{
		private const string UN_COMPRESS_FILE_NAME = "DeCompress";
		
		
		public static readonly UnCompressFile instance= new UnCompressFile();
		
		
		private Dictionary<string,bool> _decompressResVOs; 
		private string[] _decompressList;
		
		public UnCompressFile()
		{
			_decompressResVOs = new Dictionary<string, bool>();
		}
		
		public string[] decompressList
		{
			get
			{
				return _decompressList;
			}
		}
		
		public void InitData()
		{
			// A missing resource makes file null, and reading its text then throws.
			TextAsset file = Resources.Load(UN_COMPRESS_FILE_NAME) as TextAsset;
			string content = file.text;
			if(!string.IsNullOrEmpty(content))
			{
				// Only \r\n pairs are removed here; stray spaces and lone newlines are trimmed
				// from each entry below.
				_decompressList =  content.Trim().Replace("\r\n",string.Empty).Split(new char[]{';'});
			}
			
			_decompressResVOs = new Dictionary<string,bool>();
			if(_decompressList!= null && _decompressList.Length > 0)
			{
				int tableLength = _decompressList.Length;
				for(int i =0; i < tableLength; ++i)
				{
					string fillter = _decompressList[i].Trim()+"";
					if(string.IsNullOrEmpty(fillter))
					{
						continue;
					}
					
					_decompressResVOs[fillter] = true;
					
				}
			}
			
			
			
		}
		
		public bool IsNoCompressFile( string path)
		{
            foreach (KeyValuePair<string, bool> item in _decompressResVOs)
            {
				// Matches by substring, so the key ui/ matches assets/ui/icon.png; the order of
				// keys does not matter because any hit returns true.
				if(path.IndexOf(item.Key) >= 0)
				{
					return true;
				}
			}
			return false;
			
		}
	}
}
