using System;

/// <summary>
/// Array-backed list whose backing array is public: buffer[0] to buffer[Count-1] are the items.
/// </summary>
public class GList<T>
{
	public T[]		buffer = new T[8];
	private int		m_nCount;

	public int Count { get { return m_nCount; } }

	public T this[int nIndex] { get { return buffer[nIndex]; } }

	public void Add(T item)
	{
		_Reserve(m_nCount + 1);
		buffer[m_nCount++] = item;
	}

	/// <summary>
	/// Appends the first nCount items of array.
	/// </summary>
	public void AddRange(T[] array, int nCount)
	{
		_Reserve(m_nCount + nCount);
		Array.Copy(array, 0, buffer, m_nCount, nCount);
		m_nCount += nCount;
	}

	/// <summary>
	/// Removes nCount items from nIndex on and moves the rest down.
	/// </summary>
	public void RemoveAtRange(int nIndex, int nCount)
	{
		Array.Copy(buffer, nIndex + nCount, buffer, nIndex, m_nCount - nIndex - nCount);
		m_nCount -= nCount;
		Array.Clear(buffer, m_nCount, nCount);
	}

	public void Clear()
	{
		Array.Clear(buffer, 0, m_nCount);
		m_nCount = 0;
	}

	private void _Reserve(int nSize)
	{
		if (buffer.Length < nSize)
		{
			Array.Resize(ref buffer, Math.Max(nSize, buffer.Length * 2));
		}
	}
}
