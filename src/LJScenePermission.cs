/*
 * Checks the listed Android permissions at startup and either goes straight to the intro scene or
 * shows the permission panel. RequestPermission, reached through the public g_Inst set in Awake,
 * asks for the permissions after a short wait and moves on once the result arrives.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class LJScenePermission : MonoBehaviour
{
	private static readonly string[] PERMISSIONS = {
		"android.permission.WRITE_EXTERNAL_STORAGE",
		"android.permission.ACCESS_COARSE_LOCATION",
		"android.permission.GET_ACCOUNTS"
	};


	// Singleton
	public static LJScenePermission g_Inst = null;

	private void Start()
	{
		GSingletonMono<GUIManager>.Inst.resPath = "UI/Prefabs";
		GSingletonMono<GVBNotificationManager>.Inst.enableRemote = true;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		if( GSingletonMono<GPermissionManager>.Inst.HasPermission( PERMISSIONS ) ) {
			_NextScene();
		}
		else {
			LJLoading.Init();

			GSingletonMono<GUIManager>.Inst.GetLoad<LJUIPermission>("UI/Prefabs").Show( true, GUIBase.E_SHOW_TYPE.Destroy );
		}
	}

	private void Awake()
	{
		g_Inst = this;
	}

	private void _NextScene()
	{
		SceneManager.LoadScene( "SceneIntro" );
	}

	public void RequestPermission()
	{
		StartCoroutine( OnRequestPermission() );
	}

	public void OnPermissionCB( string result )
	{
		// The result string is not inspected, so the intro scene loads whether or not the
		// permissions were granted.
		_NextScene();
	}

	private IEnumerator OnRequestPermission()
	{
		yield return new WaitForSeconds( .1f );

		GSingletonMono<GPermissionManager>.Inst.RequestPermissions( PERMISSIONS, new GPermissionManager.func(OnPermissionCB) );
	}
}
