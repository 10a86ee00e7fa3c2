using UnityEngine;

public static class GCommon
{
	/// <summary>
	/// Puts the object and all its children, at any depth, on the layer.
	/// </summary>
	public static void SetLayer(GameObject go, int nLayer)
	{
		if (null == go)
		{
			return;
		}
		go.layer = nLayer;
		Transform tm = go.transform;
		for (int i = 0; i < tm.childCount; i++)
		{
			SetLayer(tm.GetChild(i).gameObject, nLayer);
		}
	}
}
