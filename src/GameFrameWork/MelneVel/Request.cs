/*
 * Plain outgoing request record; sn defaults to -1 and all other fields default to zero or null.
 */
namespace GameFrameWork.MelneVel
{
	public class Request
	{
		//发送的时间戳
		public double sendSysTime;
        public int dest;
		public int cmd;
        public object value;
        public int sn = -1;
		public Request()
		{
		}
	}
}
