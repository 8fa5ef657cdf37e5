/// <summary>
/// Exposes GameGlobalData to Lua through SLua. Each callback reads its arguments off the Lua stack,
/// calls the matching member of the C# object, and pushes a leading true followed by any result. It
/// returns how many values it pushed. Instance callbacks take the target object from stack slot 1
/// via checkSelf, so their arguments start at slot 2. Any exception is caught and passed to
/// SLua.LuaObject.error. reg wires every callback into the GameGlobalData type table, so Lua sees
/// these members only after reg has run.
/// </summary>
public class Lua_GameGlobalData : SLua.LuaObject {
	public Lua_GameGlobalData() {
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int constructor(System.IntPtr l) {
		try {
			GameGlobalData o = new GameGlobalData();
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,o);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int initLuaData(System.IntPtr l) {
		try {
			GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
			self.initLuaData();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int DisposeLuaData(System.IntPtr l) {
		try {
			GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
			self.DisposeLuaData();
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int getLuaData(System.IntPtr l) {
		try {
			GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
			System.String a1;
			// The key is taken from slot 2 as a string. The value getLuaData returns for it is
			// pushed as the second result after the flag.
			SLua.LuaObject.checkType(l,2,out a1);
			var ret=self.getLuaData(a1);
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,ret);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int callLuaFun(System.IntPtr l) {
		try {
			// lua_gettop counts every value on the stack, including the object in slot 1, so argc
			// is the number of C# arguments plus one. For example, obj:callLuaFun("a","b",x) gives
			// argc 4 and selects the three-argument overload.
			int argc = LuaInterface.LuaDLL.lua_gettop(l);
			// In every branch, slots 2 and 3 hold the two strings. Each higher branch reads one
			// more System.Object from the next slot and passes it to the next-larger overload.
			if(argc==3){
				GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
				System.String a1;
				SLua.LuaObject.checkType(l,2,out a1);
				System.String a2;
				SLua.LuaObject.checkType(l,3,out a2);
				var ret=self.callLuaFun(a1,a2);
				SLua.LuaObject.pushValue(l,true);
				SLua.LuaObject.pushValue(l,ret);
				return 2;
			}
			else if(argc==4){
				GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
				System.String a1;
				SLua.LuaObject.checkType(l,2,out a1);
				System.String a2;
				SLua.LuaObject.checkType(l,3,out a2);
				System.Object a3;
				SLua.LuaObject.checkType<System.Object>(l,4,out a3);
				var ret=self.callLuaFun(a1,a2,a3);
				SLua.LuaObject.pushValue(l,true);
				SLua.LuaObject.pushValue(l,ret);
				return 2;
			}
			else if(argc==5){
				GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
				System.String a1;
				SLua.LuaObject.checkType(l,2,out a1);
				System.String a2;
				SLua.LuaObject.checkType(l,3,out a2);
				System.Object a3;
				SLua.LuaObject.checkType<System.Object>(l,4,out a3);
				System.Object a4;
				SLua.LuaObject.checkType<System.Object>(l,5,out a4);
				var ret=self.callLuaFun(a1,a2,a3,a4);
				SLua.LuaObject.pushValue(l,true);
				SLua.LuaObject.pushValue(l,ret);
				return 2;
			}
			else if(argc==6){
				GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
				System.String a1;
				SLua.LuaObject.checkType(l,2,out a1);
				System.String a2;
				SLua.LuaObject.checkType(l,3,out a2);
				System.Object a3;
				SLua.LuaObject.checkType<System.Object>(l,4,out a3);
				System.Object a4;
				SLua.LuaObject.checkType<System.Object>(l,5,out a4);
				System.Object a5;
				SLua.LuaObject.checkType<System.Object>(l,6,out a5);
				var ret=self.callLuaFun(a1,a2,a3,a4,a5);
				SLua.LuaObject.pushValue(l,true);
				SLua.LuaObject.pushValue(l,ret);
				return 2;
			}
			else if(argc==7){
				GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
				System.String a1;
				SLua.LuaObject.checkType(l,2,out a1);
				System.String a2;
				SLua.LuaObject.checkType(l,3,out a2);
				System.Object a3;
				SLua.LuaObject.checkType<System.Object>(l,4,out a3);
				System.Object a4;
				SLua.LuaObject.checkType<System.Object>(l,5,out a4);
				System.Object a5;
				SLua.LuaObject.checkType<System.Object>(l,6,out a5);
				System.Object a6;
				SLua.LuaObject.checkType<System.Object>(l,7,out a6);
				var ret=self.callLuaFun(a1,a2,a3,a4,a5,a6);
				SLua.LuaObject.pushValue(l,true);
				SLua.LuaObject.pushValue(l,ret);
				return 2;
			}
			else if(argc==8){
				GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
				System.String a1;
				SLua.LuaObject.checkType(l,2,out a1);
				System.String a2;
				SLua.LuaObject.checkType(l,3,out a2);
				System.Object a3;
				SLua.LuaObject.checkType<System.Object>(l,4,out a3);
				System.Object a4;
				SLua.LuaObject.checkType<System.Object>(l,5,out a4);
				System.Object a5;
				SLua.LuaObject.checkType<System.Object>(l,6,out a5);
				System.Object a6;
				SLua.LuaObject.checkType<System.Object>(l,7,out a6);
				System.Object a7;
				SLua.LuaObject.checkType<System.Object>(l,8,out a7);
				var ret=self.callLuaFun(a1,a2,a3,a4,a5,a6,a7);
				SLua.LuaObject.pushValue(l,true);
				SLua.LuaObject.pushValue(l,ret);
				return 2;
			}
			else if(argc==9){
				GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
				System.String a1;
				SLua.LuaObject.checkType(l,2,out a1);
				System.String a2;
				SLua.LuaObject.checkType(l,3,out a2);
				System.Object a3;
				SLua.LuaObject.checkType<System.Object>(l,4,out a3);
				System.Object a4;
				SLua.LuaObject.checkType<System.Object>(l,5,out a4);
				System.Object a5;
				SLua.LuaObject.checkType<System.Object>(l,6,out a5);
				System.Object a6;
				SLua.LuaObject.checkType<System.Object>(l,7,out a6);
				System.Object a7;
				SLua.LuaObject.checkType<System.Object>(l,8,out a7);
				System.Object a8;
				SLua.LuaObject.checkType<System.Object>(l,9,out a8);
				// argc 9 is the largest count handled: two strings plus six objects, for eight C#
				// arguments.
				var ret=self.callLuaFun(a1,a2,a3,a4,a5,a6,a7,a8);
				SLua.LuaObject.pushValue(l,true);
				SLua.LuaObject.pushValue(l,ret);
				return 2;
			}
			// Any other count, such as only the object (argc 1) or ten values, raises no
			// exception. It returns false and a message string as its two results.
			SLua.LuaObject.pushValue(l,false);
			LuaInterface.LuaDLL.lua_pushstring(l,"No matched override function to call");
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int get_instance(System.IntPtr l) {
		try {
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,GameGlobalData.instance);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int get_isInitGame(System.IntPtr l) {
		try {
			GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,self.isInitGame);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int set_isInitGame(System.IntPtr l) {
		try {
			GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
			System.Boolean v;
			SLua.LuaObject.checkType(l,2,out v);
			self.isInitGame=v;
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int get_IsSceneMove(System.IntPtr l) {
		try {
			GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
			SLua.LuaObject.pushValue(l,true);
			SLua.LuaObject.pushValue(l,self.IsSceneMove);
			return 2;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	[LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
	public static int set_IsSceneMove(System.IntPtr l) {
		try {
			GameGlobalData self=(GameGlobalData)SLua.LuaObject.checkSelf(l);
			System.Boolean v;
			SLua.LuaObject.checkType(l,2,out v);
			self.IsSceneMove=v;
			SLua.LuaObject.pushValue(l,true);
			return 1;
		}
		catch(System.Exception e) {
			return SLua.LuaObject.error(l,e);
		}
	}
	public static void reg(System.IntPtr l) {
		// Members are added to the table opened by getTypeTable, and createTypeMetatable finishes
		// the type with the constructor. For that reason, every addMember call must sit between
		// those two calls.
		SLua.LuaObject.getTypeTable(l,"GameGlobalData");
		SLua.LuaObject.addMember(l,initLuaData);
		SLua.LuaObject.addMember(l,DisposeLuaData);
		SLua.LuaObject.addMember(l,getLuaData);
		SLua.LuaObject.addMember(l,callLuaFun);
		// The trailing false marks instance as a static member, and the null setter makes it
		// read-only from Lua. The two properties below pass true and have both accessors, so they
		// are per-object and writable.
		SLua.LuaObject.addMember(l,"instance",get_instance,null,false);
		SLua.LuaObject.addMember(l,"isInitGame",get_isInitGame,set_isInitGame,true);
		SLua.LuaObject.addMember(l,"IsSceneMove",get_IsSceneMove,set_IsSceneMove,true);
		SLua.LuaObject.createTypeMetatable(l,constructor, typeof(GameGlobalData));
	}
}
