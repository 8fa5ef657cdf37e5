/*
 * Plain incoming response record; stateCode is a signed byte (-128 to 127), and oriString starts
 * out empty.
 */
namespace GameFrameWork.MelneVel
{
	public class Response
	{
		public int dest;
		public int cmd;
		public int sn;
		public sbyte stateCode;
        public Instruction instruction;
        public string oriString = string.Empty;
		public Response ()
		{
		}
	}

}
