// Stand-in for Unity's Material (engine not available here): shader and named properties (colors, floats, textures).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
		Dictionary<string, float> m_floats = new Dictionary<string, float>();
		Dictionary<string, Texture> m_textures = new Dictionary<string, Texture>();

		/// <summary>
		/// Unity has no public parameterless constructor and needs a Shader or a Material.
		/// </summary>
		public Material() { }
		public Material(Material source)
		{
			name = source.name;
			shader = source.shader;
			m_colors = new Dictionary<string, Color>(source.m_colors);
			m_floats = new Dictionary<string, float>(source.m_floats);
			m_textures = new Dictionary<string, Texture>(source.m_textures);
		}

		public Color color { get { Color c; return m_colors.TryGetValue("_Color", out c) ? c : Color.white; } set { SetColor("_Color", value); } }
		public void SetColor(string name, Color value) { m_colors[name] = value; }
		public void SetFloat(string name, float value) { m_floats[name] = value; }
		public void SetTexture(string name, Texture value) { m_textures[name] = value; }
	}
}
