/// <summary>
/// Called after loading and pooling, when much garbage has just been left behind.
/// </summary>
public static class GGC
{
	public static void gc()
	{
		System.GC.Collect();
	}
}
