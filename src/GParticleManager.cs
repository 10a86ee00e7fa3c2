/*
 * Plays pooled particle effects and hands them back to the pool once they stop. Add takes an
 * instance from GGameObjectPoolManager under the given parent or this manager and resets its local
 * transform. It then restarts every ParticleSystem beneath it. Update polls each tracked S_Data
 * and returns finished ones under this manager's transform.
 */
using System.Collections.Generic;
using UnityEngine;

public class GParticleManager : GSingletonMono<GParticleManager>
{
	private GGameObjectPoolManager	m_pool = new GGameObjectPoolManager();

	public class S_Data
	{
		public GameObject	go;
		public ParticleSystem[] ps;
		public float[] 		fTime;
		public float[] 		fCheck;
		
		public bool	isPlaying
		{
			// True while inactive, or when a looping system comes before the first playing one.
			// That first playing system alone decides. While its time stays approximately
			// unchanged, fCheck grows by deltaTime, and at startDelay + 3 the effect counts as
			// finished; with startDelay 0 that is three seconds of stalled frames. With no playing
			// system it returns false.
			get
			{
				if(go.activeSelf == false)
				{
					return true;
				}

				float fTimeDelta = Time.deltaTime;
				for (int i = 0; i < ps.Length; i++)
				{
					if (ps[i].loop == true)
					{
						return true;
					}
					if (ps[i].isPlaying == true)
					{
						if (Mathf.Approximately(fTime[i], ps[i].time) == true)
						{
							fCheck[i] += fTimeDelta;
							if (ps[i].startDelay + 3.0f <= fCheck[i])
							{
								return false;
							}
						}
						else
						{
							fTime[i] = ps[i].time;
						}
						return true;
					}
				}
				return false;
			}
			set
			{
				// The assigned value is ignored: any assignment clears, rewinds and replays every
				// system and zeroes the stall counters.
				for(int n=0; n<ps.Length; n++)
				{
					fTime[n] = 0;
					fCheck[n] = 0;
					ps[n].Clear(false);
					ps[n].time = 0;
					ps[n].Play(false);
					ps[n].playOnAwake = true;
				}
			}
		}

		public void	Update(float fDeltaTime)
		{
			for(int n=0; n<ps.Length; n++)
			{
				ps[n].Simulate(fDeltaTime, false);
			}
		}
	};
	private List<S_Data>	m_listParticle = new List<S_Data>();
	
	void	Start()
	{
	}

	void	Update()
	{
		// Walks backwards so RemoveAt does not shift entries still to be visited; destroyed
		// objects are only dropped, finished ones also go back to the pool.
		int i = m_listParticle.Count;
		while(0 < i)
		{
			S_Data data = m_listParticle[--i];
			if(null == data.go)
			{
				m_listParticle.RemoveAt(i);
			}
			else if(data.isPlaying == false)
			{
				m_pool.Remove(data.go, transform);
				m_listParticle.RemoveAt(i);
			}
		}
	}

	public void Release()
	{
		m_listParticle.Clear();
		m_pool.Destroy();
	}
	
	public S_Data Add(string strResID, Transform tmParent)
	{
		GameObject go = m_pool.Add(strResID, false, (null == tmParent) ? transform : tmParent);
		if(null == go)
		{
			return null;
		}

		S_Data data = new S_Data();
		data.go = go;
		// The pooled object is still inactive here, so inactive children must be included.
		data.ps = go.GetComponentsInChildren<ParticleSystem>(true);
		data.fTime = new float[data.ps.Length];
		data.fCheck = new float[data.ps.Length];

		data.go.transform.localPosition = Vector3.zero;
		data.go.transform.localRotation = Quaternion.identity;
		data.go.transform.localScale = Vector3.one;

		m_listParticle.Add(data);

		data.go.SetActive(true);
		data.isPlaying = true;
		
		return data;
	}
	
	public void Remove(S_Data stData)
	{
		if(stData == null)
		{
			return;
		}

		m_pool.Remove(stData.go, transform);
		m_listParticle.Remove(stData);
	}
}
