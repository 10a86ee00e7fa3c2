/*
 * Pools GHttpPeer components on child objects and drives them from Update: Create reuses a free
 * peer or makes one, Add queues it to be sent one at a time, AddASync starts it at once alongside
 * others, and a peer whose recv is set is reset and returned to the free list.
 */
using System.Collections.Generic;
using UnityEngine;

public class GHttpManager : GSingletonMono<GHttpManager> 
{
	private		List<GHttpPeer>		m_listFree			= new List<GHttpPeer>();
	private		List<GHttpPeer>		m_listReq			= new List<GHttpPeer>();
	private		List<GHttpPeer>		m_listWait			= new List<GHttpPeer>();

	void Start()
	{
	}

	void Update()
	{
		// Only the head of the queue is serviced, so queued requests run strictly in order;
		// connect stays false until the head peer has a live request.
		if(0 < m_listReq.Count) {
			GHttpPeer peer = m_listReq[0];
			if (false == peer.connect) {
				peer.Connect();
			} else {
				// 수신 처리 완료.
				if (true == peer.recv) {
					peer.Reset();
					m_listFree.Add(peer);
					m_listReq.RemoveAt(0);
				}
			}
		}
		
		if(0 < m_listWait.Count) {
			int nCount = m_listWait.Count;
			// Counting down lets RemoveAt drop the current peer without skipping the ones still to
			// visit.
			while (0 < nCount) {
				GHttpPeer peer = m_listWait[--nCount];
				// A failed attempt with tries left drops its request; resent here as the queue does.
				if (false == peer.connect) {
					peer.Connect();
				} else if (true == peer.recv){
					peer.Reset();
					m_listFree.Add(peer);
					m_listWait.RemoveAt(nCount);
				}
			}
		}
	}

	void OnDestroy()
	{
		// Moves every pending peer to the free list first, so all of them are destroyed below.
		Reset();

		if (0 < m_listFree.Count) {
			for (int i = 0; i < m_listFree.Count; ++i) {
				Destroy(m_listFree[i].gameObject);
			}
			m_listFree.Clear();
		}
	}

	void OnFailedCB()
	{
	}

	// 초기화.
	public void Reset()
	{
		if(0 < m_listReq.Count) {
			for (int i = 0; i < m_listReq.Count; ++i) {
				m_listReq[i].Reset();
				m_listFree.Add(m_listReq[i]);
			}
			m_listReq.Clear();
		}

		if(0 < m_listWait.Count) {
			for (int i = 0; i < m_listWait.Count; ++i) {
				m_listWait[i].Reset();
				m_listFree.Add(m_listWait[i]);
			}
			m_listWait.Clear();
		}
	}

	// 리퀘스트 할 HTTP 포인터 추가
	public void Add(GHttpPeer peer)
	{
		m_listReq.Add(peer);
	}

	// 리퀘스트 할 HTTP 포인터 추가 ( 비동기 )
	public void AddASync(GHttpPeer peer)
	{
		peer.Connect();
		m_listWait.Add(peer);
	}

	// 새 GHttpPeer 생성 혹은 반환
	// 추가 GHttpManager.Add()
	public GHttpPeer Create()
	{
		GHttpPeer peer = null;
		if(0 < m_listFree.Count) {
			// Takes the last free peer so the removal shifts no other elements.
			int nCount = m_listFree.Count - 1;
			peer = m_listFree[nCount];
			m_listFree.RemoveAt(nCount);
		} else {
			GameObject child = new GameObject("peer");
			child.transform.parent = this.transform;
			child.SetActive(true);
			
			peer = child.AddComponent<GHttpPeer>();
		}
		return peer;
	}
}
