/*
 * Draws a debug gizmo; it also runs in the editor. For the FrustumRect type, Update finds where
 * the main camera's four screen-corner rays, cast from this object's position and rotation, hit
 * the horizontal plane y = DISTANCE.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("Soltevo/Debug/Gizmo")]
public class GGizmo : MonoBehaviour
{
	public enum E_TYPE
	{
		Sphere,Cube,Frustum,SphereFill,Line,FrustumRect,Total,
	}
	public enum E_Rect
	{
		TopLeft,TopRight,BottomLeft,BottomRight,Total
	}
	public float				DISTANCE = 0.0f;
	public float				RADIUS = 2.0f;
	public E_TYPE				TYPE = E_TYPE.Sphere;
	public Color				COLOR = Color.green;
	public string				TEXT = string.Empty;

	Vector3[]					m_vPlaneRect = new Vector3[4];
	Vector2						m_ptScreenSize = Vector2.zero;

	Color			m_colorSelect;
	bool			m_IsSelectColor = false;
	float			m_fDistance = 0.0f;

	public Color colorSelect
	{
		set
		{
			// Setting the base colour turns the selection colour off instead of storing it.
			if (COLOR == value) m_IsSelectColor = false;
			else
			{
				m_colorSelect = value;
				m_IsSelectColor = true;
			}
		}
	}

	public void Update()
	{
		if (TYPE != E_TYPE.FrustumRect)
			return;

		Vector3 vPos = Camera.main.transform.position;
		Quaternion qRot = Camera.main.transform.rotation;
		// The main camera is moved to this object for the ray casts and restored at the end of
		// Update.
		Camera.main.transform.position = transform.position;
		Camera.main.transform.rotation = transform.rotation;

		m_ptScreenSize.x = Screen.width;
		m_ptScreenSize.y = Screen.height;
		m_fDistance = DISTANCE;

		float fNear = Camera.main.nearClipPlane;
		// Screen y grows upward, so (0, height) is the top-left corner.
		Ray ray3 = Camera.main.ScreenPointToRay(new Vector3(0, m_ptScreenSize.y, fNear));
		Ray ray4 = Camera.main.ScreenPointToRay(new Vector3(m_ptScreenSize.x, m_ptScreenSize.y, fNear));
		Ray ray0 = Camera.main.ScreenPointToRay(new Vector3(0, 0, fNear));
		Ray ray1 = Camera.main.ScreenPointToRay(new Vector3(m_ptScreenSize.x, 0, fNear));

		// Ray parameter for y = DISTANCE: origin y 10, direction y -0.5 and DISTANCE 0 give (10 -
		// 0) / 0.5 = 20.
		m_vPlaneRect[(int)E_Rect.TopLeft] = ray3.GetPoint((ray3.origin.y - m_fDistance) / -ray3.direction.y);
		m_vPlaneRect[(int)E_Rect.TopRight] = ray4.GetPoint((ray4.origin.y - m_fDistance) / -ray4.direction.y);
		m_vPlaneRect[(int)E_Rect.BottomLeft] = ray0.GetPoint((ray0.origin.y - m_fDistance) / -ray0.direction.y);
		m_vPlaneRect[(int)E_Rect.BottomRight] = ray1.GetPoint((ray1.origin.y - m_fDistance) / -ray1.direction.y);

		// Sets y exactly to the plane height, removing floating-point drift from the ray maths.
		for(int i = 0; i < m_vPlaneRect.Length; ++i)
			m_vPlaneRect[i].y = m_fDistance;

		Camera.main.transform.position = vPos;
		Camera.main.transform.rotation = qRot;
	}
}
