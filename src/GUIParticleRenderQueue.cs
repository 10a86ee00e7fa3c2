/*
 * Every LateUpdate sets the sortingOrder of the child renderers found in Start to -1 for BACK or 1
 * for FRONT, so they draw behind or in front of order 0; renderers added after Start are not
 * included.
 */
using UnityEngine;

public class GUIParticleRenderQueue : MonoBehaviour
{

    public enum RenderType
    {
        FRONT,
        BACK
    }
    public RenderType type = RenderType.FRONT;

	void Start ()
    {
        m_renderers = GetComponentsInChildren<Renderer>();
	}
	
	void LateUpdate ()
    {
        m_lastQueue = type == RenderType.BACK ? -1 : 1;

        foreach (Renderer renderer in m_renderers)
        {
            renderer.sortingOrder = m_lastQueue;
        }
    }

    private Renderer[] m_renderers;
    private int m_lastQueue;
}
