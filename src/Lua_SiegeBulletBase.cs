/// <summary>
/// Exposes SiegeBulletBase to Lua through SLua: each static method is a Lua-callable function that
/// reads its arguments from the Lua stack at l, forwards them to the matching SiegeBulletBase
/// instance or static member, and pushes true as a success flag, followed by any result. Instance
/// functions fetch the receiver at stack index 1 with checkSelf and read their arguments from index
/// 2 onward, while the static functions start at index 1. Every body is wrapped in try/catch, so an
/// exception becomes a Lua error reported through LuaObject.error. reg must run against a Lua state
/// before scripts use these members: it fills the SiegeBulletBase type table, joins getters and
/// setters into properties, and builds the metatable with ThreadMonoBehavior as the base type.
/// </summary>
public class Lua_SiegeBulletBase : SLua.LuaObject {
    /// <summary>
    /// Marks the method as a native-callable LuaCSFunction so the Lua runtime can call it through a
    /// function pointer, which ahead-of-time compiled Mono targets need for callbacks.
    /// </summary>
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int constructor(System.IntPtr l) {
        try {
            SiegeBulletBase o;
            // The object is built with a plain new and no arguments; nothing is read from the Lua
            // stack.
            o = new SiegeBulletBase();
            SLua.LuaObject.pushValue(l, true);
            SLua.LuaObject.pushValue(l, o);
            // Two values go back to Lua: the success flag and the new instance.
            return 2;
        }
        catch (System.Exception e) {
            // error reports the exception to Lua and returns its own count of pushed values, which
            // becomes this function's return value.
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int ReadyShot(System.IntPtr l) {
        try {
            // The receiver sits at stack index 1, so a Lua call written as bullet:ReadyShot(army,
            // t1, t2) puts the army behavior at index 2 and the two Transform arguments at 3 and
            // 4.
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SiegeArmyBehaviorBase a1;
            // Arguments are read in stack order 2, 3, 4, which matches the parameter order of
            // ReadyShot; changing one index without the other shifts every argument.
            SLua.LuaObject.checkType(l, 2, out a1);
            UnityEngine.Transform a2;
            SLua.LuaObject.checkType(l, 3, out a2);
            UnityEngine.Transform a3;
            SLua.LuaObject.checkType(l, 4, out a3);
            self.ReadyShot(a1, a2, a3);
            // ReadyShot returns nothing, so only the success flag is pushed and the count is 1.
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int Init(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SiegeArmyBehaviorBase a1;
            // Init takes four arguments at indices 2 to 5: an army behavior, a Vector3, a troop
            // and a Boolean, read in that order.
            SLua.LuaObject.checkType(l, 2, out a1);
            UnityEngine.Vector3 a2;
            // The Vector3 is read as a value type, so Init receives its own copy of the position
            // rather than a reference to the Lua value.
            SLua.LuaObject.checkType(l, 3, out a2);
            SiegeTroopBase a3;
            SLua.LuaObject.checkType(l, 4, out a3);
            System.Boolean a4;
            SLua.LuaObject.checkType(l, 5, out a4);
            // All four arguments are read before Init is called, so the call happens only after
            // every check on the stack has run.
            self.Init(a1, a2, a3, a4);
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int Recycle(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            // Only the receiver is read; any extra arguments that Lua passes are ignored.
            self.Recycle();
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int CustomUpdate(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            // As with Recycle, nothing beyond the receiver is read, and the result is just the
            // success flag.
            self.CustomUpdate();
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int ClearBuff_s(System.IntPtr l) {
        try {
            // This static wrapper reads no receiver and no arguments; ClearBuff is called on the
            // type itself.
            SiegeBulletBase.ClearBuff();
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int AddBulletSrc_s(System.IntPtr l) {
        try {
            SiegeBulletBase a1;
            // A static call has no receiver on the stack, so the first argument sits at index 1.
            // Here that is the bullet, followed by an Int32 at index 2; Lua numbers are converted
            // to that integer type.
            SLua.LuaObject.checkType(l, 1, out a1);
            System.Int32 a2;
            SLua.LuaObject.checkType(l, 2, out a2);
            SiegeBulletBase.AddBulletSrc(a1, a2);
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int GetBullet_s(System.IntPtr l) {
        try {
            System.String a1;
            // The string is read from index 1, since there is no receiver.
            SLua.LuaObject.checkType(l, 1, out a1);
            SiegeBulletBase o;
            o = SiegeBulletBase.GetBullet(a1);
            SLua.LuaObject.pushValue(l, true);
            // Whatever GetBullet returns is pushed after the flag, so Lua receives the bullet as
            // the second value.
            SLua.LuaObject.pushValue(l, o);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int RecycleBullet_s(System.IntPtr l) {
        try {
            SiegeBulletBase a1;
            SLua.LuaObject.checkType(l, 1, out a1);
            // The bullet to hand back is passed as an argument at index 1, not as a receiver, so
            // this works as a static call from Lua.
            SiegeBulletBase.RecycleBullet(a1);
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_tail(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            // Getters return two values, the success flag and the current field value, read at the
            // moment of the call.
            SLua.LuaObject.pushValue(l, self.tail);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_tail(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            UnityEngine.MeshFilter v;
            // Setters read the new value at index 2, after the receiver, and push only the success
            // flag.
            SLua.LuaObject.checkType(l, 2, out v);
            self.tail = v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_bulletType(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            SLua.LuaObject.pushValue(l, self.bulletType);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_bulletType(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.String v;
            SLua.LuaObject.checkType(l, 2, out v);
            // The string is assigned as read, with no check on its contents.
            self.bulletType = v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_gravity(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            SLua.LuaObject.pushValue(l, self.gravity);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_gravity(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Single v;
            // Lua numbers are double precision, so the value is narrowed to System.Single before
            // it is stored.
            SLua.LuaObject.checkType(l, 2, out v);
            self.gravity = v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_flyTimeDamp(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            SLua.LuaObject.pushValue(l, self.flyTimeDamp);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_flyTimeDamp(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Single v;
            SLua.LuaObject.checkType(l, 2, out v);
            // The value is stored as given; no range is enforced here.
            self.flyTimeDamp = v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_onReadyHandler(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Action v;
            // checkDelegate turns the Lua value at index 2 into an Action and returns an operation
            // code: 0 replaces the handler, 1 appends v with +=, and 2 removes it with -=. Any
            // other code leaves the handler unchanged, yet the function still reports success.
            int op = SLua.LuaDelegation.checkDelegate(l, 2, out v);
            if (op == 0) self.onReadyHandler = v;
            else if (op == 1) self.onReadyHandler += v;
            else if (op == 2) self.onReadyHandler -= v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_onDamageHandler(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Action v;
            int op = SLua.LuaDelegation.checkDelegate(l, 2, out v);
            // Same three-way handling as onReadyHandler: assign, add or remove, depending on the
            // code from checkDelegate.
            if (op == 0) self.onDamageHandler = v;
            else if (op == 1) self.onDamageHandler += v;
            else if (op == 2) self.onDamageHandler -= v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_onUsedHandler(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Action v;
            int op = SLua.LuaDelegation.checkDelegate(l, 2, out v);
            // With code 0, plain assignment drops every Action that was subscribed before; use
            // code 1 to keep them.
            if (op == 0) self.onUsedHandler = v;
            else if (op == 1) self.onUsedHandler += v;
            else if (op == 2) self.onUsedHandler -= v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_onRecycleHandler(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Action v;
            int op = SLua.LuaDelegation.checkDelegate(l, 2, out v);
            // Removing with code 2 only detaches a delegate that matches one already on the
            // invocation list; if none matches, the handler stays as it was.
            if (op == 0) self.onRecycleHandler = v;
            else if (op == 1) self.onRecycleHandler += v;
            else if (op == 2) self.onRecycleHandler -= v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_isIgnoreTimeScale(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            // Returns the current flag, which Lua can also change through the setter below.
            SLua.LuaObject.pushValue(l, self.isIgnoreTimeScale);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_isIgnoreTimeScale(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Boolean v;
            SLua.LuaObject.checkType(l, 2, out v);
            // The Boolean is read from index 2 and stored directly.
            self.isIgnoreTimeScale = v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_isTail(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            // Two values are returned, as with every getter in this class.
            SLua.LuaObject.pushValue(l, self.isTail);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_isTail(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Boolean v;
            SLua.LuaObject.checkType(l, 2, out v);
            // Stored directly, with no link to tail or tailTimePercent enforced here.
            self.isTail = v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_tailTimePercent(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            SLua.LuaObject.pushValue(l, self.tailTimePercent);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int set_tailTimePercent(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            System.Single v;
            SLua.LuaObject.checkType(l, 2, out v);
            // Narrowed from a Lua number to Single like gravity; no range check is made.
            self.tailTimePercent = v;
            SLua.LuaObject.pushValue(l, true);
            return 1;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_attackTargetArmy(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            // Read-only from Lua: reg registers no setter for attackTargetArmy.
            SLua.LuaObject.pushValue(l, self.attackTargetArmy);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_attackTargetTroop(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            // Like attackTargetArmy, this value can only be read from Lua.
            SLua.LuaObject.pushValue(l, self.attackTargetTroop);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    [LuaInterface.MonoPInvokeCallback(typeof(LuaInterface.LuaCSFunction))]
    static public int get_myTroop(System.IntPtr l) {
        try {
            SiegeBulletBase self = (SiegeBulletBase)SLua.LuaObject.checkSelf(l);
            SLua.LuaObject.pushValue(l, true);
            // The third read-only property; it is set only on the C# side.
            SLua.LuaObject.pushValue(l, self.myTroop);
            return 2;
        }
        catch (System.Exception e) {
            return SLua.LuaObject.error(l, e);
        }
    }
    static public void reg(System.IntPtr l) {
        // getTypeTable opens the table for this type name. Every addMember below writes into it,
        // so this call must come first and createTypeMetatable must come last.
        SLua.LuaObject.getTypeTable(l, "SiegeBulletBase");
        // Function members are added without an explicit name, both the instance methods and the
        // static wrappers with the _s suffix.
        SLua.LuaObject.addMember(l, ReadyShot);
        SLua.LuaObject.addMember(l, Init);
        SLua.LuaObject.addMember(l, Recycle);
        SLua.LuaObject.addMember(l, CustomUpdate);
        SLua.LuaObject.addMember(l, ClearBuff_s);
        SLua.LuaObject.addMember(l, AddBulletSrc_s);
        SLua.LuaObject.addMember(l, GetBullet_s);
        SLua.LuaObject.addMember(l, RecycleBullet_s);
        // Each property pairs a getter and a setter under the given Lua name, and true is passed
        // as the last argument for each one.
        SLua.LuaObject.addMember(l, "tail", get_tail, set_tail, true);
        SLua.LuaObject.addMember(l, "bulletType", get_bulletType, set_bulletType, true);
        SLua.LuaObject.addMember(l, "gravity", get_gravity, set_gravity, true);
        SLua.LuaObject.addMember(l, "flyTimeDamp", get_flyTimeDamp, set_flyTimeDamp, true);
        // A null getter makes the four handler properties write-only from Lua: scripts can set,
        // add or remove an Action but cannot read the current handler back.
        SLua.LuaObject.addMember(l, "onReadyHandler", null, set_onReadyHandler, true);
        SLua.LuaObject.addMember(l, "onDamageHandler", null, set_onDamageHandler, true);
        SLua.LuaObject.addMember(l, "onUsedHandler", null, set_onUsedHandler, true);
        SLua.LuaObject.addMember(l, "onRecycleHandler", null, set_onRecycleHandler, true);
        SLua.LuaObject.addMember(l, "isIgnoreTimeScale", get_isIgnoreTimeScale, set_isIgnoreTimeScale, true);
        SLua.LuaObject.addMember(l, "isTail", get_isTail, set_isTail, true);
        SLua.LuaObject.addMember(l, "tailTimePercent", get_tailTimePercent, set_tailTimePercent, true);
        // A null setter makes the last three properties read-only from Lua, so assigning to them
        // from a script has no setter to call.
        SLua.LuaObject.addMember(l, "attackTargetArmy", get_attackTargetArmy, null, true);
        SLua.LuaObject.addMember(l, "attackTargetTroop", get_attackTargetTroop, null, true);
        SLua.LuaObject.addMember(l, "myTroop", get_myTroop, null, true);
        // createTypeMetatable finishes the registration: it attaches constructor for creating
        // instances from Lua and passes ThreadMonoBehavior as the base type of SiegeBulletBase.
        SLua.LuaObject.createTypeMetatable(l, constructor, typeof(SiegeBulletBase), typeof(ThreadMonoBehavior));
    }
}
