/*
 * Pools GameObject instances. GGameObjectPool hands out copies of one template, reusing inactive
 * ones from its free queue before instantiating, and tracks handed-out copies in m_listAlloc until
 * they come back. GGameObjectPoolManager keeps one pool and one cached template per key, loading
 * templates with Resources.Load or taking them as passed. It tags each instance with a GPoolID
 * holding that key so Remove can find the pool again. Destroy on either class destroys every
 * instance, whether handed out or free.
 */
using System.Collections.Generic;
using UnityEngine;

public class	GGameObjectPool
{
	private List<GameObject>	m_listAlloc;
	private Queue<GameObject>	m_queueFree;
	
	public GGameObjectPool()
	{
		m_listAlloc = new List<GameObject>();
		m_queueFree = new Queue<GameObject>();
	}
	
	public void Destroy()
	{
		while (0 < m_listAlloc.Count)
		{
			GameObject go = m_listAlloc[0];
			// 게임종료시점에서는 Destroy 에서 넘어오는 경우가 있는 관계로 체크 필수
			if( null != go )
			{
				Object.Destroy(go);
			}
			m_listAlloc.RemoveAt(0);
		}
		while (0 < m_queueFree.Count)
		{
			GameObject go = m_queueFree.Dequeue();
			// 게임종료시점에서는 Destroy 에서 넘어오는 경우가 있는 관계로 체크 필수
			if(null == go)
			{
				continue;
			}
			Object.Destroy(go);
		}
	}
	
	/// <summary>
	/// Drops destroyed entries from the front of the free queue and returns true only when a live
	/// instance waits there, so _AddObject can dequeue it directly.
	/// </summary>
	public bool IsEmptyFree()
	{
		while(0 < m_queueFree.Count)
		{
			GameObject go = m_queueFree.Peek();
			// 게임종료시점에서는 Destroy 에서 넘어오는 경우가 있는 관계로 체크 필수
			if(null == go)
			{
				m_queueFree.Dequeue();
			}
			else
			{
				return true;
			}
		}
		return false;
	}
	
	public GameObject Add(Object obj, bool IsShow, Transform tmParent)
	{
		return _AddObject(obj, IsShow, tmParent, true);
	}
	
	public GameObject Add(bool IsShow, Transform tmParent)
	{
		return _AddObject(null, IsShow, tmParent, true);
	}
	
	public void Remove(GameObject go)
	{
		_Remove(go, null, false);
	}
	
	public void Remove(GameObject go, Transform tmParent)
	{
		_Remove(go, tmParent, true);
	}
	
	/// <summary>
	/// A null template returns null even when free instances are queued; a null tmParent leaves the
	/// current parent as it is.
	/// </summary>
	private GameObject	_AddObject(Object obj, bool IsShow, Transform tmParent, bool IsParent)
	{
		if(null == obj)
		{
			return null;
		}

		GameObject go = null;
		if(IsEmptyFree() == true)
		{
			go = m_queueFree.Dequeue();
		}
		if(null == go)
		{
			go = Object.Instantiate(obj) as GameObject;
		}
		
		if(null != go)
		{
			if(IsParent == true && go.transform.parent != tmParent && null != tmParent)
			{
				go.transform.parent = tmParent;
			}
			
			go.SetActive(IsShow);
			m_listAlloc.Add(go);
		}
		
		return go;
	}
	
	/// <summary>
	/// With IsParent true a null tmParent moves the instance to the scene root; an inactive
	/// tmParent is briefly activated around the reparenting and then deactivated again.
	/// </summary>
	private void _Remove(GameObject go, Transform tmParent, bool IsParent)
	{
		if(null == go)
		{
			return;
		}

		if(IsParent == true && null != go && go.transform.parent != tmParent)
		{
			if(null != tmParent && tmParent.gameObject.activeSelf == false)
			{
				tmParent.gameObject.SetActive(true);
				go.transform.parent = tmParent;
				tmParent.gameObject.SetActive(false);
			}
			else
			{
				go.transform.parent = tmParent;
			}
		}
		go.SetActive(false);
		
		// Only instances this pool handed out are queued, so a second Remove of the same instance,
		// or one from another pool, queues nothing.
		if(m_listAlloc.Remove(go) == true)
		{
			m_queueFree.Enqueue(go);
		}
	}
}
public class	GGameObjectPoolManager
{
	/// <summary>
	/// Both tables share keys, either a resource path or a template's name.
	/// </summary>
	private Dictionary<string, GGameObjectPool>	m_hashPool;
	private Dictionary<string, Object>	m_hashObject;
	
	public GGameObjectPoolManager()
	{
		m_hashPool = new Dictionary<string, GGameObjectPool>();
		m_hashObject = new Dictionary<string, Object>();
	}
	
	public void Destroy()
	{
		if(0 < m_hashPool.Count)
		{
			foreach(KeyValuePair<string, GGameObjectPool> pair in m_hashPool)
			{
				pair.Value.Destroy();
			}
			m_hashPool.Clear();
		}
		m_hashObject.Clear();
	}
	
	public GameObject Add(Object objRes, bool IsShow, Transform tmParent)
	{
		// GGameObjectPool 생성
		GGameObjectPool pool = null;
		// Keys are taken from objRes.name, and the template passed in is what gets cached.
		if(m_hashPool.TryGetValue(objRes.name, out pool) == false)
		{
			pool = new GGameObjectPool();
			m_hashPool.Add(objRes.name, pool);
		}
		
		// Object 생성
		Object obj = null;
		if(m_hashObject.TryGetValue(objRes.name, out obj) == false)
		{
			if(null != (obj = objRes))
			{
				m_hashObject.Add(objRes.name, objRes);
			}
		}

		if(null == obj)
		{
			// Resource 불러오기 실패
		}
		
		// The pool leaves the instance inactive; IsShow is applied only after the GPoolID key is
		// set.
		GameObject go = pool.Add(obj, false, tmParent);
		if(null != go)
		{
			GPoolID res = go.GetComponent<GPoolID>();
			if(null == res)
			{
				res = go.AddComponent<GPoolID>();
			}
			res.id = objRes.name;
			go.SetActive(IsShow);
		}
		
		return go;
	}
	
	public GameObject Add(string strResID, bool IsShow, Transform tmParent)
	{
		if(string.IsNullOrEmpty(strResID) == true)
		{
			return null;
		}
		
		// GGameObjectPool 생성
		GGameObjectPool pool = null;
		if(m_hashPool.TryGetValue(strResID, out pool) == false)
		{
			pool = new GGameObjectPool();
			m_hashPool.Add(strResID, pool);
		}
		
		// Object 생성
		Object obj = null;
		if(m_hashObject.TryGetValue(strResID, out obj) == false)
		{
			// Only a successful load is cached, so a failed path is loaded again on the next Add
			// and pool.Add returns null for it.
			if(null != (obj = Resources.Load(strResID)))
			{
				m_hashObject.Add(strResID, obj);
			}
		}
		
		if(null == obj)
		{
			// Resource 불러오기 실패
		}
		
		GameObject go = pool.Add(obj, false, tmParent);
		if(null != go)
		{
			GPoolID res = go.GetComponent<GPoolID>();
			if(null == res)
			{
				res = go.AddComponent<GPoolID>();
			}
			res.id = strResID;
			go.SetActive(IsShow);
		}
		
		return go;
	}
	
	public void Remove(GameObject go, Transform tmParent)
	{
		if(null == go)
		{
			return;
		}

		GPoolID res = go.GetComponent<GPoolID>();
		GGameObjectPool pool = null;
		// Without a GPoolID the object's name is the key; an object with no matching pool is left
		// untouched.
		if(m_hashPool.TryGetValue((null != res) ? res.id : go.name, out pool) == true)
		{
			pool.Remove(go, tmParent);
		}
	}
}
public class GPoolID : MonoBehaviour
{
	public string id = string.Empty;
}
