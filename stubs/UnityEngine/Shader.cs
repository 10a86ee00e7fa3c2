// Stand-in for Unity's Shader (engine not available here): a named shader; Find gives the one shader of that name.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		static Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

		public static Shader Find(string name)
		{
			Shader s;
			if (!s_shaders.TryGetValue(name, out s)) s_shaders[name] = s = new Shader { name = name };
			return s;
		}
	}
}
