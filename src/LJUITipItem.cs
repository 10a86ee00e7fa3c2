using UnityEngine;

/// <summary>
/// LJUITip.Awake finds this component by type, and every handler here is empty.
/// </summary>
public class LJUITipItem : MonoBehaviour
{
	//=============================================
	// public variables
	//=============================================

	public void Awake()
	{
	}

	public void PlayReverse()
	{
	}

	public void OnClickSelect()
	{
	}

	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
