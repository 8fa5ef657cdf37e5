/*
 * Immutable protocol event: the type, state code, error text and Response are fixed in the
 * constructor and exposed only through getter properties.
 */
namespace GameFrameWork.MelneVel
{
	public class ProtocolEvent
	{
		public const string PROTOCOL_STATE_ERROR = "PROTOCOL_STATE_ERROR";
		// message type
		private string _type;
		// 状态 state  0:no  -1:state err  -2:protocol err 
		private int _state;
		// 详细错误信息
		private string _errorDesc;
		// response
		private Response _response;
		public ProtocolEvent(string type,int state,string errorDesc,Response resp)
		{
			_type = type;
			_state = state;
			_errorDesc = errorDesc;
			_response = resp;
		}
		public string type{ get { return _type; }}
		public int state{get{ return _state;}} 
		public string errorDesc{get{ return _errorDesc;}}
		public Response response{ get { return _response;}}
	}
}
