/*
 * Base for a module's command set: each instance holds a module id and registers send and receive
 * handlers for its commands with AppFrame.instance, using empty default handlers when none are
 * given. Static tables keyed by the text "moduleId_cmd" record per command a Lua receive flag and
 * custom decompression marks and parameters. Instance setters write them under the instance's own
 * module id, while static getters read them for any module.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace GameFrameWork
{
    public class CommandBase
    {
        protected Int32 _moduleId;
        protected AppFrame.SendHandler _defaultSendHandler;
        protected AppFrame.SendHandler _defaultReceiveHandler;

        public CommandBase(Int32 moduleId)
        {
            _moduleId = moduleId;

            // Each instance creates its two default delegates once, so every command registered
            // without its own handler shares them.
            _defaultSendHandler = new AppFrame.SendHandler(DefaultSendHandler);
            _defaultReceiveHandler = new AppFrame.SendHandler(DefaultReceiveHandler);
        }
        
        //判断是否用lua接收项
        private static Dictionary<string, bool> _isLuaReceiveDic = new Dictionary<string, bool>();
        //自定义解码
        private static Dictionary<string, ArrayList> _customDecompressParms = new Dictionary<string, ArrayList>();
        private static Dictionary<string, ArrayList> _customDecompressMarks = new Dictionary<string, ArrayList>();

        public static bool isLuaReceive(int moduleId, int cmd)
        {
            // Example: module 3 and command 12 give the key "3_12"; an unknown key yields false.
            string key = moduleId + "_" + cmd;
            return _isLuaReceiveDic.ContainsKey(key) ? _isLuaReceiveDic[key] : false;
        }

        static public ArrayList getCustomDecompress(int moduleId, int cmd)
        {
            string key = moduleId + "_" + cmd;
			
            if (!_customDecompressParms.ContainsKey(key))
            {
                // Null means no custom decompression was set for this command.
                return null;
            }
            System.Collections.ArrayList result = _customDecompressParms[key];

            return result;
        }

        static public ArrayList customDecompressMarks(int moduleId, int cmd)
        {
            string key = moduleId + "_" + cmd;

            if (!_customDecompressMarks.ContainsKey(key))
            {
                return null;
            }
            System.Collections.ArrayList result = _customDecompressMarks[key];

            return result;
        }

        public void SetIsLuaReceive(int cmd, bool isLuaReceive)
        {
            string key = _moduleId + "_" + cmd;
            _isLuaReceiveDic[key] = isLuaReceive;
        }

        public void SetCustomDecompress(int cmd, System.Collections.ArrayList marks, System.Collections.ArrayList parms)
        {
            string key = _moduleId + "_" + cmd;

            // Both tables are written together, and a later call for the same command replaces
            // both values.
            _customDecompressParms[key] = parms;
            _customDecompressMarks[key] = marks;

        }

        //注册相关模块处理
        protected virtual void RegisterHandler(Int32 cmd, AppFrame.SendHandler receiveHandler, string logTxt = null, AppFrame.SendHandler sendHandler = null)
        {
            // A sender and a receiver are always registered, so each command ends up with both,
            // falling back to the do-nothing defaults.
            if (sendHandler != null)
            {
                AppFrame.instance.RegisterSender(_moduleId, cmd, sendHandler);
            }
            else
            {
                AppFrame.instance.RegisterSender(_moduleId, cmd, _defaultSendHandler); //空的处理
            }

            if (receiveHandler != null)
            {
                AppFrame.instance.RegisterReceiver(_moduleId, cmd, receiveHandler);
            }
            else
            {
                AppFrame.instance.RegisterReceiver(_moduleId, cmd, _defaultReceiveHandler); //空的处理
            }
        }

        /// <summary>
        /// The defaults do nothing; subclasses may override them.
        /// </summary>
        protected virtual void DefaultSendHandler(Instruction instruction)
        {

        }

        protected virtual void DefaultReceiveHandler(Instruction instruction)
        {

        }

    }
}
