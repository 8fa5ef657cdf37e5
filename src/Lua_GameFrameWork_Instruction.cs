/*
 * Exposes GameFrameWork.Instruction to SLua scripts. reg builds the type table, attaches a getter
 * and setter for each of thirteen fields, and makes constructor the handler for calls on the type;
 * reg has to run on a Lua state before scripts use the type there. Every callback reads its
 * arguments from the Lua stack with checkType or checkSelf, then pushes a leading true followed by
 * any result, and returns how many values it pushed. If an exception is thrown, error(l,e)
 * supplies the return instead. No state is kept between calls, and each call works only on the
 * instance Lua passes in.
 */
using System;
using LuaInterface;
using SLua;
/// <summary>
/// Each public static method is a raw Lua C function that matches LuaCSFunction, and is marked for
/// callback marshalling through MonoPInvokeCallback.
/// </summary>
public class Lua_GameFrameWork_Instruction : LuaObject {
    /// <summary>
    /// Runs when a script calls the type table. Lua passes the called table as argument 1, so the
    /// nine constructor arguments sit at stack indices 2 to 10, in this order: moduleId, cmd,
    /// clientData, socketName, clientSendTime, serverData, backType, sended, type.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int constructor(IntPtr l) {
        try {
            GameFrameWork.Instruction o;
            int _moduleId;
            // If any checkType here throws, control jumps to the catch, no instance is built, and
            // the script gets the error result.
            checkType(l,2,out _moduleId);
            int _cmd;
            checkType(l,3,out _cmd);
            System.Object _clientData;
            // clientData and serverData are read as System.Object, so any value checkType can
            // convert is stored unchanged on the instance.
            checkType<System.Object>(l,4,out _clientData);
            string _socketName;
            checkType(l,5,out _socketName);
            double _clientSendTime;
            checkType(l,6,out _clientSendTime);
            System.Object _serverData;
            checkType<System.Object>(l,7,out _serverData);
            bool _backType;
            checkType(l,8,out _backType);
            int _sended;
            checkType(l,9,out _sended);
            string _type;
            checkType(l,10,out _type);
            // requestServerTime, serverDoTime, sysTime and socketClientVO are not constructor
            // parameters; scripts set them afterwards through their setters.
            o=new GameFrameWork.Instruction(_moduleId,_cmd,_clientData,_socketName,_clientSendTime,_serverData,_backType,_sended,_type);
            // The leading true marks success for the calling side, the new instance follows it,
            // and the returned 2 counts both pushed values.
            pushValue(l,true);
            pushValue(l,o);
            return 2;
        }
        catch(Exception e) {
            // error pushes the failure result onto the stack and returns its own count, which
            // becomes this callback's return value.
            return error(l,e);
        }
    }
    /// <summary>
    /// Every getter follows this pattern. checkSelf fetches the instance at stack index 1 and the
    /// cast converts it to Instruction; if the object has another type the cast throws, and the
    /// catch reports it.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_socketName(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.socketName);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    /// <summary>
    /// Every setter follows this pattern: the instance is at index 1 and the new value at index 2.
    /// Only true is pushed, so the setter returns 1 and the script's assignment gets no value back.
    /// </summary>
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_socketName(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            string v;
            // A string argument is taken from index 2; the field is changed only after the read
            // succeeds, so a failed read leaves socketName as it was.
            checkType(l,2,out v);
            self.socketName=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_clientSendTime(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.clientSendTime);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_clientSendTime(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            double v;
            // The value is read as a double, so a Lua number such as 12.5 is stored unchanged in
            // clientSendTime.
            checkType(l,2,out v);
            self.clientSendTime=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_requestServerTime(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            // requestServerTime can only be given a value through set_requestServerTime or by C#
            // code, because the constructor does not take it.
            pushValue(l,self.requestServerTime);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_requestServerTime(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            double v;
            // As with the other time fields, the Lua number is read as a double before assignment.
            checkType(l,2,out v);
            self.requestServerTime=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_serverDoTime(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            // serverDoTime is returned as a Lua number; scripts receive whatever was last stored
            // there.
            pushValue(l,self.serverDoTime);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_serverDoTime(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            double v;
            checkType(l,2,out v);
            self.serverDoTime=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_backType(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.backType);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_backType(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            bool v;
            // backType is read as a bool, so the script must pass a Lua boolean at index 2.
            checkType(l,2,out v);
            self.backType=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_cmd(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.cmd);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_cmd(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            int v;
            // cmd is an int, so checkType converts the Lua number at index 2 to an integer before
            // storing it.
            checkType(l,2,out v);
            self.cmd=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_moduleId(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.moduleId);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_moduleId(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            int v;
            // moduleId follows the same int conversion as cmd.
            checkType(l,2,out v);
            self.moduleId=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_type(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.type);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_type(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            string v;
            // type is stored as a string, replacing the value given to the constructor.
            checkType(l,2,out v);
            self.type=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_sysTime(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            // sysTime is not set by the constructor; it reads back whatever a setter or C# code
            // last stored.
            pushValue(l,self.sysTime);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_sysTime(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            double v;
            checkType(l,2,out v);
            self.sysTime=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_sended(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.sended);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_sended(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            bool v;
            // The setter reads sended as a bool, while the constructor reads its sended argument
            // as an int.
            checkType(l,2,out v);
            self.sended=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_serverData(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.serverData);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_serverData(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            System.Object v;
            // serverData accepts any value through the System.Object overload and stores it
            // unchanged.
            checkType<System.Object>(l,2,out v);
            self.serverData=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_clientData(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            pushValue(l,self.clientData);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_clientData(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            System.Object v;
            // clientData is read the same way as serverData.
            checkType<System.Object>(l,2,out v);
            self.clientData=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int get_socketClientVO(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            pushValue(l,true);
            // socketClientVO is pushed as a SocketClientVO object, so scripts receive that object
            // rather than a copy of its fields.
            pushValue(l,self.socketClientVO);
            return 2;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    [MonoPInvokeCallback(typeof(LuaCSFunction))]
    static public int set_socketClientVO(IntPtr l) {
        try {
            GameFrameWork.Instruction self=(GameFrameWork.Instruction)checkSelf(l);
            GameFrameWork.MelneVel.SocketClientVO v;
            // The value at index 2 must convert to GameFrameWork.MelneVel.SocketClientVO;
            // otherwise checkType throws and the field keeps its old value.
            checkType<GameFrameWork.MelneVel.SocketClientVO>(l,2,out v);
            self.socketClientVO=v;
            pushValue(l,true);
            return 1;
        }
        catch(Exception e) {
            return error(l,e);
        }
    }
    /// <summary>
    /// Registers the binding on one Lua state. getTypeTable opens the table that scripts reach as
    /// GameFrameWork.Instruction, and each addMember ties a Lua field name to its getter and
    /// setter; the final true marks an instance member.
    /// </summary>
    static public void reg(IntPtr l) {
        getTypeTable(l,"GameFrameWork.Instruction");
        addMember(l,"socketName",get_socketName,set_socketName,true);
        addMember(l,"clientSendTime",get_clientSendTime,set_clientSendTime,true);
        addMember(l,"requestServerTime",get_requestServerTime,set_requestServerTime,true);
        addMember(l,"serverDoTime",get_serverDoTime,set_serverDoTime,true);
        addMember(l,"backType",get_backType,set_backType,true);
        addMember(l,"cmd",get_cmd,set_cmd,true);
        addMember(l,"moduleId",get_moduleId,set_moduleId,true);
        addMember(l,"type",get_type,set_type,true);
        addMember(l,"sysTime",get_sysTime,set_sysTime,true);
        addMember(l,"sended",get_sended,set_sended,true);
        addMember(l,"serverData",get_serverData,set_serverData,true);
        addMember(l,"clientData",get_clientData,set_clientData,true);
        addMember(l,"socketClientVO",get_socketClientVO,set_socketClientVO,true);
        // Runs after all the members are added. It finishes the type table, ties it to the C# type
        // and installs constructor as the handler for calls on the table.
        createTypeMetatable(l,constructor, typeof(GameFrameWork.Instruction));
    }
}
