/// <summary>
/// Gives Lua scripts access to GameManager through SLua. It covers the static instance, a group of
/// parameterless game-control methods, two methods that take a string or a bool, and two GameObject
/// properties. Each instance callback takes its target from slot 1 via checkSelf, reads any
/// argument from slot 2, and calls the C# member. It then pushes true plus any value and returns
/// the count of values pushed. Exceptions become Lua errors through SLua.LuaObject.error. reg must
/// add every member before createTypeMetatable completes the type.
/// </summary>
public class Lua_GameManager : SLua.LuaObject {
	public Lua_GameManager() {
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int constructor(System.IntPtr l) {
		try {
			// Builds a new GameManager with no arguments on each call and returns it as the second
			// value after the success flag.
			GameManager o = new GameManager();
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ShowErrorAndRefresh(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			System.String a1;
			// The message string is read from slot 2. Only the success flag comes back, so the
			// callback returns 1.
			SLua.LuaObject.checkType(l,2,out a1);
			self.ShowErrorAndRefresh(a1);
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int InitRestartObject(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			self.InitRestartObject();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int HideRestartObject(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			self.HideRestartObject();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int QuitGame(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			self.QuitGame();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int BtnFixGame(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			self.BtnFixGame();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int FixGame(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			System.Boolean a1;
			// Unlike BtnFixGame, which takes nothing, FixGame reads a bool from slot 2 before
			// calling through.
			SLua.LuaObject.checkType(l,2,out a1);
			self.FixGame(a1);
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int RestartGame(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			self.RestartGame();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int DllUpdateRestartGame(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			self.DllUpdateRestartGame();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int ClearAllCache(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			self.ClearAllCache();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int get_instance(System.IntPtr l) {
		try {
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,GameManager.instance);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int get_gameStart(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,self.gameStart);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int set_gameStart(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			UnityEngine.GameObject v;
			// The generic checkType reads slot 2 as a UnityEngine.GameObject, which is then stored
			// in gameStart. Like the other setters, this one returns only the success flag.
			SLua.LuaObject.checkType<UnityEngine.GameObject>(l,2,out v);
			self.gameStart=v;
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int get_uiRoot(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,self.uiRoot);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int set_uiRoot(System.IntPtr l) {
		try {
			GameManager self=(GameManager)SLua.LuaObject.checkSelf(l);
			UnityEngine.GameObject v;
			SLua.LuaObject.checkType<UnityEngine.GameObject>(l,2,out v);
			self.uiRoot=v;
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		SLua.LuaObject.getTypeTable(l,"GameManager");
		SLua.LuaObject.addMember(l,ShowErrorAndRefresh);
		SLua.LuaObject.addMember(l,InitRestartObject);
		SLua.LuaObject.addMember(l,HideRestartObject);
		SLua.LuaObject.addMember(l,QuitGame);
		SLua.LuaObject.addMember(l,BtnFixGame);
		SLua.LuaObject.addMember(l,FixGame);
		SLua.LuaObject.addMember(l,RestartGame);
		SLua.LuaObject.addMember(l,DllUpdateRestartGame);
		SLua.LuaObject.addMember(l,ClearAllCache);
		// instance is registered as static and read-only by the false flag and null setter.
		// gameStart and uiRoot are per-object properties with both a getter and a setter.
		SLua.LuaObject.addMember(l,"instance",get_instance,null,false);
		SLua.LuaObject.addMember(l,"gameStart",get_gameStart,set_gameStart,true);
		SLua.LuaObject.addMember(l,"uiRoot",get_uiRoot,set_uiRoot,true);
		// createTypeMetatable comes last and ties the constructor callback and the GameManager
		// type to the members added above.
		SLua.LuaObject.createTypeMetatable(l,constructor, typeof(GameManager));
	}
}
