/*
 * Routes instructions to handler delegates, looked up by module id and then by command in
 * two-level Hashtables: one table for outgoing instructions and one for incoming. SimpleInstrSend
 * wraps its arguments into an Instruction, runs the registered send handler, then passes the
 * instruction to the socket connection. SendSocketInstruction dispatches an instruction to its
 * receive handler. Both paths go through ProcessInstruction, which updates server time when the
 * instruction carries one. The constructor calls InitGame, which creates empty tables, so calling
 * it again drops all registrations.
 */
using System;
using System.Collections;
namespace GameFrameWork
{
    /// <summary>
    /// 系统架构模块，负责系统流程处理
    /// </summary>
    public class AppFrame
    {
        public AppFrame() {
            InitGame();
        }

        public static readonly AppFrame instance = new AppFrame();

        public void InitGame()
        {
            _sendHandlerDic = new Hashtable();
            _receiveHandlerDic = new Hashtable();
        }

        /// <summary>
        /// Module id maps to a Hashtable of command to SendHandler for outgoing instructions.
        /// _receiveHandlerDic has the same shape for incoming ones.
        /// </summary>
        private Hashtable _sendHandlerDic;

        private Hashtable _receiveHandlerDic;

        public void RegisterSender(int moduleId, int cmd, SendHandler handler)
        {
            if (!_sendHandlerDic.ContainsKey(moduleId))
            {
                _sendHandlerDic[moduleId] = new Hashtable();
            }
            Hashtable modDic = (Hashtable)_sendHandlerDic[moduleId];
            // A duplicate module and command pair logs an error but still replaces the earlier
            // handler.
            if (modDic[cmd] != null && modDic[cmd] is SendHandler)
            {
                LogManager.instance.Log("已经注册该指令【" + moduleId + "_" + cmd + "】", "ERROR");
            }
            modDic[cmd] = handler;
        }
        public void RegisterReceiver(int moduleId, int cmd, SendHandler handler)
        {
            if (!_receiveHandlerDic.ContainsKey(moduleId))
            {
                _receiveHandlerDic[moduleId] = new Hashtable();
            }
            Hashtable modDic = (Hashtable)_receiveHandlerDic[moduleId];
            if (modDic[cmd] != null && modDic[cmd] is SendHandler)
            {
                LogManager.instance.Log("已经注册该指令【" + moduleId + "_" + cmd + "】", "ERROR");
            }
            modDic[cmd] = handler;
        }

        /// <summary>
        /// Shared signature for both send and receive handlers; each gets the whole Instruction.
        /// </summary>
        public delegate void SendHandler(Instruction obj);


        /// <summary>
        /// 通用指令
        /// </summary>
        public int SimpleInstrSend(int moduleId, int cmd, object data, object clientData = null, bool showLoading = false, int duration = 0)
        {
            Instruction ins = new Instruction(moduleId, cmd, data, "0", 0, clientData, showLoading, duration, string.Empty);
            ins.clientSendTime = ServerTimeManager.instance.curTime;
            SendInstruction(ins);
            // Always returns 0, whatever happens during the send.
            return 0;
        }

        private void SendInstruction(Instruction instruction)
        {
            // For an unknown module the Hashtable indexer gives null here, and the check below
            // returns before modDic is used.
            Hashtable modDic = (Hashtable)_sendHandlerDic[instruction.moduleId];
            if (!_sendHandlerDic.ContainsKey(instruction.moduleId))
            {
                LogManager.instance.Log("没有注册该模块[" + instruction.moduleId + "]", "ERROR");
                return;
            }
            else if (!modDic.Contains(instruction.cmd))
            {
                // An unregistered command in a known module throws, while an unknown module only
                // logs and returns.
                throw new ArgumentNullException("没有注册该指令[" + instruction.moduleId + "_" + instruction.cmd + "]");
            }

            // The send handler runs before the socket send, so an exception in the handler stops
            // the message from going out.
            ProcessInstruction((SendHandler)modDic[instruction.cmd], instruction);

            MelneVel.SocketConnection.instance.SendMsg(instruction);
        }

        public void SendSocketInstruction(Instruction instruction)
        {
            Hashtable modDic = (Hashtable)_receiveHandlerDic[instruction.moduleId];
            if (!_receiveHandlerDic.ContainsKey(instruction.moduleId))
            {
                // Incoming instructions with no module table or command entry are dropped
                // silently. Only a command stored with a null handler logs a warning.
                return;
            }
            else if (!modDic.ContainsKey(instruction.cmd))
            {
                return;
            }

            SendHandler handler = (SendHandler)modDic[instruction.cmd];

            if (handler == null)
            {
                LogManager.instance.Log("没有注册该指令[" + instruction.moduleId + "_" + instruction.cmd + "]", "WARNING");
                return;
            }

            ProcessInstruction(handler, instruction);
        }

        private void ProcessInstruction(SendHandler handler, Instruction instruction)
        {
            if (handler == null)
            {
                LogManager.instance.Log("没有注册该指令[" + instruction.moduleId + "_" + instruction.cmd + "]", "ERROR");
            }

            // A positive sysTime updates ServerTimeManager before the handler runs, so the handler
            // sees the updated time.
            if (instruction.sysTime > 0)
            {
                //同步时间
                ServerTimeManager.instance.UpdateTime(instruction.sysTime);
            }

            handler.Invoke(instruction);
        }
    }
}
