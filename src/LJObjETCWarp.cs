/*
 * Warp pipe object whose pose is set inside the state setter. Begin places it two units above the
 * character's x under the camera background, plays a sound and slides it onto the configured begin
 * position over one second, then enters Wait. End places it at the configured end position under
 * the map, flipped 180 degrees. It then deactivates once it is 17 or more units from the camera.
 * The GFSM, advanced in Update, calls the On<State> handlers; Wait has none.
 */
using UnityEngine;

public class LJObjETCWarp : MonoBehaviour
{
	private Transform m_tmCache = null;
	public Transform tmCache
	{
		get
		{
			if (null == m_tmCache)
			{
				m_tmCache = transform;
			}
			return m_tmCache;
		}
	}
	public enum E_STATE
	{
		Begin,
		End,
		Wait,
		Total
	}
	private GFSM<E_STATE> m_fsm = null;
	public GFSM<E_STATE> fsm
	{
		get
		{
			if (m_fsm == null)
			{
				m_fsm = new GFSM<E_STATE>();
				m_fsm.AddState(this, E_STATE.Begin);
				m_fsm.AddState(this, E_STATE.End);
				m_fsm.AddState(this, E_STATE.Wait);
			}
			return m_fsm;
		}
	}
	public E_STATE state
	{
		get { return fsm.state; }
		set 
		{ 
			// The state is stored first; the pose for Begin or End is applied after it.
			fsm.state = value;
			switch (value)
			{
			case E_STATE.Begin:
				tmCache.parent = GSingletonMono<LJStageManager>.Inst.mapCamera.tmCacheBG;
				m_vTarget = LJConfig.WARP_PIPE_BEGIN_POS;
				m_vTarget.x = GSingletonMono<LJStageManager>.Inst.objChar.tmCache.position.x;				
				// Start two units above the target so the Begin update slides it down.
				tmCache.localPosition = m_vTarget + Vector3.up * 2;
				tmCache.localRotation = Quaternion.Euler(new Vector3(0f,0f,0f));
				break;
			case E_STATE.End:
				tmCache.localPosition = LJConfig.WARP_PIPE_END_POS;
				// The local position is assigned before reparenting, so it is applied relative to
				// the previous parent.
				tmCache.parent = GSingletonMono<LJMap>.Inst.tmCache;
				m_vTarget = tmCache.localPosition +  Vector3.down * 4f;
				tmCache.localRotation = Quaternion.Euler(new Vector3(0f,0f,-180f));
				break;
			}
		}
	}
	
	private float m_fTime = 0f;
	private Vector3 m_vTarget = Vector3.zero;
	/************************************************************************/
	/*    Function Unity                                                    */
	/************************************************************************/
	void Update()
	{
		fsm.Update();
	}
	void OnBeginEnter()
	{
		m_fTime = 0f;
		if (false == string.IsNullOrEmpty("Audio/SFX/LJ_sfx_warf"))
		{
			GSingletonMono<GSoundManager>.Inst.Add("Audio/SFX/LJ_sfx_warf");
		}
	}
	void OnBeginUpdate()
	{
		float fDeltaTime = Time.deltaTime * GSingletonMono<LJStageManager>.Inst.timeSacle;
		m_fTime += fDeltaTime;
		
		float fClamp = Mathf.Clamp01(m_fTime / 1f);
		// Lerps from the current position with a growing t, so it eases in; t reaches 1 after one
		// second of scaled time and lands exactly on the target. m_tmCache is already filled
		// because the Begin setter read tmCache.
		m_tmCache.localPosition = Vector3.Lerp(m_tmCache.localPosition, m_vTarget, fClamp);
		if (1 <= fClamp)
		{
			state = E_STATE.Wait;
		}
	}
	void OnEndUpdate()
	{
		// Distance between the camera's and this object's local positions; 17 or more deactivates
		// it.
		float fDist = (GSingletonMono<LJStageManager>.Inst.mapCamera.tmCache.localPosition - tmCache.localPosition).magnitude;
		if (17f <= fDist)
		{
			gameObject.SetActive(false);
		}
	}
}
