using System.Collections.Generic;

/// <summary>
/// Weighted draw: each read of value picks one added value with a chance of its rate over the
/// sum of rates.
/// </summary>
public class GRandom
{
	private List<int>	m_listRate = new List<int>();
	private List<int>	m_listValue = new List<int>();
	private int			m_nTotal;

	/// <summary>
	/// A rate of 0 or less is never drawn.
	/// </summary>
	public void Add(int nRate, int nValue)
	{
		nRate = System.Math.Max(0, nRate);
		m_listRate.Add(nRate);
		m_listValue.Add(nValue);
		m_nTotal += nRate;
	}

	public void Destroy()
	{
		m_listRate.Clear();
		m_listValue.Clear();
		m_nTotal = 0;
	}

	/// <summary>
	/// A new draw on every read; 0 when nothing with a positive rate was added.
	/// </summary>
	public int value
	{
		get
		{
			if (m_nTotal <= 0)
			{
				return 0;
			}
			int nDraw = UnityEngine.Random.Range(0, m_nTotal);
			for (int i = 0; i < m_listRate.Count; i++)
			{
				nDraw -= m_listRate[i];
				if (nDraw < 0)
				{
					return m_listValue[i];
				}
			}
			return m_listValue[m_listValue.Count - 1];
		}
	}
}
