/*
 * Holds one received JSON payload with its dest and cmd codes and turns it into a parsed result.
 * DoHandler uses CommandBase.isLuaReceive to choose the parser. Messages handled in Lua are parsed
 * by the Lua function from LuaManager.GetParseJsonByCJson into a LuaTable. All other messages are
 * parsed by SocketConnection.ParseJsonString. Either way, the result is stored in value.
 */
using UnityEngine;
using System.Collections;
using GameFrameWork;
using LuaInterface;
using SLua;
using SocketClientDll;
namespace GameFrameWork.MelneVel{
    public class CJsonVO
    {
        public int dest;
        public int cmd;
        public string jsonStr = string.Empty;
        public object value;
        public CJsonVO(int dest,int cmd,string jsonStr)
        {
            this.dest = dest;
            this.cmd = cmd;
            this.jsonStr = jsonStr;
        }
        /// <summary>
        /// Acts only when dest is 3 and cmd is 14 or 15, and then empties jsonStr; for any other
        /// pair it does nothing.
        /// </summary>
        public void ThreadDecompress()
        {
            if (dest == 3)
            {
                if (cmd == 14 || cmd == 15)
                {
                    Hashtable resultMap = SocketConnection.instance.ParseJsonString(this.jsonStr, dest, cmd) as Hashtable;
                    this.jsonStr = string.Empty;//解压成功提前释放字符串
                }
            }
        }
        private object ParseJsonByCJson(string jsonStr, int dest, int cmd)
        {
            LuaFunction fun = LuaManager.GetParseJsonByCJson();
            LuaTable info = fun.call(jsonStr) as LuaTable;
            return info;
        }

        public void DoHandler(){
            if (CommandBase.isLuaReceive(this.dest, this.cmd))
            {
                this.value = this.ParseJsonByCJson(this.jsonStr, this.dest, this.cmd);
            }
            else
            {
                this.value = SocketConnection.instance.ParseJsonString(this.jsonStr, this.dest, this.cmd);   
            }
        }
    }
}
