        /*
         * Exposes QuadSprite to Lua scripts through SLua. Each static function is a callback that
         * Lua calls with the object in stack slot 1 and any argument in slot 2. It forwards the
         * call to the matching QuadSprite method or member and answers on the Lua stack: first a
         * true flag, then any value, with the count as the return value. reg builds the Lua type
         * table from these callbacks, and createTypeMetatable finishes it with the constructor and
         * WorldMapBaseQuad as the base type.
         */
        using System;
        using SLua;
        using LuaInterface;
        using UnityEngine;
        
 
    /// <summary>
    /// Holds no state of its own, so every callback reads its target object from the Lua stack on
    /// each call.
    /// </summary>
    public class Lua_QuadSprite : LuaObject {

        /// <summary>
        /// Runs when Lua creates a QuadSprite. It reads nothing from the stack and pushes the
        /// success flag and the new object, two values in total.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int constructor(IntPtr l){
            try{
                QuadSprite self=new QuadSprite();
                pushValue(l,true);
                pushValue(l,self);
                // The returned count must match the pushes. Here 2 covers the true flag and the
                // new object; a lower count would leave the object out of what Lua receives.
                return 2;
            }
            catch(Exception e){
            // Any exception from the try block, including one thrown while constructing, is handed
            // to error, and its return value becomes this callback's result, so the exception does
            // not escape the callback.
            return error(l,e);
            }
        }
        /// <summary>
        /// Every argument-free method wrapper follows one pattern: fetch self, call the method,
        /// push the true flag, return 1. Nothing produced by the call itself is pushed, so Lua sees
        /// only the flag.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int ReInit(IntPtr l){
            try{
                // checkSelf reads slot 1, so Lua must call with colon syntax, as in
                // sprite:ReInit(), or pass the object explicitly. The cast throws if that object
                // is not a QuadSprite, and the throw lands in the catch below.
                QuadSprite self=(QuadSprite)checkSelf(l);
                self.ReInit();
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int Clear(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                self.Clear();
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateHandler(IntPtr l){
            try{
                // Lua has to call this itself; nothing in this wrapper drives it per frame.
                QuadSprite self=(QuadSprite)checkSelf(l);
                self.UpdateHandler();
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int InitTexturePackMaterial(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                self.InitTexturePackMaterial();
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int UpdateMesh(IntPtr l){
            try{
                // Slot 1 is again the object, so the method's own argument starts at slot 2.
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.Boolean a1;
                // For sprite:UpdateMesh(true), slot 1 holds sprite and slot 2 holds true, so a1 is
                // true when the method runs.
                checkType(l,2,out a1);
                self.UpdateMesh(a1);
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        /// <summary>
        /// Each getter pushes the flag first and the current value second, and returns 2. A Lua
        /// read such as sprite.FPS gets the value behind the flag.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_TexturePackPrefab(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.TexturePackPrefab);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        /// <summary>
        /// Each setter reads the new value from slot 2, assigns it and pushes only the flag. For
        /// sprite.TexturePackPrefab = go, v receives go.
        /// </summary>
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_TexturePackPrefab(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                UnityEngine.GameObject v;
                // checkType converts the Lua value into a GameObject; a value of another type ends
                // in the catch, and the property keeps its old value.
                checkType(l,2,out v);
                self.TexturePackPrefab=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_PixelsPreUnit(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.PixelsPreUnit);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_PixelsPreUnit(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.Int32 v;
                checkType(l,2,out v);
                // The value is assigned as given; this wrapper checks no range, so 0 or a negative
                // number reaches QuadSprite unchanged.
                self.PixelsPreUnit=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_SourceOrigin(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.SourceOrigin);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_SourceOrigin(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                UnityEngine.Vector2 v;
                // The Lua value in slot 2 is converted into a Vector2 before it is assigned.
                checkType(l,2,out v);
                self.SourceOrigin=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsCenterSourceOrigin(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.IsCenterSourceOrigin);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsCenterSourceOrigin(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.Boolean v;
                checkType(l,2,out v);
                self.IsCenterSourceOrigin=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_SpriteNames(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                // The array is pushed as a single value, so the getter still returns exactly 2.
                pushValue(l,self.SpriteNames);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_SpriteNames(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.String[] v;
                // This uses checkArray rather than checkType, so the Lua value in slot 2 is
                // converted into a string[] before it is assigned.
                checkArray(l,2,out v);
                self.SpriteNames=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_FPS(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.FPS);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_FPS(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.Int32 v;
                checkType(l,2,out v);
                // FPS is written directly; any timing that depends on it is computed inside
                // QuadSprite, not here.
                self.FPS=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsLoop(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.IsLoop);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsLoop(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.Boolean v;
                checkType(l,2,out v);
                // Only the flag changes here; whether looping takes effect at once depends on
                // QuadSprite.
                self.IsLoop=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_mat(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.mat);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_mat(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                UnityEngine.Material v;
                checkType(l,2,out v);
                // The Material reference is stored as passed.
                self.mat=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_frameIndex(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.frameIndex);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_frameIndex(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.Int32 v;
                checkType(l,2,out v);
                // frameIndex is written with no bounds check against SpriteNames, so keeping it in
                // range falls to the Lua caller or to QuadSprite.
                self.frameIndex=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_currFrameName(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.currFrameName);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_currFrameName(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.String v;
                checkType(l,2,out v);
                // currFrameName is set on its own; this wrapper does not keep it consistent with
                // frameIndex, so a script that changes one does not update the other here.
                self.currFrameName=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int get_IsScale(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                pushValue(l,true);
                pushValue(l,self.IsScale);
                return 2;
            }
            catch(Exception e){
            return error(l,e);
            }
        }
        [MonoPInvokeCallback(typeof(LuaCSFunction))]
        public static int set_IsScale(IntPtr l){
            try{
                QuadSprite self=(QuadSprite)checkSelf(l);
                System.Boolean v;
                checkType(l,2,out v);
                // Like the other boolean setters, this one reads slot 2 as a Boolean; checkType
                // decides how other Lua values are handled.
                self.IsScale=v;
                pushValue(l,true);
                return 1;
            }
            catch(Exception e){
            return error(l,e);
            }
        }

        /// <summary>
        /// Registration order matters: getTypeTable opens the table that every addMember writes
        /// into, and createTypeMetatable closes it. New members must be added between those two
        /// calls.
        /// </summary>
        static public void reg(IntPtr l) {
            getTypeTable(l,"QuadSprite");
            // Method wrappers are passed without an explicit Lua name, unlike the property entries
            // below.
            addMember(l,ReInit);
            addMember(l,Clear);
            addMember(l,UpdateHandler);
            addMember(l,InitTexturePackMaterial);
            addMember(l,UpdateMesh);
            // Each property entry pairs the Lua-visible name with its getter and setter. The
            // string is what scripts use, and a swapped callback would read one member and write
            // another.
            addMember(l,"TexturePackPrefab",get_TexturePackPrefab,set_TexturePackPrefab,true);
            addMember(l,"PixelsPreUnit",get_PixelsPreUnit,set_PixelsPreUnit,true);
            addMember(l,"SourceOrigin",get_SourceOrigin,set_SourceOrigin,true);
            addMember(l,"IsCenterSourceOrigin",get_IsCenterSourceOrigin,set_IsCenterSourceOrigin,true);
            addMember(l,"SpriteNames",get_SpriteNames,set_SpriteNames,true);
            addMember(l,"FPS",get_FPS,set_FPS,true);
            addMember(l,"IsLoop",get_IsLoop,set_IsLoop,true);
            // The Lua names here keep the C# member names' exact casing, so scripts must write
            // mat, frameIndex and currFrameName as shown.
            addMember(l,"mat",get_mat,set_mat,true);
            addMember(l,"frameIndex",get_frameIndex,set_frameIndex,true);
            addMember(l,"currFrameName",get_currFrameName,set_currFrameName,true);
            addMember(l,"IsScale",get_IsScale,set_IsScale,true);
            // Comes after every addMember call. It attaches the constructor to the table and
            // records WorldMapBaseQuad as the base type of QuadSprite.
            createTypeMetatable(l,constructor, typeof(QuadSprite),typeof(WorldMapBaseQuad));
        }
    }
