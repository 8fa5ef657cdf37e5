/*
 * Hands out positive ids from 1 upward and reuses released ids, most recently released first,
 * before growing the counter.
 */
using System.Collections.Generic;

/// <summary>
/// 窗口唯一id管理（销毁的id回收再用）
/// </summary>
public class SnManager
{
    public static readonly SnManager instance = new SnManager();

    private int _maxSn = 0;
    private Stack<int> _freeSn = new Stack<int>();

    public int GetSn()
    {
        if (_freeSn.Count > 0)
        {
            return _freeSn.Pop();
        }
        return ++_maxSn;
    }

    public void DisposeSn(int sn)
    {
        // Ids that were never issued or are already free are ignored, so disposing the same id
        // twice cannot hand it out twice.
        if (sn > 0 && sn <= _maxSn && !_freeSn.Contains(sn))
        {
            _freeSn.Push(sn);
        }
    }
}
