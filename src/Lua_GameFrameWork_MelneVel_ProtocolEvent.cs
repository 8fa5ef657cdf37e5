/*
 * Exposes GameFrameWork.MelneVel.ProtocolEvent to SLua scripts as a read-only type. reg registers
 * getters for four instance fields and one static constant, with no setters, and makes constructor
 * the handler for calls on the type. Each callback pushes true and then its value, or returns the
 * result of error if an exception is thrown.
 */
using System;
using LuaInterface;
using SLua;
public class Lua_GameFrameWork_MelneVel_ProtocolEvent : LuaObject {
    /// <summary>
    /// Argument 1 is the called type table, so the arguments are read from indices 2 to 5: type
    /// string, state int, errorDesc string, and a Response object.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int constructor(IntPtr l) {
        try {
            GameFrameWork.MelneVel.ProtocolEvent o;
            string type;
            checkType(l,2,out type);
            int state;
            checkType(l,3,out state);
            string errorDesc;
            checkType(l,4,out errorDesc);
            GameFrameWork.MelneVel.Response response;
            checkType<GameFrameWork.MelneVel.Response>(l,5,out response);
            o=new GameFrameWork.MelneVel.ProtocolEvent(type,state,errorDesc,response);
            pushValue(l,true);
            pushValue(l,o);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    /// <summary>
    /// Static getter: checkSelf is not called, because the value belongs to the class rather than
    /// to an instance.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_PROTOCOL_STATE_ERROR(IntPtr l) {
        try {
            pushValue(l,true);
            pushValue(l,GameFrameWork.MelneVel.ProtocolEvent.PROTOCOL_STATE_ERROR);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    /// <summary>
    /// Instance getters cast the object at index 1. If the object is not a ProtocolEvent, the cast
    /// throws and the error path runs.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_type(IntPtr l) {
        try {
            GameFrameWork.MelneVel.ProtocolEvent self=(GameFrameWork.MelneVel.ProtocolEvent)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.type);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_state(IntPtr l) {
        try {
            GameFrameWork.MelneVel.ProtocolEvent self=(GameFrameWork.MelneVel.ProtocolEvent)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.state);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_errorDesc(IntPtr l) {
        try {
            GameFrameWork.MelneVel.ProtocolEvent self=(GameFrameWork.MelneVel.ProtocolEvent)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.errorDesc);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_response(IntPtr l) {
        try {
            GameFrameWork.MelneVel.ProtocolEvent self=(GameFrameWork.MelneVel.ProtocolEvent)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.response);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    static public void reg(IntPtr l) {
        // Registered as GameFrameWork.ProtocolEvent, without the MelneVel part of the C#
        // namespace, so scripts must use this shorter path.
        getTypeTable(l,"GameFrameWork.ProtocolEvent");
        // false marks PROTOCOL_STATE_ERROR as a static member. Every member here passes null as
        // its setter, so none of them can be assigned from Lua.
        addMember(l,"PROTOCOL_STATE_ERROR",get_PROTOCOL_STATE_ERROR,null,false);
        addMember(l,"type",get_type,null,true);
        addMember(l,"state",get_state,null,true);
        addMember(l,"errorDesc",get_errorDesc,null,true);
        addMember(l,"response",get_response,null,true);
        createTypeMetatable(l,constructor, typeof(GameFrameWork.MelneVel.ProtocolEvent));
    }
}
