/*
 * Exposes the Windows MonoBehaviour to Lua through SLua, with one static entry point per member
 * that Lua calls with the instance in stack slot 1 and its arguments after it. Each wrapper gets
 * self with checkSelf and reads typed arguments with checkType. It then forwards to the matching
 * Windows member, pushes true followed by any result, and returns how many values it pushed.
 * Exceptions are caught and passed to error, so they surface in Lua instead of crossing the native
 * boundary. Lua sees none of these members until reg has run on that state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;
using SLua;
using UnityEngine;

/// <summary>
/// Keeps no state of its own. Every value it reads or writes lives on the Windows instance, and the
/// stack helpers, addMember and the metatable calls come from LuaObject.
/// </summary>
public class Lua_Windows : LuaObject {

	/// <summary>
	/// MonoPInvokeCallback lets this static method be handed to the native Lua library as a
	/// function pointer under ahead-of-time compilation, and every entry below carries it for the
	/// same reason.
	/// </summary>
	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RefreshPanelList(IntPtr l) {
		try {
			// checkSelf reads slot 1, which is the receiver of a colon call such as
			// win:RefreshPanelList(). The cast throws if that object is not a Windows, and the
			// catch below reports the failure.
			Windows self = (Windows)checkSelf(l);
			self.RefreshPanelList();
			// true is a status flag pushed before any real result, so a call that returns nothing
			// still hands one value back, and the count is 1.
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			// Any exception, whether from reading arguments or from the Windows method itself,
			// goes to error, and error's return value becomes this function's result count.
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int getChild(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			string objectName;
			// The child name comes from slot 2, the first argument after self.
			checkType(l, 2, out objectName);
			GameObject child = self.getChild(objectName);
			pushValue(l, true);
			// The cast to UnityEngine.Object selects the pushValue overload for Unity objects. The
			// count of 2 covers the flag plus the child.
			pushValue(l, (UnityEngine.Object)child);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int InitWins(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.InitWins();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SetAliveTrue(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.SetAliveTrue();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int OpenWins(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			object callback;
			// Both callback and parameter are read as plain object, so whatever Lua passes in
			// slots 2 and 3 is accepted here. What OpenWins does with those values depends on its
			// own code.
			checkType<object>(l, 2, out callback);
			object parameter;
			checkType<object>(l, 3, out parameter);
			self.OpenWins(callback, parameter);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int OpenWinsEffectComplete(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.OpenWinsEffectComplete();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int GUpdateWins(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			string gName;
			// Arguments are read in slot order, so win:GUpdateWins("name", cb) puts the name in
			// slot 2 and the callback in slot 3.
			checkType(l, 2, out gName);
			object callback;
			checkType<object>(l, 3, out callback);
			self.GUpdateWins(gName, callback);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int UpdateWins(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			int updateId;
			// Tracing win:UpdateWins(5, 10, cb): self is in slot 1, 5 in slot 2 becomes updateId,
			// 10 in slot 3 becomes value, and cb in slot 4 becomes callback. Swapping the two
			// numbers in Lua would swap them here with no error, because both are ints.
			checkType(l, 2, out updateId);
			int value;
			checkType(l, 3, out value);
			object callback;
			checkType<object>(l, 4, out callback);
			self.UpdateWins(updateId, value, callback);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RealShowWin(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.RealShowWin();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RealHideWin(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.RealHideWin();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int ShowWin(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			object data;
			// ShowWin, and HideWin below, each take one untyped payload from slot 2 and pass it on
			// to Windows as read.
			checkType<object>(l, 2, out data);
			self.ShowWin(data);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int HideWin(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			object data;
			checkType<object>(l, 2, out data);
			self.HideWin(data);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int AddEvent(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.AddEvent();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int Recall(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.Recall();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int RemoveEvent(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.RemoveEvent();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int DelayRemove(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			object callback;
			// The single argument is forwarded as an untyped object, the same way OpenWins and
			// GUpdateWins take their callbacks.
			checkType<object>(l, 2, out callback);
			self.DelayRemove(callback);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int DelayRemoveComplete(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			object data;
			checkType<object>(l, 2, out data);
			// DelayRemoveComplete and Remove both take one untyped value from slot 2, so Lua may
			// call them directly with any payload.
			self.DelayRemoveComplete(data);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int Remove(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			object data;
			checkType<object>(l, 2, out data);
			self.Remove(data);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int Dispose(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			self.Dispose();
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int SortWin(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			int depth;
			// SortWin receives the depth integer from slot 2.
			checkType(l, 2, out depth);
			self.SortWin(depth);
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_hash(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			// Getters push the flag and then the field and return 2. Casting hash to object sends
			// it through the general object overload of pushValue.
			pushValue(l, (object)self.hash);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_hash(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			Hashtable value;
			// Setters read the new value from slot 2, assign it straight to the field and return
			// only the flag.
			checkType<Hashtable>(l, 2, out value);
			self.hash = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_panelList(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, (object)self.panelList);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_panelList(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			List<UIPanel> value;
			checkType<List<UIPanel>>(l, 2, out value);
			// The assignment replaces the whole list reference rather than changing the list
			// already held by Windows.
			self.panelList = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_layerType(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			// As in getChild, the cast routes the layerType GameObject through the Unity object
			// overload.
			pushValue(l, (UnityEngine.Object)self.layerType);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_layerType(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			GameObject value;
			checkType<GameObject>(l, 2, out value);
			self.layerType = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_winName(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.winName);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_winName(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			string value;
			checkType(l, 2, out value);
			self.winName = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_winId(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.winId);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_winId(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			int value;
			checkType(l, 2, out value);
			self.winId = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_activeTime(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.activeTime);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_activeTime(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			double value;
			// activeTime, removeTime and keepTime are read as double, while openForzen and
			// delayClose below are read as float. The pattern is the same, but a different
			// checkType overload is used.
			checkType(l, 2, out value);
			self.activeTime = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_removeTime(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.removeTime);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_removeTime(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			double value;
			checkType(l, 2, out value);
			self.removeTime = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_keepTime(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.keepTime);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_keepTime(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			double value;
			checkType(l, 2, out value);
			self.keepTime = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_openForzen(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.openForzen);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_openForzen(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			float value;
			checkType(l, 2, out value);
			self.openForzen = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_delayClose(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.delayClose);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_delayClose(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			float value;
			checkType(l, 2, out value);
			self.delayClose = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_winDepth(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.winDepth);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_winDepth(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			int value;
			checkType(l, 2, out value);
			// winDepth can be set directly from Lua here, separately from the depth passed to
			// SortWin.
			self.winDepth = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_needReshDepth(IntPtr l) {
		try {
			// needReshDepth, isShow and isAlive have getters only, so Lua can observe them but has
			// no wrapper to assign them.
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.needReshDepth);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_isShow(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.isShow);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_isAlive(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			pushValue(l, self.isAlive);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int get_WinUpdateId(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			pushValue(l, true);
			// Unlike the three flags above it, WinUpdateId is both readable and writable from Lua.
			pushValue(l, self.WinUpdateId);
			return 2;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	[MonoPInvokeCallback(typeof(LuaCSFunction))]
	public static int set_WinUpdateId(IntPtr l) {
		try {
			Windows self = (Windows)checkSelf(l);
			int value;
			checkType(l, 2, out value);
			self.WinUpdateId = value;
			pushValue(l, true);
			return 1;
		} catch (Exception e) {
			return error(l, e);
		}
	}

	// 注册 Windows 类型到 Lua
	public static void reg(IntPtr l) {
		// getTypeTable opens the table for Windows, the addMember calls fill it, and
		// createTypeMetatable completes it, so this order must be kept.
		getTypeTable(l, "Windows");
		// Each method is registered under the wrapper's own name, so renaming a wrapper changes
		// the name Lua must call.
		addMember(l, RefreshPanelList);
		addMember(l, getChild);
		addMember(l, InitWins);
		addMember(l, SetAliveTrue);
		addMember(l, OpenWins);
		addMember(l, OpenWinsEffectComplete);
		addMember(l, GUpdateWins);
		addMember(l, UpdateWins);
		addMember(l, RealShowWin);
		addMember(l, RealHideWin);
		addMember(l, ShowWin);
		addMember(l, HideWin);
		addMember(l, AddEvent);
		addMember(l, Recall);
		addMember(l, RemoveEvent);
		addMember(l, DelayRemove);
		addMember(l, DelayRemoveComplete);
		addMember(l, Remove);
		addMember(l, Dispose);
		addMember(l, SortWin);
		// Properties pair a getter and a setter under an explicit name, and the final true marks
		// each one as an instance member.
		addMember(l, "hash", get_hash, set_hash, true);
		addMember(l, "panelList", get_panelList, set_panelList, true);
		addMember(l, "layerType", get_layerType, set_layerType, true);
		addMember(l, "winName", get_winName, set_winName, true);
		addMember(l, "winId", get_winId, set_winId, true);
		addMember(l, "activeTime", get_activeTime, set_activeTime, true);
		addMember(l, "removeTime", get_removeTime, set_removeTime, true);
		addMember(l, "keepTime", get_keepTime, set_keepTime, true);
		addMember(l, "openForzen", get_openForzen, set_openForzen, true);
		addMember(l, "delayClose", get_delayClose, set_delayClose, true);
		addMember(l, "winDepth", get_winDepth, set_winDepth, true);
		// A null setter leaves needReshDepth, isShow and isAlive read-only from Lua.
		addMember(l, "needReshDepth", get_needReshDepth, null, true);
		addMember(l, "isShow", get_isShow, null, true);
		addMember(l, "isAlive", get_isAlive, null, true);
		addMember(l, "WinUpdateId", get_WinUpdateId, set_WinUpdateId, true);
		// No constructor function is passed. MonoBehaviour is given as the parent type, so members
		// not listed here are looked up on that base binding.
		createTypeMetatable(l, null, typeof(Windows), typeof(MonoBehaviour));
	}
}
