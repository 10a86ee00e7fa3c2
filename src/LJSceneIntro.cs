/*
 * Starts the intro scene. It sets the UI resource path, shows the intro UI and creates the loading
 * object. After 0.02 seconds it applies quality, screen and frame-rate settings and starts the
 * licence, ad, Facebook and notification managers. Update waits until the loading object compares
 * equal to null and the intro fade tween has stopped. It then plays the second fade and disables
 * itself, so this check runs only until it first succeeds.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;


public class LJSceneIntro : MonoBehaviour {
	LJLoading	m_loading;

	void	Start() {
		GSingletonMono<GUIManager>.Inst.resPath	= "UI/Prefabs";
		GSingletonMono<GUIManager>.Inst.GetLoad<LJUIIntro>( "UI/Prefabs" ).Show( true, GUIBase.E_SHOW_TYPE.Destroy );

		m_loading	= LJLoading.Create();

		// Invoke calls OnInit by its name, so renaming that method breaks this call.
		Invoke( "OnInit", 0.02f );
	}

	void	OnInit() {
		QualitySettings.SetQualityLevel( 3 );
		QualitySettings.blendWeights	= BlendWeights.FourBones;
		QualitySettings.antiAliasing	= 0;

		// Android
		if( RuntimePlatform.Android	== Application.platform ||
			RuntimePlatform.IPhonePlayer == Application.platform
			) {
			Screen.fullScreen		= true;
			Application.targetFrameRate	= 60;
		}
		// Other
		else {
			Screen.fullScreen		= false;
			Application.targetFrameRate	= -1;
		}

		// LVL
		GLVLCheckManager.Create( NPSettings.Billing.Android.PublicKey, "LVL/classes_jar" );

		GSingletonMono<GIgawManager>.Inst.enabled		= true;
		GSingletonMono<LJAdsManager>.Inst.Init();
		GSingletonMono<GFaceBookManager>.Inst.enabled	= true;

		GSingletonMono<GVBNotificationManager>.Inst.RegisterNotificationTypes( NotificationType.Alert );
	}

	void	Update() {
		if( null			== m_loading &&
			false			== GSingletonMono<GUIManager>.Inst.Get<LJUIIntro>().m_tweenAlpha.enabled
		) {
			GSingletonMono<GUIManager>.Inst.Get<LJUIIntro>().m_taltevikTweenAlpha.enabled	= true;
			GSingletonMono<GUIManager>.Inst.Get<LJUIIntro>().m_taltevikTweenAlpha.PlayForward();

			enabled	= false;

		}
	}
}
