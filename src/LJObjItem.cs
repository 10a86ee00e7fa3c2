/*
 * Base component for collectible map items. Create takes a pooled prefab, attaches the subclass
 * component matching the CSV item type, places it and activates it. GetItem plays the pickup sound
 * and disables colliders, which marks the item as collected. It then either plays a child
 * Animation, with Update destroying the item once it stops, or destroys at once. Otherwise Update
 * spins the item and slides it toward a target set through targetPos, delayMoving and rotateTime.
 * Destroy unlinks the item from its obstacle and also destroys any chained objItem.
 */
using UnityEngine;
using System.Collections;

public class LJObjItem : LJObject
{
	/// <summary>
	/// Handle of a running coroutine such as OnMagnet; OnDisable stops it so it does not outlive
	/// pooling.
	/// </summary>
	protected Coroutine m_coroutine = null;
	
	public LJCSVItemObject.S_Data data { get; set; }

	/// <summary>
	/// Item chained to this one; it is destroyed together with it.
	/// </summary>
	public LJObjItem objItem { get; set; }
	
	public override E_OBJ_TYPE objType { get { return E_OBJ_TYPE.Item; } }
	
	protected Animation m_animation = null;
	/// <summary>
	/// Cleared in Awake when no child Animation exists; the base GetItem then destroys at once.
	/// </summary>
	protected bool m_IsAniGetItem = true;

	protected bool m_IsMoving = false;

	LJObjObstacle m_objObstacle = null;
	public LJObjObstacle objObstacle
	{
		get { return m_objObstacle; }
		set
		{
			// Setting an obstacle adds this item to that obstacle's listItem; setting null removes
			// it from the current one's list.
			if (m_objObstacle != value)
			{
				if (null != value)
				{
					value.listItem.Add(this);
				}
				else
				{
					m_objObstacle.listItem.Remove(this);
				}
				m_objObstacle = value;
			}
		}
	}

	private Vector3 m_vTargetPos = Vector3.zero;
	public Vector3 targetPos
	{
		set
		{
			// Each assignment restarts the slide from the item's current position.
			m_vTargetPos = value;
			m_fTime = 0f;
			m_IsMoving = true;
		}
	}

	private float m_fDelayMoving = 0f;
	public float delayMoving
	{
		set { m_fDelayMoving = value; }
	}

	private float m_fRotateTime = 0f;
	public float rotateTime
	{
		set { m_fRotateTime = value; }
	}

	public bool isMoving
	{
		set { m_IsMoving = value; }
	}

	private bool m_IsEnabledCollider = true;
	/// <summary>
	/// Toggles every child collider together; false also signals that the item was collected.
	/// </summary>
	protected bool enabledCollider
	{
		get { return m_IsEnabledCollider; }
		set
		{
			if (null != m_collider)
			{
				for (int i = 0; i < m_collider.Length; ++i)
				{
					m_collider[i].enabled = value;
				}
			}
			m_IsEnabledCollider = value;
		}
	}

	private Collider[] m_collider = null;
	private float m_fTime = 0f;
	
	public override void Awake()
	{
		base.Awake();
		m_collider = GetComponentsInChildren<Collider>();

		if (null == (m_animation = GetComponentInChildren<Animation>()))
		{
			m_IsAniGetItem = false;
		}
	}
	public override void Update()
	{
		base.Update();
		// A collected item whose pickup animation has finished resets the animated child's scale
		// and returns to Destroy.
		if (false == enabledCollider && m_IsAniGetItem && false == m_animation.isPlaying)
		{
			m_animation.transform.localScale = Vector3.one;
			Destroy();
		}
		else
		{
			// Uses smoothDeltaTime, so stage time scaling does not affect items.
			float fDeltaTime = Time.smoothDeltaTime;
			if (0f < m_fRotateTime)
			{
				// Spins at -2000 degrees per second around y while rotateTime lasts.
				Vector3 vRot = new Vector3(0f, -2000f, 0f);
				tmCache.Rotate(vRot * Time.smoothDeltaTime);
				m_fRotateTime -= fDeltaTime;
			}

			if (true == m_IsMoving)
			{
				if (0f < m_fDelayMoving)
				{
					m_fDelayMoving -= fDeltaTime;
				}
				else
				{
					m_fTime += fDeltaTime;
					if (m_fTime >= 2f)
					{
						m_fTime = 2f;
						m_IsMoving = false;
					}
					// Each frame covers the fraction time / 2 of the remaining distance; e.g. at 1
					// s it moves half the way left, and at 2 s t is 1, so it snaps onto the target
					// and stops.
					tmCache.localPosition = Vector3.Lerp(tmCache.localPosition, m_vTargetPos, Mathf.Clamp01(m_fTime / 2f));
				}
			}
		}
	}

	public virtual void OnEnable()
	{
		enabledCollider = true;
		m_IsMoving = false;

		// Random items show exactly one child picked from 0 to childCount - 1, since the integer
		// Range excludes its maximum; all other children are hidden.
		if (true == data.IsRandom)
		{
			int nChildCount = tmCache.childCount;
			int nSelectChild = Random.Range(0, nChildCount);
			for (int i = 0; i < nChildCount; ++i)
			{
				tmCache.GetChild(i).gameObject.SetActive(nSelectChild == i ? true : false);
			}
		}
	}
	public virtual void OnDisable()
	{
		if (m_coroutine != null)
		{
			StopCoroutine(m_coroutine);
			m_coroutine = null;
		}
	}
	public virtual void GetItem()
	{
		GSingletonMono<GSoundManager>.Inst.Add(data.strSoundGetItem);
		enabledCollider = false;
		
		if (true == m_IsAniGetItem && null != m_animation)
		{	
			m_animation.Play();
		}
		else
		{
			Destroy();
		}
	}

	public override void Destroy()
	{
		// Clearing the obstacle first removes this item from that obstacle's listItem.
		objObstacle	= null;
		
		if (null != objItem)
		{
			objItem.Destroy();
			objItem = null;
		}
		base.Destroy();
	}
	protected IEnumerator OnMagnet()
	{
		float fTime = 0;
		// Slerps toward the character with t equal to elapsed time, so the pull tightens each
		// frame; it ends once more than 1 s has passed.
		while (1 >= fTime)
		{
			tmCache.position = Vector3.Slerp(tmCache.position, GSingletonMono<LJStageManager>.Inst.objChar.tmCache.position, Mathf.Clamp01(fTime));
			fTime += Time.smoothDeltaTime;
			
			yield return null;
		}
		m_coroutine = null;
	}
	protected bool _IsEnableGetItem()
	{
		// Pickup is allowed only while the character has no death type (Total) and is not in a
		// warp jump.
		if (LJObjChar.E_DEATH.Total == GSingletonMono<LJStageManager>.Inst.objChar.deathType && 
			LJObjChar.E_JUMP.Warp != GSingletonMono<LJStageManager>.Inst.objChar.jump)
		{
			return true;
		}
		return false;
	}
	public static LJObjItem Create(int nID, int nFloorID, Vector3 vPos, Vector3 vRot)
	{
		LJCSVItemObject.S_Data Tdata = GSingleton<LJCSVManager>.Inst.itemObject.GetData(nID);
		// A null from the pool makes Create return null.
		GameObject go = GSingletonMono<LJMap>.Inst.pool.Add(Tdata.strPrefab, false, GSingletonMono<LJMap>.Inst.tmCache);
		if (null == go)
		{
			return null;
		}
		
		LJObjItem script = null;
		switch (Tdata.eType)
		{
		case LJCSVItemObject.E_TYPE.Gold:
			{
				LJObjItemGold objItem = go.GetComponent<LJObjItemGold>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemGold>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.Jelly:
			{
				LJObjItemJelly objItem = go.GetComponent<LJObjItemJelly>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemJelly>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.SuperBox:
			{
				LJObjItemSuperBox objItem = go.GetComponent<LJObjItemSuperBox>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemSuperBox>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.Candy:
			{
				LJObjItemCandy objItem = go.GetComponent<LJObjItemCandy>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemCandy>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.SuperCandy:
			{
				LJObjItemSuperCandy objItem = go.GetComponent<LJObjItemSuperCandy>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemSuperCandy>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.GiftBox:
			{
				LJObjItemGiftBox objItem = go.GetComponent<LJObjItemGiftBox>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemGiftBox>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.SSuperBox:
			{
				LJObjItemSSuperBox objItem = go.GetComponent<LJObjItemSSuperBox>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemSSuperBox>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.ClearBox:
			{
				LJObjItemClearBox objItem = go.GetComponent<LJObjItemClearBox>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemClearBox>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.CreateCoin:
			{
				LJObjItemCreateCoin objItem = go.GetComponent<LJObjItemCreateCoin>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemCreateCoin>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.ObstacleToItem:
			{
				LJObjItemChangeItem objItem = go.GetComponent<LJObjItemChangeItem>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemChangeItem>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.Spring:
			{
				LJObjItemSpring objItem = go.GetComponent<LJObjItemSpring>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemSpring>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.Fruit:
			{
				LJObjItemFruit objItem = go.GetComponent<LJObjItemFruit>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemFruit>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.RandomBox:
			{
				LJObjItemRandomBox objItem = go.GetComponent<LJObjItemRandomBox>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemRandomBox>();
				}
				script = objItem;
			}
			break;
		case LJCSVItemObject.E_TYPE.Grave:
			{
				LJObjItemTomb objItem = go.GetComponent<LJObjItemTomb>();
				if (null == objItem)
				{
					objItem = go.AddComponent<LJObjItemTomb>();
				}
				script = objItem;
			}
			break;
		}
		// Item types without a case here fall back to the base LJObjItem component.
		if (null == script)
		{
			script = go.GetComponent<LJObjItem>();
			if (null == script)
			{
				script = go.AddComponent<LJObjItem>();
			}
		}
		
		GCommon.SetLayer(script.gameObject, LayerMask.NameToLayer("Item"));
		script.tmCache.localPosition = vPos;
		script.tmCache.localRotation = Quaternion.Euler(vRot);
		script.enabled = true;
		script.floorID = nFloorID;
		// data is set before activation because OnEnable reads data.IsRandom.
		script.data = Tdata;
		script.gameObject.SetActive(true);
		
		return script;
	}
}
