/*
 * Keeps a toon edge at a constant on-screen width by setting lineWidth on the attached GMaterial
 * every frame. Update uses Camera.main as soon as one exists. It scales the width by the distance
 * to the camera, the field of view and the object's scale. Until a camera is found, the width is
 * 1.
 */
using UnityEngine;

public class GMaterialToonEdge : MonoBehaviour 
{
	private GMaterial m_material = null;
	private Transform m_tmCache = null;
	private Camera m_camera = null;
    private float m_fWidth = 1;

    public GMaterial material
    {
        get
        {
            // The GMaterial is found lazily on this object, and one is added if none exists.
            if (null == m_material)
            {
				if(null == (m_material = gameObject.GetComponent<GMaterial>()))
				{
                	m_material = gameObject.AddComponent<GMaterial>();
				}
            }
            return m_material;
        }

        set
        {
            m_material = value;
        }
    }

    public float width { set { m_fWidth = value; } }

	// Use this for initialization
	void Start () 
	{
		m_tmCache = transform;
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(null == m_camera && null != Camera.main)
		{
			m_camera = Camera.main;
		}
		material.lineWidth = _GetDistancePixel(m_fWidth);
	}

	float _GetDistancePixel(float fWidth)
	{
		if(null == m_camera)
			return 1;
		float ratio = (m_tmCache.position - m_camera.transform.position).magnitude;
		// Approximates world units per pixel as distance * FOV in radians / 2 / Screen.width.
		// Dividing by lossyScale.x converts that to the object's local units.
		return fWidth * ratio * m_camera.fieldOfView * Mathf.Deg2Rad / 2 / Screen.width / m_tmCache.lossyScale.x;
	}
}
