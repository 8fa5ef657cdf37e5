/*
 * Counts how deeply begin and end sample calls are nested in one static counter. It also keeps a
 * static map from sample ids to display names, which the name-taking overload fills and the
 * id-only overload reads.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Profiling;

public class ClientProfiler
{
    private static readonly Dictionary<int, string> _showNames = new Dictionary<int, string>();
    private static int _sampleDepth = 0;

    /// <summary>
    /// 开启一个profiler的时间统计
    /// </summary>
    /// <param name="id">profile的id标签</param>
    public static void BeginSample(int id)
    {
        string sampleName;
        // An id never registered leaves the name null, and the next line turns it into an empty
        // string.
        _showNames.TryGetValue(id, out sampleName);
        sampleName = sampleName ?? string.Empty;
        _sampleDepth++;
    }

    /// <summary>
    /// 开启一个profiler的时间统计
    /// </summary>
    /// <param name="id">profile的id标签</param>
    /// <param name="name">显示在profiler上的显示名字</param>
    public static void BeginSample(int id, string name)
    {
        name = name ?? string.Empty;
        // A repeated id replaces the earlier name.
        _showNames[id] = name;
        _sampleDepth++;
    }

    /// <summary>
    /// 开启一个profiler的时间统计(此接口请慎用!!仅限内部逻辑中创建并传入的字符串进来!!千万不要传入新的字符串!)
    /// </summary>
    /// <param name="name">显示在profiler上的显示名字</param>
	internal static void BeginSample(string name)
	{
		name = name ?? string.Empty;
		_sampleDepth++;
	}

    /// <summary>
    /// 结束一个profiler的时间统计
    /// </summary>
    public static void EndSample()
    {
        // The depth never goes below zero, so an extra EndSample with no open sample is ignored.
        if (_sampleDepth > 0)
        {
            _sampleDepth--;
        }
    }
}
