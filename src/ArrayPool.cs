/*
 * Reuses arrays by size class. Alloc rounds a request up to a power of two and either dequeues a
 * pooled array for that slot or makes a new one, and Collect queues an array by its own length.
 * Arrays come back uncleared, and slots of MAX_COUNT or more skip the pool.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LuaInterface;

public class ArrayPool<T>
{
    public const int MAX_COUNT = 16;
    Queue<T[]>[] pool = new Queue<T[]>[MAX_COUNT];

    public ArrayPool()
    {
        for(int i = 0; i < MAX_COUNT; i++)
        {
            pool[i]=new Queue<T[]>();
        }
    }

    /// <summary>
    /// 获取下一个2的N次方数
    /// </summary>
    public  int NextPowerOfTwo(int v)
    {
        // Smears the top set bit into every lower bit and adds one: for 5 the value 4 stays 4,
        // becomes 5, then 7, and 8 is returned; 0 returns 0.
        v--;
        v |= v >> MAX_COUNT;
        v |= v >> 8;
        v |= v >> 4;
        v |= v >> 2;
        v |= v >> 1;
        return v + 1;
    }

    public T[] Alloc(int n)
    {
        int nB = NextPowerOfTwo(n);
        int slot = GetSlot(nB);

        if(slot>=0 && slot<MAX_COUNT)
        {
            Queue<T[]> queue = pool[slot];
            int count=queue.Count;
            if(count > 0)
            {
                return queue.Dequeue();
            }
            else
            {
                return new T[nB];
            }
        }
        else
        {
            return new T[n];
        }
    }

    public void Collect(T[] buffer)
    {
        if(buffer==null)
        {
            return;
        }

        int slot = GetSlot(buffer.Length);
        if(slot>=0 && slot<MAX_COUNT)
        {
            Queue<T[]> queue = pool[slot];
            queue.Enqueue(buffer);
        }
    }

    /// <summary>
    /// 获取指数
    /// </summary>
    private int GetSlot(int value)
    {
        // Counts significant bits, so 8 gives slot 4, and only values below 32768 fit the pool.
        int i = 0;

        for(; value>0; value >>= 1)
        {
            i++;
        }

        return i;
    }
}
