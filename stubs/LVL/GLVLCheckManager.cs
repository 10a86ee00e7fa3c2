// Stand-in for the Google Play Licence Verification Library (Android, not available here): the check always refuses, so paid shop items stay disabled.
using System.Collections;

public class GLVLCheckManager : GSingletonMono<GLVLCheckManager>
{
	public delegate void func(bool error);

	public bool isEnabled
	{
		get { return false; }
	}

	public bool check { get; set; }

	public static void Create(string publicKey, string jarResource)
	{
		Inst.check = true;
	}

	// The answer comes a frame later, as the licence server's would: always an error (refused).
	public void Process(func cb)
	{
		StartCoroutine(_Refuse(cb));
	}

	IEnumerator _Refuse(func cb)
	{
		yield return null;
		UnityEngine.Debug.Log("[LVL] licence refused");
		if (null != cb) cb(true);
	}
}
