/*
 * Keeps queues of reusable strings grouped by length, for lengths 1 to 1023. Alloc takes a pooled
 * string of the requested length or creates one filled with a fixed character. Collect returns a
 * string to its length's queue, and PreAlloc fills a queue ahead of time.
 */
using UnityEngine;
using System.Collections.Generic;

public static class StringPool
{
    public static Dictionary<int, Queue<string>> map = new Dictionary<int, Queue<string>>();

    private const int MaxSize = 1024;
    private const int MaxQueueSize = 8;

    /// <summary>
    /// 预分配内存
    /// </summary>
    public static void PreAlloc(int size, int count)
    {
        // Sizes of 1024 or more, zero or negative are not pooled.
        if (size > MaxSize || size <= 0)
            return;

        // The count is raised to at least MaxQueueSize: PreAlloc(16, 3) still fills the queue to
        // 8, and an existing queue is only topped up.
        count = System.Math.Max(MaxQueueSize, count);
        Queue<string> q = null;
        if (map.TryGetValue(size, out q))
        {
            for (int i = q.Count; i < count; i++)
            {
                q.Enqueue(new string('Ì', size));
            }
        }
        else
        {
            q = new Queue<string>();
            map[size] = q;
            for (int i = 0; i < count; i++)
            {
                q.Enqueue(new string('Ì', size));
            }
        }
    }

    public static string Alloc(int size)
    {
        if (size == 0)
            return string.Empty;

        if (size >= MaxSize)
        {
            // --should alloc by system auto, cannot collect/free to pool
            return new string('Ì', size);
        }

        Queue<string> q = null;
        if (map.TryGetValue(size, out q))
        {
            if (q.Count > 0)
            {
                return q.Dequeue();
            }
        }
        else
        {
            q = new Queue<string>();
            map[size] = q;
        }

        // An empty or new queue still yields a fresh string; the new queue is ready for Collect.
        return new string('Ì', size);
    }

    public static void Collect(string str)
    {
        if (string.IsNullOrEmpty(str))
            return;

        int len = str.Length;
        if (len < MaxSize && len > 0)
        {
            Queue<string> q = null;
            if (!map.TryGetValue(str.Length, out q))
            {
                q = new Queue<string>();
                map[len] = q;
            }

            // The check is "<=", so a queue already holding 8 strings still accepts a ninth, and
            // later ones are dropped.
            if (q.Count <= MaxQueueSize)
            {
                q.Enqueue(str);
            }
        }
    }
}
