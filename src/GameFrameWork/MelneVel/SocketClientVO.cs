/*
 * Plain holder for client payload data, a loading flag, a duration and a send time; all fields
 * default to zero, false or null.
 */
namespace GameFrameWork.MelneVel{
    public class SocketClientVO
    {
        public object       clientData      ;
        public bool          isShowLoading   ;
        public int           duration        ;
        public double        clientSendTime  ;
        public SocketClientVO()
        {
            
        }
    }
}
