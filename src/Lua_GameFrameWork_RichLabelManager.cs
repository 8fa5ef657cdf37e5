/*
 * Exposes GameFrameWork.RichLabelManager to Lua scripts through SLua bindings. Each static
 * callback reads its arguments from the Lua stack and calls the matching C# member. It then pushes
 * a success flag of true followed by any result, and returns how many values it pushed. Exceptions
 * are caught and handed to error, so a failing call does not pass them on to the Lua interpreter.
 * The reg method builds the Lua type table from these callbacks: the regex fields and intance are
 * static, while labelObj belongs to each object.
 */
using System;
using LuaInterface;
using SLua;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Binding class for the manager; its members are reached only through the delegates that reg
/// installs in the Lua type table.
/// </summary>
public class Lua_GameFrameWork_RichLabelManager : LuaObject
{
	/// <summary>
	/// Called when Lua constructs the type; it takes no arguments and yields the flag plus the new
	/// manager, so Lua receives two values.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int constructor(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager o;
			o = new GameFrameWork.RichLabelManager();
			// The leading true is the success flag that every callback in this class pushes before
			// its real results.
			pushValue(l, true);
			pushValue(l, o);
			// The return value is the count of values pushed (flag plus object), not a status
			// code.
			return 2;
		}
		catch (System.Exception e)
		{
			// Any exception from construction is handed to error, whose return value becomes this
			// callback's result count.
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int AddStringToCache(IntPtr l)
	{
		try
		{
			// checkSelf takes the receiver from stack slot 1, so explicit arguments start at slot
			// 2; for example, in manager:AddStringToCache("k", map, 3), a1 is "k", a2 is map and
			// a3 is 3.
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			System.Collections.Hashtable a2;
			// The generic form of checkType is used for reference types such as Hashtable, UIFont
			// and GameObject, while strings and ints use the plain overloads.
			checkType<System.Collections.Hashtable>(l, 3, out a2);
			System.Int32 a3;
			checkType(l, 4, out a3);
			self.AddStringToCache(a1, a2, a3);
			pushValue(l, true);
			// Void methods return 1 because only the success flag is on the stack.
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetStringMapFromCache(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			System.Int32 a2;
			checkType(l, 3, out a2);
			// The table returned by the manager is pushed back to Lua unchanged; the call yields
			// the flag and this result.
			System.Collections.Hashtable ret = self.GetStringMapFromCache(a1, a2);
			pushValue(l, true);
			pushValue(l, ret);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ClearAllCache(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			self.ClearAllCache();
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetTextWidth(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			System.Int32 a2;
			checkType(l, 3, out a2);
			UIFont a3;
			// The font is the fourth stack slot; self, text and the int come before it.
			checkType<UIFont>(l, 4, out a3);
			var ret = self.GetTextWidth(a1, a2, a3);
			pushValue(l, true);
			pushValue(l, ret);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RegisterLinkKeyHandler(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			SLua.LuaFunction a2;
			// The Lua callback is read as an SLua.LuaFunction and passed straight to the manager
			// with its string key.
			checkType(l, 3, out a2);
			self.RegisterLinkKeyHandler(a1, a2);
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int SendLinkKeyHandler(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			System.String a2;
			checkType(l, 3, out a2);
			UnityEngine.GameObject a3;
			checkType<UnityEngine.GameObject>(l, 4, out a3);
			System.Object a4;
			// The fifth argument is read as a plain object, so the manager receives it without
			// conversion to a more specific type.
			checkType<System.Object>(l, 5, out a4);
			self.SendLinkKeyHandler(a1, a2, a3, a4);
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int RegisterTransKeyValues(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			System.Func<System.String, System.Object, System.String> a2;
			// The Lua value in slot 3 goes through LuaDelegation.checkDelegate, which yields a
			// Func<string, object, string> that the manager can call like a normal delegate.
			LuaDelegation.checkDelegate(l, 3, out a2);
			self.RegisterTransKeyValues(a1, a2);
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int TransString(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			System.Object a2;
			checkType<System.Object>(l, 3, out a2);
			// The string result is pushed after the flag, so Lua sees two return values.
			var ret = self.TransString(a1, a2);
			pushValue(l, true);
			pushValue(l, ret);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ForMatColor(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			UnityEngine.GameObject a1;
			checkType<UnityEngine.GameObject>(l, 2, out a1);
			self.ForMatColor(a1);
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int GetColorById(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			var ret = self.GetColorById(a1);
			pushValue(l, true);
			pushValue(l, ret);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int ColorToColorString(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			UnityEngine.Color a1;
			// The Color overload of checkType reads slot 2 as a UnityEngine.Color before it is
			// turned into a string.
			checkType(l, 2, out a1);
			var ret = self.ColorToColorString(a1);
			pushValue(l, true);
			pushValue(l, ret);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int FormatNguiCode(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			// FormatNguiCode and FormatColorCode share the same shape: they take one string from
			// slot 2 and return the flag plus the manager's result.
			var ret = self.FormatNguiCode(a1);
			pushValue(l, true);
			pushValue(l, ret);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int FormatColorCode(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			System.String a1;
			checkType(l, 2, out a1);
			var ret = self.FormatColorCode(a1);
			pushValue(l, true);
			pushValue(l, ret);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	/// <summary>
	/// Static field getters skip checkSelf; they read the class field directly, so no manager
	/// object is needed to call them.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_colorReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.colorReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_colorReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			// The regex is assigned to a static field, so a new value from Lua affects every
			// manager and every C# caller that reads it.
			GameFrameWork.RichLabelManager.colorReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_colorEndReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.colorEndReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_colorEndReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.colorEndReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_linkReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.linkReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_linkReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.linkReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_linkStarReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.linkStarReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_linkStarReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.linkStarReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_linkEndReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.linkEndReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_linkEndReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.linkEndReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_emojReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.emojReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_emojReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.emojReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_brReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.brReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_brReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.brReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_nReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.nReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_nReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.nReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_sharpReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.sharpReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_sharpReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.sharpReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	/// <summary>
	/// Only a getter exists for intance; reg installs no setter, so Lua scripts can read this
	/// static value but cannot assign it.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_intance(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.intance);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	/// <summary>
	/// Unlike the regex accessors, labelObj is per object, so its getter and setter first resolve
	/// the receiver with checkSelf.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_labelObj(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.labelObj);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_labelObj(IntPtr l)
	{
		try
		{
			GameFrameWork.RichLabelManager self = (GameFrameWork.RichLabelManager)checkSelf(l);
			UnityEngine.GameObject v;
			checkType<UnityEngine.GameObject>(l, 2, out v);
			// The assignment affects only this manager's labelObj, not other instances.
			self.labelObj = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int get_nguiCodeReg(IntPtr l)
	{
		try
		{
			pushValue(l, true);
			pushValue(l, GameFrameWork.RichLabelManager.nguiCodeReg);
			return 2;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	static public int set_nguiCodeReg(IntPtr l)
	{
		try
		{
			System.Text.RegularExpressions.Regex v;
			checkType(l, 2, out v);
			GameFrameWork.RichLabelManager.nguiCodeReg = v;
			pushValue(l, true);
			return 1;
		}
		catch (Exception e)
		{
			return error(l, e);
		}
	}

	/// <summary>
	/// Registers the bindings in a fixed order: it first gets the type table, then adds members,
	/// and finally creates the metatable.
	/// </summary>
	static public void reg(IntPtr l)
	{
		getTypeTable(l, "GameFrameWork.RichLabelManager");
		// Methods are added by delegate alone; SLua takes the Lua-side name from the callback
		// method's name.
		addMember(l, AddStringToCache);
		addMember(l, GetStringMapFromCache);
		addMember(l, ClearAllCache);
		addMember(l, GetTextWidth);
		addMember(l, RegisterLinkKeyHandler);
		addMember(l, SendLinkKeyHandler);
		addMember(l, RegisterTransKeyValues);
		addMember(l, TransString);
		addMember(l, ForMatColor);
		addMember(l, GetColorById);
		addMember(l, ColorToColorString);
		addMember(l, FormatNguiCode);
		addMember(l, FormatColorCode);
		// The final false marks each regex accessor as static, matching the getters and setters
		// above, which do not read a receiver.
		addMember(l, "colorReg", get_colorReg, set_colorReg, false);
		addMember(l, "colorEndReg", get_colorEndReg, set_colorEndReg, false);
		addMember(l, "linkReg", get_linkReg, set_linkReg, false);
		addMember(l, "linkStarReg", get_linkStarReg, set_linkStarReg, false);
		addMember(l, "linkEndReg", get_linkEndReg, set_linkEndReg, false);
		addMember(l, "emojReg", get_emojReg, set_emojReg, false);
		addMember(l, "brReg", get_brReg, set_brReg, false);
		addMember(l, "nReg", get_nReg, set_nReg, false);
		addMember(l, "sharpReg", get_sharpReg, set_sharpReg, false);
		// A null setter makes intance read-only from Lua.
		addMember(l, "intance", get_intance, null, false);
		// The true flag marks labelObj as an instance member, which matches the checkSelf calls in
		// its accessors.
		addMember(l, "labelObj", get_labelObj, set_labelObj, true);
		addMember(l, "nguiCodeReg", get_nguiCodeReg, set_nguiCodeReg, false);
		// This call comes last so that the metatable is built after all members are in the type
		// table; it also attaches the constructor and the C# type.
		createTypeMetatable(l, constructor, typeof(GameFrameWork.RichLabelManager));
	}
}
