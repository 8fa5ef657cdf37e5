/*
 * Records one event registration: the handler plus the two objects it was registered with.
 */
namespace GameFrameWork
{
    /// <summary>
    /// 事件注册数据（AddHandler返回，DelHandler时使用）
    /// </summary>
    public class EventData
    {
        public EventManager.EventHandler handler;
        public object instance;
        public object parmSelf;
    }
}
