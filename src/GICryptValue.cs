/// <summary>
/// Storage of a GCryptValue: the value's bytes kept XOR'd with a one-byte key. Subclasses turn T
/// into bytes, store them with _SetValue, pick m_szKey and call _SetXOR to scramble them.
/// </summary>
public abstract class GICryptValue<T>
{
	protected byte		m_szKey;
	protected byte[]	m_szValue;

	public abstract T		get();
	public abstract void	set(T value);

	protected void _SetValue(byte[] byBuffer)
	{
		m_szValue = byBuffer;
	}

	/// <summary>
	/// XORs the stored bytes with the key in place and returns them, so a second call undoes the
	/// first: after set it scrambles, in get it gives the plain bytes back.
	/// </summary>
	protected byte[] _SetXOR()
	{
		for (int i = 0; i < m_szValue.Length; i++)
		{
			m_szValue[i] ^= m_szKey;
		}
		return m_szValue;
	}
}
