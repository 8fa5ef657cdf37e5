/*
 * Plain holder for one request's sn, duration and target time.
 */
using GameFrameWork.GameResourceManage;

namespace GameFrameWork.MelneVel
{
    internal class RequestData
    {
        public int sn;
        public int duration;
        public float targetTime;
    }
}
