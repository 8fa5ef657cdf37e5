/*
 * Static int codes for a socket thread's state: initial 0, running 1, destroyed -1.
 */
namespace GameFrameWork.MelneVel
{
    public class SocketThreadState
    {
        public static int INIT = 0;

        public static int DESTROY = -1;

        public static int RUNNING = 1;

        public SocketThreadState()
        {
        }
    }
}
