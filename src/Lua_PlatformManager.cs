/*
 * Exposes PlatformManager to Lua through SLua. Each wrapper takes the C# object from stack slot 1
 * with checkSelf, reads any arguments from slot 2 upward, calls the matching member, pushes true
 * and then the results, and returns how many values it pushed. Any exception is passed to error,
 * so a bad argument or a failing native call comes back to Lua as a failed call. reg builds the
 * PlatformManager type table once per Lua state.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_PlatformManager : LuaObject
{
    /// <summary>
    /// Creates a new object with new rather than returning PlatformManager.instance, so instance
    /// fields such as _curMaxScreenSize belong to whichever object Lua holds.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int constructor(IntPtr l)
    {
        try
        {
            PlatformManager self = new PlatformManager();
            pushValue(l, true);
            pushValue(l, self);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Returns the stored _IsIphoneX flag; the device is not probed on each call, and IsLowIphone
    /// works the same way with _IsLowIphone.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetIsIphoneX(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            bool ret = self.GetIsIphoneX();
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
    public static int IsLowIphone(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            bool ret = self.IsLowIphone();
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
    /// Only on Android does this ask the Java class for a platform value and write it into
    /// PredefineUtil.RELEASE_ID, unless it equals the one value PlatformManager skips. SetLoadAB's
    /// Android branch reads RELEASE_ID back through GetPkgID and GetPlatformIdForDll, so its result
    /// depends on whether this ran first.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int InitPlatformInfo(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            self.InitPlatformInfo();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Branches on AppInfoHelper.GetAppPlatform: Android uses GetAndroidVersionCode, iPhone uses
    /// GetIosVersionCode, and any other platform gets a new table with Code 0 and a Msg string
    /// instead of an error.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetVersionCode(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            System.Collections.Hashtable ret = self.GetVersionCode();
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
    /// Android builds decode the JSON from the Java GetAppVersionCode call; other builds return an
    /// empty Hashtable.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetAndroidVersionCode(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            System.Collections.Hashtable ret = self.GetAndroidVersionCode();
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
    /// If the JSON from iosGetAppStoreVersion does not decode to a Hashtable, the cast throws and
    /// this wrapper reports the failure to Lua.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetIosVersionCode(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            System.Collections.Hashtable ret = self.GetIosVersionCode();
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
    public static int GetAppPackageVersion(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            string ret = self.GetAppPackageVersion();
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
    public static int GetAppPackageName(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            string ret = self.GetAppPackageName();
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
    /// PlatformManager.GetIsAB returns PredefineUtil.IS_RELEASE, so the result follows whatever
    /// SetLoadAB last stored there.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetIsAB(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            bool ret = self.GetIsAB();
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
    /// Always pushes the constant "-1". The value that InitPlatformInfo and SetLoadAB maintain is
    /// read through GetPlatformIdForDll instead.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetPlatformId(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            string ret = self.GetPlatformId();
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
    public static int GetPlatformIdForDll(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            string ret = self.GetPlatformIdForDll();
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
    public static int Init(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            self.Init();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Reads eight arguments from slots 2 through 9 in the order wId, appUrl, iosId, packageName,
    /// max, activityPrefix, configType, roomCode. A slot of the wrong type makes checkType throw
    /// before any native code runs. PlatformManager passes the arguments unchanged to the Java
    /// gotoCustom on Android or to iosGotoCustom on iOS, and does nothing on other platforms.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GotoCustom(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            string wId;
            checkType(l, 2, out wId);
            string appUrl;
            checkType(l, 3, out appUrl);
            string iosId;
            checkType(l, 4, out iosId);
            string packageName;
            checkType(l, 5, out packageName);
            int max;
            checkType(l, 6, out max);
            int activityPrefix;
            checkType(l, 7, out activityPrefix);
            int configType;
            checkType(l, 8, out configType);
            string roomCode;
            checkType(l, 9, out roomCode);
            self.GotoCustom(wId, appUrl, iosId, packageName, max, activityPrefix, configType, roomCode);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Android vibrates through a Java static call. The iOS branch is compiled only in UNITY_IPHONE
    /// builds, and other platforms do nothing.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int Vibrate(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            self.Vibrate();
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int getSDAvailableSize(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            long ret = self.getSDAvailableSize();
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
    /// Chinese, ChineseSimplified and ChineseTraditional all give "cn"; any other system language,
    /// for example Japanese, gives "en".
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int getLanguage(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            string ret = self.getLanguage();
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
    /// Slot 2 must hold a Lua function, which checkDelegate wraps as a GetPkgSizeDelegate, and slot
    /// 3 holds the md5 string. A non-null callback runs before this wrapper returns, with totalSize
    /// and fileCnt both "0" and resultStr and token empty.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GetPkgSize(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            PlatformManager.GetPkgSizeDelegate callback;
            LuaDelegation.checkDelegate(l, 2, out callback);
            string md5;
            checkType(l, 3, out md5);
            self.GetPkgSize(callback, md5);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// The Java SetScreenResolution call is made only in Android player builds; in the editor and
    /// on other targets the method returns at once.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int SetScreenResolution(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            int width;
            checkType(l, 2, out width);
            int height;
            checkType(l, 3, out height);
            self.SetScreenResolution(width, height);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Rotation happens only when the runtime platform is Android and the build is an Android
    /// player; otherwise nothing changes.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int RotateScreen(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            bool isClockwise;
            checkType(l, 2, out isClockwise);
            self.RotateScreen(isClockwise);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Static getter: it reads no object from the stack, which is why reg registers instance with
    /// false.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_instance(IntPtr l)
    {
        try
        {
            pushValue(l, true);
            pushValue(l, PlatformManager.instance);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// _curMaxScreenSize and curMaxScreenSize share one backing field, so writing 1920 through
    /// either setter makes both getters return 1920.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get__curMaxScreenSize(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self._curMaxScreenSize);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// The new int comes from slot 2. A non-numeric value throws inside checkType, and the field
    /// keeps its old value.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set__curMaxScreenSize(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            int value;
            checkType(l, 2, out value);
            self._curMaxScreenSize = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Lua can only read loginType and loginTypeName, because reg gives them no setter, even though
    /// the C# fields are public.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_loginType(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.loginType);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_loginTypeName(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.loginTypeName);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// The property is computed on every read: iOS calls iosGetAdvertisingIdentifier, Android
    /// builds call the Java GetIMEI, and Windows and any other case give null.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_getHardWareUniqueCode(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.getHardWareUniqueCode);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_curMaxScreenSize(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.curMaxScreenSize);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_curMaxScreenSize(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            int value;
            checkType(l, 2, out value);
            self.curMaxScreenSize = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// Reads Screen.width on every access instead of caching it; screenHeight does the same with
    /// Screen.height.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_screenWidth(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.screenWidth);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_screenHeight(IntPtr l)
    {
        try
        {
            PlatformManager self = (PlatformManager)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.screenHeight);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    /// <summary>
    /// getTypeTable opens the table, each addMember adds to it, and createTypeMetatable closes it
    /// with constructor. Unnamed entries use the wrapper's own name. Property entries take a
    /// getter, an optional setter (null means read-only) and a flag that is true for instance
    /// members.
    /// </summary>
    public static void reg(IntPtr l)
    {
        getTypeTable(l, "PlatformManager");
        addMember(l, GetIsIphoneX);
        addMember(l, IsLowIphone);
        addMember(l, InitPlatformInfo);
        addMember(l, GetVersionCode);
        addMember(l, GetAndroidVersionCode);
        addMember(l, GetIosVersionCode);
        addMember(l, GetAppPackageVersion);
        addMember(l, GetAppPackageName);
        addMember(l, GetIsAB);
        addMember(l, GetPlatformId);
        addMember(l, GetPlatformIdForDll);
        addMember(l, Init);
        addMember(l, GotoCustom);
        addMember(l, Vibrate);
        addMember(l, getSDAvailableSize);
        addMember(l, getLanguage);
        addMember(l, GetPkgSize);
        addMember(l, SetScreenResolution);
        addMember(l, RotateScreen);
        addMember(l, "instance", get_instance, null, false);
        addMember(l, "_curMaxScreenSize", get__curMaxScreenSize, set__curMaxScreenSize, true);
        addMember(l, "loginType", get_loginType, null, true);
        addMember(l, "loginTypeName", get_loginTypeName, null, true);
        addMember(l, "getHardWareUniqueCode", get_getHardWareUniqueCode, null, true);
        addMember(l, "curMaxScreenSize", get_curMaxScreenSize, set_curMaxScreenSize, true);
        addMember(l, "screenWidth", get_screenWidth, null, true);
        addMember(l, "screenHeight", get_screenHeight, null, true);
        createTypeMetatable(l, constructor, typeof(PlatformManager));
    }
}
