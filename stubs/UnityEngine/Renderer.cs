// Stand-in for Unity's Renderer, MeshRenderer and SkinnedMeshRenderer (engine not available here): visibility, sorting and materials.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		Material[] m_materials = new Material[0];

		public Material[] materials { get { return (Material[])m_materials.Clone(); } set { m_materials = value == null ? new Material[0] : (Material[])value.Clone(); } }
	}

	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
}
