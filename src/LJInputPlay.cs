/*
 * Turns a press, refined by the first drag into a swipe direction, into one stage action: a down
 * swipe tries the booster item and jumps only if none was used, any other gesture jumps.
 */
using UnityEngine;

public class LJInputPlay : GInput
{
	public enum E_TYPE
	{
		Press,
		Left,
		Right,
		Up,
		Down,

		Total,
	}
	
	int m_nFrameCount;
	
	E_TYPE m_eType = E_TYPE.Total;

	void Update()
	{
		// Acts from two frames after the press, leaving OnDrag time to classify; tutorial play
		// suspends it.
		if (GSingletonMono< LJTutorialManager >.Inst.play || (m_nFrameCount >= Time.frameCount))
			return;

		if (m_eType != E_TYPE.Total)
		{
			switch (m_eType)
			{
			case E_TYPE.Down:
				if(!GSingletonMono<GUIManager>.Inst.Get<LJUIIngame>().uiBoosterItem.UseItem())
					GSingletonMono<LJStageManager>.Inst.Jump();
				break;

			default:
				GSingletonMono<LJStageManager>.Inst.Jump();
				break;
			}

			m_eType = E_TYPE.Total;
			// int.MaxValue blocks further actions until the next press.
			m_nFrameCount = int.MaxValue;
		}
	}

	public override void OnPress(Vector3 pos)
	{
		m_eType = E_TYPE.Press;
		m_nFrameCount = Time.frameCount + 1;
	}

	public override void OnDrag(Vector3 pos, Vector2 delta)
	{
		if(m_eType != E_TYPE.Press)
			return;
		
		// Equal magnitudes count as horizontal; zero delta.x gives Left.
		if (Mathf.Abs(delta.x) < Mathf.Abs(delta.y))
		{
			if (0.0f < delta.y)
				m_eType = E_TYPE.Up;
			else
				m_eType = E_TYPE.Down;
		}
		else
		{
			if (0.0f < delta.x)
				m_eType = E_TYPE.Right;
			else
				m_eType = E_TYPE.Left;
		}
	}
}
