// Stand-in for Unity's LayerMask (engine not available here): layer names; each new name gets the next free layer.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct LayerMask
	{
		static List<string> s_names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", null, "Water", "UI" };

		public static int NameToLayer(string layerName)
		{
			if (string.IsNullOrEmpty(layerName)) return -1;
			int i = s_names.IndexOf(layerName);
			if (i >= 0) return i;
			if (s_names.Count >= 32) return -1;
			s_names.Add(layerName);
			return s_names.Count - 1;
		}
	}
}
