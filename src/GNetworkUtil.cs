using UnityEngine;

/// <summary>
/// Connectivity check: the device is offline when Unity reports the internet as not reachable.
/// </summary>
public static class GNetworkUtil
{
    public enum E_CONNECTIVITY_STATUS
    {
        NotReachable,
        Reachable,
    }

    public static E_CONNECTIVITY_STATUS getConnectivityStatus()
    {
        if (NetworkReachability.NotReachable == Application.internetReachability)
            return E_CONNECTIVITY_STATUS.NotReachable;

        return E_CONNECTIVITY_STATUS.Reachable;
    }
}
