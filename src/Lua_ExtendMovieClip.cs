/*
 * Exposes ExtendMovieClip to Lua through SLua. Each static function reads self and its arguments
 * from the Lua stack, calls or assigns the member, pushes true followed by any result, and returns
 * how many values it pushed. Any exception becomes a Lua error through error. reg registers three
 * methods and seven properties, then builds the metatable with MonoBehaviour as base and a null
 * constructor, so Lua cannot create this component directly.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_ExtendMovieClip : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int AddFrameEvent(IntPtr l)
    {
        // Arguments are read from stack slots 2 to 4, with slot 1 holding self, and the Lua
        // function is wrapped as an Action by LuaDelegation.
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            int startFrame;
            checkType(l, 2, out startFrame);
            int endFrame;
            checkType(l, 3, out endFrame);
            Action func;
            LuaDelegation.checkDelegate(l, 4, out func);
            self.AddFrameEvent(startFrame, endFrame, func);
            pushValue(l, true);
            // Returns 1 because only the success flag was pushed.
            return 1;
        }
        catch (Exception e)
        {
            // Failed argument checks and exceptions thrown by the component both end up here as a
            // Lua error.
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GoToAndPlay(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            int frame;
            // frame is slot 2 and time is slot 3. The component starts playback only when time is
            // positive.
            checkType(l, 2, out frame);
            int time;
            checkType(l, 3, out time);
            self.GoToAndPlay(frame, time);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GoToAndStop(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            int frame;
            checkType(l, 2, out frame);
            int time;
            checkType(l, 3, out time);
            // Also fires any frame callback registered for this frame before returning to Lua.
            self.GoToAndStop(frame, time);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_srcSprite(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            // Getters push the success flag and then the value, returning 2.
            pushValue(l, true);
            pushValue(l, self.srcSprite);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_srcSprite(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            UISprite value;
            // The generic checkType form converts slot 2 to a UISprite before it is assigned.
            checkType<UISprite>(l, 2, out value);
            self.srcSprite = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_atlasList(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.atlasList);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_atlasList(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            UIAtlas[] value;
            // The Lua table in slot 2 is converted to a UIAtlas array and replaces the array the
            // component held.
            checkArray<UIAtlas>(l, 2, out value);
            self.atlasList = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_atlasLoopTagList(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.atlasLoopTagList);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_atlasLoopTagList(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            string[] value;
            // Must stay index-aligned with atlasList, because the component pairs the two arrays
            // by position.
            checkArray<string>(l, 2, out value);
            self.atlasLoopTagList = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_frameTime(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.frameTime);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_frameTime(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            float value;
            // ExtendMovieClip divides by this value in SetTotalTag and Update, so zero must not be
            // passed.
            checkType(l, 2, out value);
            self.frameTime = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_isHidePlayEnd(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.isHidePlayEnd);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_isHidePlayEnd(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.isHidePlayEnd = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_isPlaying(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.isPlaying);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_isPlaying(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            bool value;
            // Setting true from Lua lets Update run. If _lastTime is still zero, the first Update
            // only records the time.
            checkType(l, 2, out value);
            self.isPlaying = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_isEndStop(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.isEndStop);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_isEndStop(IntPtr l)
    {
        try
        {
            ExtendMovieClip self = (ExtendMovieClip)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            self.isEndStop = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        // Registration order is fixed: the type table is opened first, members are added, and
        // createTypeMetatable is called last.
        getTypeTable(l, "ExtendMovieClip");
        addMember(l, AddFrameEvent);
        addMember(l, GoToAndPlay);
        addMember(l, GoToAndStop);
        // Each property pairs a getter and a setter under the Lua field name given as the string.
        addMember(l, "srcSprite", get_srcSprite, set_srcSprite, true);
        addMember(l, "atlasList", get_atlasList, set_atlasList, true);
        addMember(l, "atlasLoopTagList", get_atlasLoopTagList, set_atlasLoopTagList, true);
        addMember(l, "frameTime", get_frameTime, set_frameTime, true);
        addMember(l, "isHidePlayEnd", get_isHidePlayEnd, set_isHidePlayEnd, true);
        addMember(l, "isPlaying", get_isPlaying, set_isPlaying, true);
        addMember(l, "isEndStop", get_isEndStop, set_isEndStop, true);
        // A null constructor means Lua scripts get instances only from existing game objects.
        createTypeMetatable(l, null, typeof(ExtendMovieClip), typeof(UnityEngine.MonoBehaviour));
    }
}
