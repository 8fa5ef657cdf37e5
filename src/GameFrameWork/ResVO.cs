/*
 * Describes one resource and resolves where to read it. A copy in persistent storage is preferred
 * over the packaged streaming copy, and zipped resources resolve to persistent storage. It also
 * builds the hashed or versioned download name and the zip or plain relative path. SetResData sets
 * the names and must run before the path members are used.
 */
using System;
using System.IO;
using System.Collections.Generic;


namespace GameFrameWork
{
	[Serializable]
	public class ResVO
	{
		private bool _isZip = false;
		private string _wwwPath;
		private string _realPathCache = string.Empty;
		private string _abHashStr;
		private bool _writeVersionNow;
		
		public bool isUpdateCurVersioConfig = false;

		public List<string> dependPathLists = new List<string>();
		
		public ResVO()
		{
		}

		/// <summary>
		/// 是否是持久化文件
		/// </summary>
		public bool isPersistentFile
		{
			get 
			{
				// Checks the disk on every read, unlike realPath, which keeps its first answer.
				string persistentPath = PersistentFileUtil.GetPersistentFilePath (PathData.URL_UNCOMPRESS_ASSET) + "/" + guidName;
				return File.Exists(persistentPath);	
			}
		}

		public string realPath
		{
			get 
			{
				// The first resolved path is kept, so a file that appears or disappears later does
				// not change the result.
				if(!string.IsNullOrEmpty(_realPathCache))
				{
					return _realPathCache;
				}
				
				string persistentPath = PersistentFileUtil.GetPersistentFilePath (PathData.URL_UNCOMPRESS_ASSET) + "/" + guidName;
				if (File.Exists (persistentPath))
				{
					_realPathCache = persistentPath;
				}
				else if(!isZip)
				{
					_realPathCache = StreamingFileUtil.GetWWWStreamFilePath (PathData.URL_UNCOMPRESS_ASSET) + "/" + guidName;
				}
				else
				{
					// A zipped resource resolves to the persistent path even when that file does
					// not exist yet.
					_realPathCache = persistentPath;
				}
				return _realPathCache;	
			}
		}
		
		public string wwwPath
		{
		    get 
			{
                _wwwPath = guidName;
                // For example, ui.assetbundles with hash abc becomes ui_abc.assetbundles. The name
                // ABAsset instead gets a version number, taken from the server time when it is set
                // and otherwise from the resource version time.
                if (_wwwPath != ("ABAsset"))
                {
                    _wwwPath = _wwwPath.Replace(".assetbundles", string.Empty) + "_" + abHashStr + ".assetbundles";
                }
                else if (string.IsNullOrEmpty(GameVersion.instance.serverVersionTime))
                {
                    _wwwPath = _wwwPath +  "_" + GameVersion.instance.vesionForNum(GameVersion.instance.resVersionTime);
                }
                else
                {
                    _wwwPath = _wwwPath +  "_" + GameVersion.instance.vesionForNum(GameVersion.instance.serverVersionTime);
                }
			    return _wwwPath;
			}
		}

		public string pathGuid
		{
			get
			{
                if(isZip)
                {
                    // The extension is swapped for .zip, so a/b.png becomes a/b.zip under the
                    // compressed folder; a name without an extension gets .zip appended.
                    string extension = Path.GetExtension(guidName);
                    if(string.IsNullOrEmpty(extension))
                    {
                        return PathData.URL_COMPRESS_ASSET + "/" + guidName + ".zip";
                    }
                    else
                    {
                        return PathData.URL_COMPRESS_ASSET + "/" + guidName.Replace(extension,".zip");
                    }
                }
                else
                {
                    return PathData.URL_UNCOMPRESS_ASSET + "/" + guidName;
                }
			}
		}
        public string name
		{ 
			get; 
			private set;
		}
		public string guidName
        {
			get;
			private set;
		}

		public bool isCustomAsset
		{
			get;
			set;
		}

		/// <summary>
		/// Each call appends p, so repeated calls collect several dependency paths and overwrite
		/// both names.
		/// </summary>
		public void SetResData( string n, string gn, string p)
        {
            name = n;
            guidName = gn;
            dependPathLists.Add(p);
        }

		public bool isZip
		{
            get
            {
                return this._isZip;
            }
            set
            {
                _isZip = value;
            }
		}

		public int size
		{
			get;
			set;
		}

		public string md5
		{
			get;
			set;
		}

		public string abHashStr
		{
			get
			{
				return this._abHashStr;
			}
			set
			{
				this._abHashStr = value;
			}
		}

		public bool writeVersionNow
		{
            get
            {
                return this._writeVersionNow;
            }
            set
            {
                this._writeVersionNow = value;
            }
		}
	}
}
