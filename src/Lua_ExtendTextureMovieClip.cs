/*
 * Exposes ExtendTextureMovieClip to Lua through SLua, following the same pattern. Each function
 * checks self and its arguments, applies the call or assignment, pushes true plus any result, and
 * converts exceptions to Lua errors. reg registers GoToAndPlay and six properties and creates the
 * metatable with MonoBehaviour as base and no constructor.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_ExtendTextureMovieClip : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int GoToAndPlay(IntPtr l)
    {
        // Only the frame index is read here. The component ignores indices outside the texture
        // list by clearing isPlaying.
        try
        {
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            int frame;
            checkType(l, 2, out frame);
            // Playback pacing afterwards comes from the component's own Update, not from this
            // call.
            self.GoToAndPlay(frame);
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_srcTexture(IntPtr l)
    {
        try
        {
            // checkSelf casts slot 1 to the component, and a mismatched object is caught below as
            // a Lua error.
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            pushValue(l, true);
            // Two values are pushed, the success flag and the UITexture, so the return count is 2.
            pushValue(l, self.srcTexture);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_srcTexture(IntPtr l)
    {
        try
        {
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            UITexture value;
            // The texture from slot 2 becomes the target whose mainTexture is swapped on each
            // frame.
            checkType<UITexture>(l, 2, out value);
            self.srcTexture = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_textureList(IntPtr l)
    {
        try
        {
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            pushValue(l, true);
            // The array is pushed as one value after the success flag.
            pushValue(l, self.textureList);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_textureList(IntPtr l)
    {
        try
        {
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            UnityEngine.Texture[] value;
            // A Lua table converted to a Texture array replaces the frame list. Its length also
            // sets how many passes the component loops.
            checkArray<UnityEngine.Texture>(l, 2, out value);
            self.textureList = value;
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
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            pushValue(l, true);
            // The value is in seconds per frame.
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
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            float value;
            checkType(l, 2, out value);
            // The component multiplies this value by the next frame number to decide when to
            // advance.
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
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            pushValue(l, true);
            // Reports whether the object moves to z 200 when Stop runs.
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
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            // The new value takes effect the next time Stop is called.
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
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            pushValue(l, true);
            // Reflects the component's live playback state, which its Update can clear on its own.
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
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            bool value;
            checkType(l, 2, out value);
            // Setting true without GoToAndPlay continues from the component's current position and
            // accumulated time.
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
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
            pushValue(l, true);
            // The flag is passed through unchanged in both directions.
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
            ExtendTextureMovieClip self = (ExtendTextureMovieClip)checkSelf(l);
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
        // The Lua-visible type name is ExtendTextureMovieClip, and members added here appear on
        // that type table.
        getTypeTable(l, "ExtendTextureMovieClip");
        addMember(l, GoToAndPlay);
        addMember(l, "srcTexture", get_srcTexture, set_srcTexture, true);
        addMember(l, "textureList", get_textureList, set_textureList, true);
        addMember(l, "frameTime", get_frameTime, set_frameTime, true);
        addMember(l, "isHidePlayEnd", get_isHidePlayEnd, set_isHidePlayEnd, true);
        addMember(l, "isPlaying", get_isPlaying, set_isPlaying, true);
        addMember(l, "isEndStop", get_isEndStop, set_isEndStop, true);
        // MonoBehaviour is given as the base type, so inherited members resolve through it.
        createTypeMetatable(l, null, typeof(ExtendTextureMovieClip), typeof(UnityEngine.MonoBehaviour));
    }
}
