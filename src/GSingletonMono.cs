using UnityEngine;

/// <summary>
/// One live component of T. Inst makes it on first use (or after it was destroyed) and keeps it
/// across scene loads; IsValid never makes one.
/// </summary>
public class GSingletonMono<T> : MonoBehaviour where T : MonoBehaviour
{
	// Derived classes read and replace it (GUIManager hands over to a newer manager).
	protected static T	g_Instance;

	public static T Inst
	{
		get
		{
			if (null == g_Instance)
			{
				T inst = new GameObject(typeof(T).Name).AddComponent<T>();
				// Awake has set it already, unless a derived Awake skipped base.Awake.
				if (null == g_Instance)
				{
					g_Instance = inst;
					Object.DontDestroyOnLoad(inst.gameObject);
				}
			}
			return g_Instance;
		}
	}

	/// <summary>
	/// Destroyed instances compare equal to null, so this is false once the object is gone.
	/// </summary>
	public static bool IsValid()
	{
		return null != g_Instance;
	}

	/// <summary>
	/// The first instance to wake becomes the singleton and outlives scene loads. A later one is
	/// neither kept nor destroyed here: the derived class decides (GUIManager merges them).
	/// </summary>
	public virtual void Awake()
	{
		if (null == g_Instance)
		{
			g_Instance = this as T;
			Object.DontDestroyOnLoad(gameObject);
		}
	}
}
