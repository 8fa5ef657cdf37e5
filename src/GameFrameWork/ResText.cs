/*
 * Keeps version records for asset-bundle and non-bundle resources in two dictionaries keyed by
 * pathName, and produces their JSON text on demand. SetData replaces both dictionaries from JSON,
 * and the Add methods build records and push them in. Any change clears the cached string, so the
 * next read of text rebuilds it with JsonUtility.
 */
namespace GameFrameWork
{
	using System.Collections.Generic;
	using UnityEngine;

	/// <summary>
	/// 资源文件
	/// </summary>
	public class ResText
	{
		/// <summary>
		/// _isValidate is true while _jsonString matches the dictionaries, and every mutation sets
		/// it to false.
		/// </summary>
		private bool _isValidate;
		private Dictionary<string, GameVersionABVO> _abDic = new Dictionary<string, GameVersionABVO> ();
		private Dictionary<string, GameVersionNotABVO> _notABDic = new Dictionary<string, GameVersionNotABVO> ();

		private string _jsonString = string.Empty;

		public string text {
			get {
				if (_isValidate) {
					return _jsonString;
				}

				// The rebuild is serialised on this instance, but the cache-flag check above it
				// and the mutating methods take no lock.
				lock (this) {
					List<GameVersionABVO> tmpAbs = new List<GameVersionABVO> (_abDic.Values);
					List<GameVersionNotABVO> tmpNotAbs = new List<GameVersionNotABVO> (_notABDic.Values);
					Serialization se = new Serialization (tmpAbs, tmpNotAbs);
					_jsonString = JsonUtility.ToJson (se);
					_isValidate = true;
				}

				return _jsonString;
			}
		}

		public void SetData (string data)
		{
			_isValidate = false;
			// Both dictionaries are cleared even when data is empty, so empty input leaves an
			// empty record set.
			_abDic = new Dictionary<string, GameVersionABVO> ();
			_notABDic = new Dictionary<string, GameVersionNotABVO> ();

			if (string.IsNullOrEmpty (data)) {
				return;
			}

			Serialization se = JsonUtility.FromJson<Serialization> (data);
			List<GameVersionABVO> tmpAbs = se.ToABList ();
			for (int i = 0; i < tmpAbs.Count; i++) {
				// Records with the same pathName overwrite each other, so the last one in the JSON
				// wins.
				_abDic [tmpAbs [i].pathName] = tmpAbs [i];
			}
			List<GameVersionNotABVO> tmpNotAbs = se.ToNotABList ();
			for (int i = 0; i < tmpNotAbs.Count; i++) {
				_notABDic [tmpNotAbs [i].pathName] = tmpNotAbs [i];
			}
		}

		public void AddResVO (ResVO resVO)
		{
			GameVersionABVO vo = new GameVersionABVO ();
			vo.pathName = resVO.name;
			vo.guidName = resVO.guidName;
			vo.abHash = resVO.abHashStr;
			vo.md5 = resVO.md5;
			vo.size = resVO.size;
			PushTextVO (vo, false);
		}

		public void AddResName (string name, string guidName, string abHash, string md5, float size)
		{
			GameVersionABVO vo = new GameVersionABVO ();
			vo.pathName = name;
			vo.guidName = guidName;
			vo.abHash = abHash;
			vo.md5 = md5;
			// The float size is truncated to int, so 12.7 is stored as 12.
			vo.size = (int)size;
			PushTextVO (vo, false);
		}

		public void AddNotABResVO (ResVO resVO)
		{
			GameVersionNotABVO vo = new GameVersionNotABVO ();
			vo.pathName = resVO.name;
			vo.md5 = resVO.md5;
			vo.size = resVO.size;
			PushNotABTextVO (vo, false);
		}

		public void AddNotABResName (string name, string md5, int size)
		{
			GameVersionNotABVO vo = new GameVersionNotABVO ();
			vo.pathName = name;
			vo.md5 = md5;
			vo.size = size;
			PushNotABTextVO (vo, false);
		}

		private void PushTextVO (GameVersionABVO vo, bool isRemove)
		{
			_isValidate = false;
			if (_abDic != null) {
				if (!isRemove) {
					// An add replaces any record with the same pathName. A remove would store null
					// and keep the key, but every caller shown passes false.
					_abDic [vo.pathName] = vo;
				} else if (_abDic.ContainsKey (vo.pathName)) {
					_abDic [vo.pathName] = null;
				}
			} else if (!isRemove) {
				_abDic = new Dictionary<string, GameVersionABVO> ();
				_abDic [vo.pathName] = vo;
			}
		}

		private void PushNotABTextVO (GameVersionNotABVO vo, bool isRemove)
		{
			_isValidate = false;
			if (_notABDic != null) {
				if (!isRemove) {
					_notABDic [vo.pathName] = vo;
				} else if (_notABDic.ContainsKey (vo.pathName)) {
					_notABDic [vo.pathName] = null;
				}
			} else if (!isRemove) {
				_notABDic = new Dictionary<string, GameVersionNotABVO> ();
				_notABDic [vo.pathName] = vo;
			}
		}
	}
}
