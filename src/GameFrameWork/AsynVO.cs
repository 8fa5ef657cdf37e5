/*
 * Plain data holders for asynchronous-task callbacks: one carries an error message, the other
 * carries counts and fractional progress for a batch.
 */
namespace GameFrameWork
{
    public class AsynErrorVO
    {
        public string msg;

    }
    public class AsynProgressVO
    {
        public int allAsynNum;
        public int curCompleteAsynNum;
        /// <summary>
        /// 当前资源下载的进度,最大是1

        /// </summary>
        public float curAsynCompleteProgress;
        /// <summary>
        /// curCompleteAsynNum/allAsynNum+curAsynCompleteProgress*(1/allAsynNum)
        /// </summary>
        public float curAsynTotalProgress;
    } 
}
