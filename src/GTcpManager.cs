using System.Collections.Generic;
using UnityEngine;

public class GTcpManager : GSingletonMono<GTcpManager> 
{ 
	// 소켓이 끊어짐 처리.
    public delegate void OnDisconnectFunc(GTcpSocket socket);
    private OnDisconnectFunc m_func = null;

	// 리스트.
	private List<GTcpSocket> m_listSocket = new List<GTcpSocket>();

	void OnEnable()
	{
		// First check after a minute, then every minute while enabled.
		InvokeRepeating("OnCheckAlive", 60.0f, 60.0f);
	}

	void OnDisable()
	{
		CancelInvoke("OnCheckAlive");
	}

	// 끊어진 것을 확인.
	void OnCheckAlive()
	{
		for (int i = 0, nCount = m_listSocket.Count; i < nCount; ++i) {
			// Only active sockets are pooled in use; inactive ones are free slots.
			if (m_listSocket[i].gameObject.activeSelf && !m_listSocket[i].connected) {
				if (null != m_func) {
					m_func(m_listSocket[i]);
				}
			}
		}
	}

	// 주어진 IP 와 포트를 이용해 컨넥트.
	public void Connect(string strIP, int nPort, GTcpSocket.OnRecvSuccessFunc callback)
	{
		// 소켓 얻어옴.
        GTcpSocket socket = _Get();

		// 성공 처리 세팅.
		socket.recvCB		= callback;

		// 접속 시도.
		socket.Connect(strIP, nPort);
	}

	// 주어진 IP 와 포트를 이용하는 소켓 종료.
	public void Disconnect(string strIP, int nPort)
	{
		GTcpSocket socket = _Find(strIP, nPort);
		if(null != socket) {
			socket.Disconnect();
			// Deactivating returns the socket to the pool used by _Get.
			socket.gameObject.SetActive(false);
		}
	}

	// 주어진 IP 와 포트를 이용해 아웃풋 패킷 보냄.
	public void SendPacket(string strIP, int nPort, byte[] data)
	{
		GTcpSocket socket = _Find(strIP, nPort);
		if(null != socket) {
			socket.SendPacket(data);
		}
	}

	// 주어진 소켓을 찾아 리턴함.
	private GTcpSocket _Find(string strIP, int nPort)
	{
		for(int i = 0, nCount = m_listSocket.Count; i < nCount; ++i) {
			if(m_listSocket[i].gameObject.activeSelf && m_listSocket[i].Equal(strIP, nPort)) {
				return m_listSocket[i];
			}
		}
		return null;
	}

	// 새로운 소켓을 얻음.
	private GTcpSocket _Get()
	{
		for(int i = 0, nCount = m_listSocket.Count; i < nCount; ++i) {
			GTcpSocket socket = m_listSocket[i];
			// Inactive sockets are reused before a new one is made.
			if(false == socket.gameObject.activeSelf) {
				socket.gameObject.SetActive(true);
				return socket;
			}
		}
		GTcpSocket newSocket = (new GameObject("Socket") {
			transform = { parent = gameObject.transform }
		}).AddComponent<GTcpSocket>();
		m_listSocket.Add(newSocket);
		return newSocket;
	}
}
