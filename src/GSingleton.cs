/// <summary>
/// One instance of a plain class, made by the first read of Inst.
/// </summary>
public class GSingleton<T> where T : class, new()
{
	private static T	g_Instance;

	public static T Inst
	{
		get
		{
			if (null == g_Instance)
			{
				g_Instance = new T();
			}
			return g_Instance;
		}
	}
}
