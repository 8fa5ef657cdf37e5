/*
 * A process-wide singleton that fronts one GameLuaGlobalData object: initLuaData creates it,
 * DisposeLuaData releases it, and getLuaData and the callLuaFun overloads forward to it. Every
 * forwarding method returns null while no object exists, whether before initLuaData or after
 * DisposeLuaData, so callers never hit a null reference. The callLuaFun overloads differ only in
 * passing zero to six arguments.
 */
using UnityEngine;
public class GameGlobalData
{		
		public static readonly GameGlobalData instance = new GameGlobalData ();

		private GameLuaGlobalData _luaData = null;

		public bool isInitGame = false;//是否当前正处于游戏场景中且已初始化了的状态
		public bool IsSceneMove;//场景切换

		public GameGlobalData ()
		{
		}
		#region 数据初始化
		public void initLuaData(){
				// Replaces any existing object without calling Dispose on it, so DisposeLuaData
				// should run first when reinitialising.
				_luaData = new GameLuaGlobalData ();
				
		}
		//主动析构lua
		public void DisposeLuaData(){
			if(_luaData == null){
				return;
			}
			_luaData.Dispose ();
			// Clearing the field makes later forwarding calls return null and makes a second
			// DisposeLuaData a no-op.
			_luaData = null;
		}
		#endregion
		
		#region 游戏相关的lua数据 操作
		//获取GameLuaGlobalData中的数据
		public object getLuaData (string dataSrc)
		{
			// Here null means no Lua data is loaded, but a null returned by the forwarded lookup
			// looks the same to the caller.
			if (_luaData == null) {
				return null;
			}
			return _luaData.getLuaData (dataSrc);
		}
		
		public object callLuaFun (string tablePath, string funName)
		{
			if (_luaData == null) {
				return null;
			}
			return _luaData.callLuaFun (tablePath, funName);
		}

		public object callLuaFun (string tablePath, string funName, object parm1)
		{
			if (_luaData == null) {
				return null;
			}
			return _luaData.callLuaFun (tablePath, funName, parm1);
		}
		public object callLuaFun (string tablePath, string funName, object parm1, object parm2)
		{
			if (_luaData == null) {
				return null;
			}
			return _luaData.callLuaFun (tablePath, funName, parm1, parm2);
		}
		public object callLuaFun (string tablePath, string funName, object parm1, object parm2, object parm3)
		{
			if (_luaData == null) {
				return null;
			}
			return _luaData.callLuaFun (tablePath, funName, parm1, parm2, parm3);
		}
		public object callLuaFun (string tablePath, string funName, object parm1, object parm2, object parm3, object parm4)
		{
			if (_luaData == null) {
				return null;
			}
			return _luaData.callLuaFun (tablePath, funName, parm1, parm2, parm3, parm4);
		}
	
		public object callLuaFun (string tablePath, string funName, object parm1, object parm2, object parm3, object parm4, object parm5)
		{
			if (_luaData == null) {
				return null;
			}
			return _luaData.callLuaFun (tablePath, funName, parm1, parm2, parm3, parm4, parm5);
		}

		public object callLuaFun (string tablePath, string funName, object parm1, object parm2, object parm3, object parm4, object parm5, object parm6)
		{
			if (_luaData == null) {
				return null;
			}
			return _luaData.callLuaFun (tablePath, funName, parm1, parm2, parm3, parm4, parm5, parm6);
		}
	
		#endregion
}
