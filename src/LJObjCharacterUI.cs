/*
 * Shows a character model on UI screens, using one static object pool shared by every instance.
 * Create looks up the character's CSV row by ID and takes an inactive pooled instance under the
 * parent. It adds this component if it is missing, resets the transform and keeps only the first
 * child visible. It then sets the layer and activates the object. Last, it sets state, which fires
 * an animator trigger and plays that state's sound. OnDisable releases the sound, and Destroy
 * gives the object back to the pool.
 */
using UnityEngine;


public class LJObjCharacterUI : MonoBehaviour {
	/// <summary> E_STATE enum입니다. </summary>
	public enum E_STATE {
		Lobby,
		Shop,
		Result,

		Total
	}

	/// <summary>
	/// Created lazily on first access and shared by every character UI; the loading scene calls its
	/// Destroy before each load.
	/// </summary>
	static GGameObjectPoolManager	g_pool	= null;
	public static GGameObjectPoolManager	pool	{ get {
		if( null == g_pool ) {
			g_pool	= new GGameObjectPoolManager();
		}

		return g_pool;
	} }

	Animator	m_animator;		public Animator animator	{ get {
		if( null == m_animator ) {
			m_animator	= GetComponentInChildren<Animator>();
		}

		return m_animator;
	} }

	public LJCSVCharacter.S_Data	data	{ get; set; }
	GSound							m_sound;

	/// <summary>
	/// Write-only: each value fires the animator trigger of the same name and plays that state's
	/// sound from data, so data must be assigned first; Total and any other value do nothing.
	/// </summary>
	public E_STATE	state	{ set {
		switch( value ) {
		case E_STATE.Lobby:
			animator.SetTrigger( "Lobby" );
			m_sound	= GSingletonMono<GSoundManager>.Inst.Add( data.strSoundLobby );
			break;
		case E_STATE.Shop:
			animator.SetTrigger( "Shop" );
			m_sound	= GSingletonMono<GSoundManager>.Inst.Add( data.strSoundShop );
			break;
		case E_STATE.Result:
			animator.SetTrigger( "Result" );
			m_sound	= GSingletonMono<GSoundManager>.Inst.Add( data.strSoundResult );
			break;
		default:
			break;
		}
	} }

	void	OnDisable() {
		if( null != m_sound ) {
			// The sound manager may already be gone during teardown, so in that case only the
			// local reference is cleared.
			if( GSingletonMono<GSoundManager>.IsValid() ) {
				GSingletonMono<GSoundManager>.Inst.Remove( m_sound );
			}

			m_sound	= null;
		}
	}



	public static LJObjCharacterUI	Create( int nID, Transform tmParent, E_STATE eState ) {
		LJCSVCharacter.S_Data			stData		= GSingleton<LJCSVManager>.Inst.character.GetData( nID );
		GameObject						goFloor		= pool.Add( stData.strUIPrefab, false, tmParent );
		LJObjCharacterUI				obj			= null;

		if( null == goFloor ) {
			return	null;
		}

		if( null == ( obj = goFloor.GetComponent<LJObjCharacterUI>() ) ) {
			obj	= goFloor.AddComponent<LJObjCharacterUI>();
		}

		Transform	tm		= obj.transform;

		obj.data		= stData;
		tm.parent						= tmParent;
		tm.localPosition				= Vector3.zero;
		tm.localScale					= Vector3.one;
		tm.localRotation				= Quaternion.identity;

		// Only child 0 is left active; e.g. with three children, children 1 and 2 are hidden.
		for( int i = 0 ; i < tm.childCount ; i++ ) {
			Transform	tmChild	= tm.GetChild( i );

			if( 0 == i ) {
				tmChild.gameObject.SetActive( true );
			}
			else {
				tmChild.gameObject.SetActive( false );
			}
		}

		if( E_STATE.Lobby != eState ) {
			GCommon.SetLayer( goFloor, LayerMask.NameToLayer( "UI" ) );
		}
		else {
			GCommon.SetLayer( goFloor, LayerMask.NameToLayer( "UI" ) );
		}

		// 오픈.
		goFloor.SetActive( true );

		// Set last, after data is assigned and the object is active, because the setter reads the
		// sound names from data.
		obj.state	= eState;

		return	obj;
	}

	public static	void	Destroy( LJObjCharacterUI obj ) {
		if( null == obj ) {
			return;
		}

		// Hands the object back to the shared pool that Create took it from.
		pool.Remove( obj.gameObject, null );
	}
}
