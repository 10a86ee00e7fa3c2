/*
 * Singleton MonoBehaviour with empty Start and Update hooks and no state.
 */
using UnityEngine;

public class LJNetworkManager : GSingletonMono<LJNetworkManager>
{
	void Start()
	{
    }
	
	void Update()
	{

	}
}
