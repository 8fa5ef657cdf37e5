/*
 * Lets Lua read and write a PostEffectBase's shader and read its material. Each wrapper pushes
 * true before its result, and exceptions go to error.
 */
using System;
using LuaInterface;
using SLua;

public class Lua_PostEffectBase : LuaObject
{
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get_shader(IntPtr l)
    {
        try
        {
            PostEffectBase self = (PostEffectBase)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self.shader);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int set_shader(IntPtr l)
    {
        try
        {
            PostEffectBase self = (PostEffectBase)checkSelf(l);
            UnityEngine.Shader value;
            // The generic checkType turns slot 2 into a UnityEngine.Shader. Any other type throws,
            // and the shader keeps its old value.
            checkType<UnityEngine.Shader>(l, 2, out value);
            self.shader = value;
            pushValue(l, true);
            return 1;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    public static int get__Material(IntPtr l)
    {
        try
        {
            PostEffectBase self = (PostEffectBase)checkSelf(l);
            pushValue(l, true);
            pushValue(l, self._Material);
            return 2;
        }
        catch (Exception e)
        {
            return error(l, e);
        }
    }

    public static void reg(IntPtr l)
    {
        getTypeTable(l, "PostEffectBase");
        addMember(l, "shader", get_shader, set_shader, true);
        addMember(l, "_Material", get__Material, null, true);
        // No constructor is registered. MonoBehaviour is passed as the parent type so that Lua
        // also finds members inherited from it.
        createTypeMetatable(l, null, typeof(PostEffectBase), typeof(UnityEngine.MonoBehaviour));
    }
}
