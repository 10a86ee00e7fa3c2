/*
 * Keeps one TCP connection and turns its incoming byte stream into length-prefixed packets.
 * Connect records the endpoint, connects, and starts a receive loop in which each completed read
 * is appended to a shared byte list and then parsed, with each complete packet handed to the
 * callback set through recvCB. Disconnect clears the endpoint, closes and replaces the socket, and
 * empties the list. Sends are started and not awaited.
 */
using System ;
using System.Collections.Generic ;
using UnityEngine ;

using System.Net ;
using System.Net.Sockets ;

// =======================================================================
public class GTcpSocket : MonoBehaviour {
// =======================================================================

public delegate void OnRecvSuccessFunc(byte[] buffer, int nLength) ;
private int m_nPort ;
private string m_strIP = string.Empty ;
private OnRecvSuccessFunc m_func ;

private Socket m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) ;
private byte[] m_recvBuffer = new byte[1024] ;
/// <summary>
/// Bytes received but not yet consumed as whole packets; filled and parsed on the receive
/// callback's thread.
/// </summary>
private GList<byte> m_listBuffer = new GList<byte>() ;
private bool m_IsConnected = false ;

// ==================================================
public bool connected { get { 
    // Both must hold, so a failed Connect or a Disconnect reads as not connected through the
    // cleared flag.
    return m_socket.Connected && m_IsConnected ; 
} }

public GList<byte> listBuffer { get { return m_listBuffer; } }
public OnRecvSuccessFunc recvCB { set { m_func = value; } }

// ==================================================
public bool Equal(string strIP, int nPort) {
    if(m_strIP == strIP && m_nPort == nPort) {
        return true ;
    }

    return false ;
}

// ==================================================
public void Connect(string strIP, int nPort) {

    m_strIP = strIP ;
    m_nPort = nPort ;

    m_IsConnected = true ;


    try {
        IPAddress[] ips = Dns.GetHostAddresses(strIP) ;
        // Only the first resolved address is tried.
        m_socket.Connect(ips[0], nPort) ;
    } catch (SocketException) {
        // A refused or unresolved host leaves the socket unconnected, so nothing is received on it.
        m_IsConnected = false ;
        return ;
    }


    // Starts the receive chain; each completed receive re-arms it after parsing.
    m_socket.BeginReceive(m_recvBuffer, 0, m_recvBuffer.Length, SocketFlags.None, new AsyncCallback(_OnRecvPacketCB), null) ;
}

// ==================================================
public void Disconnect() {

    m_strIP = string.Empty ;
    m_nPort = 0 ;

    m_IsConnected = false ;

    // A disconnected socket can't Connect again (only asynchronously, elsewhere), so a fresh one is made.
    m_socket.Close() ;
    m_socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp) ;
    m_listBuffer.Clear() ;
}

// ==================================================
public void SendPacket(byte[] data) {

    SocketAsyncEventArgs saea = new SocketAsyncEventArgs() ;
    saea.SetBuffer(data, 0, data.Length) ;
    
    // Returns without waiting for the send to complete.
    m_socket.SendAsync(saea) ;
}

// ==================================================
private void _OnRecvPacketCB(IAsyncResult AR) {

    int nRecv = 0 ;
    // A receive still pending at Disconnect ends with an error on this thread; it counts as closed.
    try { nRecv = m_socket.EndReceive(AR) ; } catch (Exception) { }
    // Zero bytes means the peer closed; returning without calling BeginReceive again ends the
    // loop.
    if(0 >= nRecv) return ;

    m_listBuffer.AddRange(m_recvBuffer, nRecv) ;

    // packet protocol를 처리합니다.
    _OnRecvSuccess() ;

    m_socket.BeginReceive(m_recvBuffer, 0, m_recvBuffer.Length, SocketFlags.None, new AsyncCallback(_OnRecvPacketCB), null) ;
}

// ==================================================
private void _OnRecvSuccess() {

    while(4 <= m_listBuffer.Count) {

        // Each packet starts with a 4-byte length in the machine's byte order that counts only the
        // payload after it.
        int nPacketLength = BitConverter.ToInt32(m_listBuffer.buffer, 0) ;
        if(nPacketLength < 0) {
            m_listBuffer.Clear() ;
            break ;
        }

        // For example, with 10 bytes buffered and a length of 4, 4 <= 6, so the callback runs, 8
        // bytes are removed, and the 2 left wait for more data.
        if(nPacketLength <= m_listBuffer.Count - 4) {

            // decode OK !!!!
            if(m_func != null) { m_func(m_listBuffer.buffer, nPacketLength) ; }

            m_listBuffer.RemoveAtRange(0, 4 + nPacketLength) ;
        }else break ;
    }
}

// =======================================================================
}
