/*
 * Pools GSound objects by resource ID, reusing inactive ones before loading a new clip. Add asks
 * _GetSound for an idle sound, then sets its loop and delay and activates it, which makes GSound
 * reconfigure and replay. Finished or stopped pooled sounds come back through Remove, which only
 * deactivates them, so they stay in their list for reuse. Release destroys them all.
 */
using UnityEngine;
using System.Collections.Generic;

public class GSoundManager : GSingletonMono<GSoundManager> 
{
	// 해시 리스트
	private Dictionary<string, List<GSound>> m_hashList = new Dictionary<string, List<GSound>>();

	#region Member Functions

	public void Release()
	{
		if (0 < m_hashList.Count)
		{
			foreach (KeyValuePair<string, List<GSound>> data in m_hashList)
			{
				// Each pooled GameObject is destroyed and every list emptied, so later Add calls
				// load clips afresh.
				for (int i = 0, iMax = data.Value.Count; i < iMax; i++)
				{
					Object.Destroy(data.Value[i].gameObject);
				}
				data.Value.Clear();
			}

			m_hashList.Clear();
		}
	}

	public void Stop()
	{
		if (0 < m_hashList.Count)
		{
			foreach (KeyValuePair<string, List<GSound>> data in m_hashList)
			{
				for (int i = 0, iMax = data.Value.Count; i < iMax; i++)
				{
					// Active sounds go through GSound.Destroy, which stops them and, since they
					// carry an id, passes them to Remove to be deactivated.
					if (data.Value[i].gameObject.activeSelf)
						data.Value[i].Destroy();
				}
			}
		}
	}

	// SFX 추가
	public GSound	Add(string	strResID,			// 리소스 ID
						bool 	IsLoop = false, 			// 루핑?
						Transform	tmParent = null,		// 부모 위치
						float 	fDelay = 0f				// 딜레이
						)
	{
		if (string.IsNullOrEmpty(strResID))
			return null;

		// ---------------------------
		// 자원 취득
		GSound sound = _GetSound(strResID, IsLoop, tmParent, fDelay);

		if (null != sound)
		{
			// These are set before activation so OnEnable copies LOOP into the AudioSource;
			// otherwise a reused sound keeps its previous settings.
			sound.LOOP			= IsLoop;
			sound.START_DELAY	= fDelay;
			sound.gameObject.SetActive(true);
		}

		return sound;
	}

	// 제거...
	public void	Remove(GSound sound)
	{
		if (null == sound)
			return;

		// Deactivation runs GSound.OnDisable, so the next activation applies its state again.
		sound.gameObject.SetActive(false);
	}

	// 자원 취득
	private GSound _GetSound(
						string		strResID,			// 리소스 ID
						bool 		IsLoop, 			// 루핑?
						Transform	tmParent,			// 붙일 객체
						float 		fDelay				// 딜레이
						)
	{
		List<GSound>	listSound = null;

		// --------------------------------
		// 같은 ID의 리스트가 있는지 검색
		if (false == m_hashList.TryGetValue(strResID, out listSound))
		{
			listSound = new List<GSound>();
			m_hashList.Add(strResID, listSound);
		}

		// --------------------------------
		// 리스트 뒤부터 검색
		int nCount = listSound.Count;
		// Walking backward lets RemoveAt drop destroyed entries, which compare equal to null,
		// without skipping any. The first inactive sound found is reused and moved to tmParent
		// when one is given.
		while (0 < nCount)
		{
			GSound	cached = listSound[--nCount];
			// 제거된 경우
			if (null == cached)
				listSound.RemoveAt(nCount);
			else if (false == cached.gameObject.activeSelf)
			{
				if (null != tmParent)
					cached.transform.position = tmParent.position;
				return cached;
			}
		}

		// -----------------------------------
		// 사용할 사운드가 없다면 새로 만든다.
		GSound sound = GSound.Create(
			Resources.Load(strResID) as AudioClip,	// 오디오 클립
			IsLoop,									// 루핑?
			tmParent,								// 붙일 객체
			fDelay									// 딜레이
			);

		if (null != sound)
		{
			// The id makes the sound pooled; it is parented under the manager and deactivated so
			// that Add's activation starts it.
			sound.id	= strResID;
			sound.transform.parent = transform;
			sound.gameObject.SetActive(false);
			listSound.Add(sound);
		}
		
		return sound;
	}
	#endregion
}
