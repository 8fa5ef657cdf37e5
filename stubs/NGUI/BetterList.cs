// Stand-in for NGUI's BetterList<T>: a growable list with a public buffer and size.
using System;
using System.Collections.Generic;

public class BetterList<T>
{
	public T[] buffer;
	public int size = 0;

	public delegate int CompareFunc(T left, T right);

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i)
			yield return buffer[i];
	}

	public void Add(T item)
	{
		Insert(size, item);
	}

	public void Insert(int index, T item)
	{
		if (buffer == null || size == buffer.Length)
			Array.Resize(ref buffer, Math.Max(8, size * 2));
		if (index < 0 || index > size)
			index = size;
		Array.Copy(buffer, index, buffer, index + 1, size - index);
		buffer[index] = item;
		++size;
	}

	public int IndexOf(T item)
	{
		return buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size);
	}

	public bool Contains(T item)
	{
		return IndexOf(item) >= 0;
	}

	public bool Remove(T item)
	{
		int i = IndexOf(item);
		if (i < 0)
			return false;
		RemoveAt(i);
		return true;
	}

	public void RemoveAt(int index)
	{
		if (index < 0 || index >= size)
			return;
		--size;
		Array.Copy(buffer, index + 1, buffer, index, size - index);
		buffer[size] = default(T);
	}

	public T Pop()
	{
		if (size == 0)
			return default(T);
		T item = buffer[size - 1];
		RemoveAt(size - 1);
		return item;
	}

	public void Clear()
	{
		if (buffer != null)
			Array.Clear(buffer, 0, buffer.Length);
		size = 0;
	}

	public void Release()
	{
		buffer = null;
		size = 0;
	}

	public T[] ToArray()
	{
		T[] a = new T[size];
		if (size > 0)
			Array.Copy(buffer, a, size);
		return a;
	}

	public void Sort(CompareFunc comparer)
	{
		if (size > 1)
			Array.Sort(buffer, 0, size, Comparer<T>.Create((a, b) => comparer(a, b)));
	}
}
