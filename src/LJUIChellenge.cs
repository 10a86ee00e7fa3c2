/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class LJUIChellenge : MonoBehaviour 
{
	void Start () 
	{
	
	}

	void Update () 
	{
	
	}
}
