using System;

namespace GameFrameWork.MelneVel
{
    /// <summary>
    /// Socket发送数据队列数据结构
    /// </summary>
    public class SocketSendState
    {
        /// <summary>
        /// 序列
        /// </summary>
        public int sendSn ;

        public Request request;

        /// <summary>
        /// 创建时间
        /// </summary>
        public long createTime;

        /// <summary>
        /// 二进制流数据 包头+数据
        /// </summary>
        public SocketStream bytes;

        /// <param name="request"></param>
        /// <param name="sendSn"></param>
        public SocketSendState(Request request,int sendSn)
        {
            this.request = request;
            // sendSn comes from GetSocketSendSN, separate from the request's own sn.
            this.sendSn = sendSn;
            // Ticks are 100 ns, so dividing by 10000 gives milliseconds on the local clock. One
            // second adds 1000.
            createTime = DateTime.Now.Ticks/10000;
        }
    }
}
