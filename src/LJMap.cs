/*
 * Builds and tracks the stacked floors of the play map: each floor's grounds, walls, items and
 * obstacles, kept per floor ID in one dictionary. LoadFloor walks the floor data upward from the
 * next unloaded floor and creates every floor whose first ground lies within 11 units of the map
 * camera, adding bonus items on chosen floors. RemoveObject and Reset send objects back to the
 * shared pool, and a floor's entry is dropped once it is empty. The floorNow setter picks the
 * ground speed from stage data, and Warp jumps the camera and character to a far floor, parking
 * the speed in groundSpeedWarp until the next floor change.
 */
using UnityEngine;
using System.Collections.Generic;



public class LJMap : GSingletonMono<LJMap>
{
	private Transform m_tmCache = null;

	public LJObjMapGround objGroundNow { get; set; }
	public LJCSVMap.S_Data dataMap { get; set; }
	[SerializeField] private GGameObjectPoolManager m_pool = null;

	[SerializeField] private LJMapObstacleToItem	m_obstacleToItem = null;
	[SerializeField] private LJMapChangeGround		m_changeGround = null;
	[SerializeField] private LJMapChangeItem		m_changeItem = null;
	
	/// <summary>
	/// Loaded floors keyed by floor ID; an entry exists only between LoadFloor creating it and its
	/// last object being removed or Reset clearing the map.
	/// </summary>
	private Dictionary<int, S_Floor>		m_hashFloor		= new Dictionary<int, S_Floor>();

	private GCryptValue<int> m_cvFloorNow = null;
	private GCryptValue<float> m_cvGroundSpeed = null;
	private GCryptValue<float> m_cvGroundSpeedWarp = null;

	/// <summary>
	/// The next floor ID LoadFloor will try to create, not the last one created, because it is
	/// incremented after each floor is built.
	/// </summary>
	private int m_nLoadedFloor = 0;
	/// <summary>
	/// How many floors fit in the 11-unit load radius, set on the first load; Warp starts loading
	/// this many floors below its target.
	/// </summary>
	private int m_nLoadFloorCount = 0;
	/// <summary>
	/// Camera offset from floor 1's ground, captured on the first load so Warp can place the camera
	/// the same way over any floor.
	/// </summary>
	private Vector3 m_vCameraLocalPos = Vector3.zero;


	/// <summary>
	/// Objects of one loaded floor, sorted into lists by object type.
	/// </summary>
	public class S_Floor
	{
		public List<LJObjMapGround>			listGround = new List<LJObjMapGround>();
		public List<LJObjMapWall>			listWall = new List<LJObjMapWall>();
		public List<LJObjItem>				listItem = new List<LJObjItem>();
		public List<LJObjObstacle>			listObstacle = new List<LJObjObstacle>();

		/// <summary>
		/// Ground, Wall and Item go to their own lists; every other object type is treated as an
		/// obstacle.
		/// </summary>
		public void Add(LJObject obj)
		{
			switch(obj.objType)
			{
			case LJObject.E_OBJ_TYPE.Ground: listGround.Add((LJObjMapGround)obj); break;
			case LJObject.E_OBJ_TYPE.Wall: listWall.Add((LJObjMapWall)obj); break;
			case LJObject.E_OBJ_TYPE.Item: listItem.Add((LJObjItem)obj); break;
			default: listObstacle.Add((LJObjObstacle)obj); break;
			}
		}

		/// <summary>
		/// Returns how many objects the floor still holds after the removal, so a caller can drop
		/// the floor once this reaches 0. A ground also loses its floor mark.
		/// </summary>
		public int Remove(LJObject obj)
		{
			switch(obj.objType)
			{
			case LJObject.E_OBJ_TYPE.Ground:
				LJObjMapGround mapGround = (LJObjMapGround)obj;
				mapGround.RemoveMark();
				listGround.Remove(mapGround);
			break;
			case LJObject.E_OBJ_TYPE.Wall: listWall.Remove((LJObjMapWall)obj); break;
			case LJObject.E_OBJ_TYPE.Item: listItem.Remove((LJObjItem)obj); break;
			default: listObstacle.Remove((LJObjObstacle)obj); break;
			}

			return listGround.Count + listWall.Count + listItem.Count + listObstacle.Count;
		}
	}


	#region get/set
	public Transform tmCache
	{
		get
		{
			if(null == m_tmCache)
			{
				m_tmCache = transform;
			}

			return m_tmCache;
		}
	}

	/// <summary>
	/// The live dictionary is returned, so callers see and can change the map's floors directly.
	/// </summary>
	public Dictionary<int, S_Floor> hashFloor
	{
		get { return m_hashFloor; }
	}

	/// <summary>
	/// Falls back to a newly constructed pool manager when none was assigned in the inspector.
	/// </summary>
	public GGameObjectPoolManager pool
	{
		get
		{
			if(null == m_pool)
			{
				m_pool = new GGameObjectPoolManager();
			}

			return m_pool;
		}
	}

	/// <summary>
	/// The three helper getters add their component on first use when none was assigned, always
	/// starting it disabled; their enabled flags later decide whether new objects get registered
	/// with them.
	/// </summary>
	public LJMapObstacleToItem obstacleToItem
	{
		get
		{
			if(null == m_obstacleToItem)
			{
				m_obstacleToItem = gameObject.AddComponent<LJMapObstacleToItem>();
				m_obstacleToItem.enabled = false;
			}

			return m_obstacleToItem;
		}
	}

	public LJMapChangeGround changeGround
	{
		get
		{
			if(null == m_changeGround)
			{
				m_changeGround = gameObject.AddComponent<LJMapChangeGround>();
				m_changeGround.enabled = false;
			}

			return m_changeGround;
		}
	}

	public LJMapChangeItem changeItem
	{
		get
		{
			if(null == m_changeItem)
			{
				m_changeItem = gameObject.AddComponent<LJMapChangeItem>();
				m_changeItem.enabled = false;
			}

			return m_changeItem;
		}
	}

	public int floorNow
	{
		get
		{ 
			if(null == m_cvFloorNow) { m_cvFloorNow = new GCryptValue<int>(); }
			return m_cvFloorNow.value; 
		}
		// Changing the floor first restores any speed that Warp parked, then scans the new floors
		// from the top down to just above the old one and takes the first nonzero ground speed.
		// Example: going from floor 5 to 8 checks 8, 7, then 6. The speed-up text shows only when
		// a running speed is raised. Setting the same or a lower floor runs no scan.
		set
		{
			if(null == m_cvFloorNow) { m_cvFloorNow = new GCryptValue<int>(); }

			if(m_cvFloorNow.value == value)
				return;

			// change ground speed
			if(!Mathf.Approximately(this.groundSpeedWarp, 0f))
			{
				this.groundSpeed = this.groundSpeedWarp;
				this.groundSpeedWarp = 0f;
			}

			for(int i = value; i > m_cvFloorNow.value; i--)
			{
				LJCSVMapStage.S_Data data = GSingleton<LJCSVManager>.Inst.mapStage.GetData(i);
				float fGroundSpeed = data.GetGroundSpeed(i, 0f);

				if(!Mathf.Approximately(fGroundSpeed, 0f))
				{
					if(!Mathf.Approximately(this.groundSpeed, 0f) && this.groundSpeed < fGroundSpeed)
					{
						GSingletonMono<GUIManager>.Inst.Get<LJUITextSpeedUp>().Show(true, GUIBase.E_SHOW_TYPE.Hide);
					}

					this.groundSpeed = fGroundSpeed;
					break;
				}
			}

			m_cvFloorNow.value = value;

			// update mode reward ui
			if(GSingletonMono<LJStageManager>.Inst.mode == LJStageManager.E_MODE.IcePage || 
				GSingletonMono<LJStageManager>.Inst.mode == LJStageManager.E_MODE.Memorial)
			{
				GSingletonMono<GUIManager>.Inst.Get<LJUIIngameModeReward>().ChangeReward();
			}

			// Floor 0 loads no background.
			if(0 < value) { GSingleton<LJCSVManager>.Inst.mapStage.LoadBG(value); }
		}
	}

	public float groundSpeed
	{
		get
		{ 
			if(null == m_cvGroundSpeed) { m_cvGroundSpeed = new GCryptValue<float>(); }
			return m_cvGroundSpeed.value; 
		}
		set
		{
			if(null == m_cvGroundSpeed) { m_cvGroundSpeed = new GCryptValue<float>(); }
			m_cvGroundSpeed.value = value;
		}
	}

	public float groundSpeedWarp
	{
		get
		{
			if(null == m_cvGroundSpeedWarp) { m_cvGroundSpeedWarp = new GCryptValue<float>(); }
			return m_cvGroundSpeedWarp.value;
		}
		set
		{
			if(null == m_cvGroundSpeedWarp) { m_cvGroundSpeedWarp = new GCryptValue<float>(); }
			m_cvGroundSpeedWarp.value = value;
		}
	}

	/// <summary>
	/// Same value as loadedFloor: the next floor to be created.
	/// </summary>
	public int loadedFloorID { get { return m_nLoadedFloor; } }

	/// <summary>
	/// Returns the first active obstacle found across the loaded floors, in dictionary enumeration
	/// order, or null when none is active.
	/// </summary>
	public GameObject obstacleTutorial
	{
		get
		{
			foreach(KeyValuePair<int, LJMap.S_Floor> floor in m_hashFloor)
			{
				for(int j=0, jMax=floor.Value.listObstacle.Count; j<jMax; j++)
				{
					if(floor.Value.listObstacle[j].gameObject.activeSelf)
					{
						return floor.Value.listObstacle[j].gameObject;
					}
				}
			}

			return null;
		}
	}
	#endregion

	#region process

	

	public int loadedFloor
	{
		get { return m_nLoadedFloor; }
	}

	/// <summary>
	/// Forces the helpers off even when they were assigned in the inspector in an enabled state.
	/// </summary>
	public override void Awake()
	{
		base.Awake();

		this.obstacleToItem.enabled = false;
		this.changeItem.enabled = false;
		this.changeGround.enabled = false;
	}

	/// <summary>
	/// Disables the map before clearing it, and destroys the pool only after Reset has returned
	/// every object to it.
	/// </summary>
	public void Release()
	{
		this.enabled = false;

		Reset();

		this.pool.Destroy();
	}

	/// <summary>
	/// Clears all map state and returns every loaded object to the pool under this transform.
	/// </summary>
	public void Reset()
	{
		GSingleton<LJCSVManager>.Inst.mapStage.Release();

		this.obstacleToItem.enabled = false;
		objGroundNow = null;
		// Speeds are zeroed after this line because the floorNow setter can copy a parked warp
		// speed into groundSpeed.
		floorNow = 0;
		groundSpeed = 0f;
		groundSpeedWarp = 0f;
		m_nLoadedFloor = 0;

		if(0 < m_hashFloor.Count)
		{
			foreach(KeyValuePair<int, S_Floor> floor in m_hashFloor)
			{
				for(int i=0, iMax=floor.Value.listGround.Count; i<iMax; i++)
				{
					if(null != floor.Value.listGround[i]) { this.pool.Remove(floor.Value.listGround[i].gameObject, tmCache); }
				}

				for(int i=0, iMax=floor.Value.listWall.Count; i<iMax; i++)
				{
					if(null != floor.Value.listWall[i]) { this.pool.Remove(floor.Value.listWall[i].gameObject, tmCache); }
				}

				for(int i=0, iMax=floor.Value.listItem.Count; i<iMax; i++)
				{
					if(null != floor.Value.listItem[i]) { this.pool.Remove(floor.Value.listItem[i].gameObject, tmCache); }
				}

				for(int i=0, iMax=floor.Value.listObstacle.Count; i<iMax; i++)
				{
					if(null != floor.Value.listObstacle[i]) { this.pool.Remove(floor.Value.listObstacle[i].gameObject, tmCache); }
				}
			}
			
			m_hashFloor.Clear();
		}
	}

	/// <summary>
	/// Picks the live ground on a loaded floor whose local position is nearest to vPos; on ties the
	/// earlier ground wins because the comparison is strict. Returns null when the floor is not
	/// loaded or has no grounds.
	/// </summary>
	public LJObjMapGround FindGround(int nFloorID, Vector3 vPos)
	{
		S_Floor floor = null;
		float fLastDist = float.MaxValue;
		int nSelGround = -1;

		if(m_hashFloor.TryGetValue(nFloorID, out floor))
		{
			for(int i = 0; i < floor.listGround.Count; i++)
			{
				Vector3 vSub = vPos - floor.listGround[i].tmCache.localPosition;
				float fDist = vSub.magnitude;

				if(fLastDist > fDist)
				{
					fLastDist = fDist;
					nSelGround = i;
				}
			}

			if(0 <= nSelGround)
			{
				return floor.listGround[nSelGround];
			}
		}

		return null;
	}

	/// <summary>
	/// Works from stage data, not live objects, so it also answers for floors that are not loaded.
	/// When the floor has no ground list, the stage offset alone is returned. The index is not
	/// range-checked.
	/// </summary>
	public Vector3 FindGroundPos(int nFloorID, int nSelGround)
	{
		LJCSVMapStage.S_Data mapFloor = GSingleton<LJCSVManager>.Inst.mapStage.GetData(nFloorID);
		LJCSVStage.S_Data data = mapFloor.GetData(nFloorID);

		if(null == data.listGround)
		{
			return (Vector3.zero + mapFloor.vPos);
		}
		else
		{
			return (data.listGround[nSelGround].vPos + mapFloor.vPos);
		}
	}

	/// <summary>
	/// Nearest data ground to vPos, with its index returned through nSelGround; an empty floor
	/// gives Vector3.zero and index -1.
	/// </summary>
	public Vector3 FindGroundPos(int nFloorID, Vector3 vPos, out int nSelGround)
	{
		LJCSVMapStage.S_Data mapFloor = GSingleton<LJCSVManager>.Inst.mapStage.GetData(nFloorID);
		LJCSVStage.S_Data data = mapFloor.GetData(nFloorID);
		float fLastDist = float.MaxValue;
		nSelGround = -1;

		if(null == data.listGround || 
			0 == data.listGround.Count)
		{
			return Vector3.zero;
		}
		else
		{
			for(int j = 0; j < data.listGround.Count; j++)
			{
				Vector3 vSub = vPos - (data.listGround[j].vPos + mapFloor.vPos);
				float fDist = vSub.magnitude;

				if(fLastDist > fDist)
				{
					fLastDist = fDist;
					nSelGround = j;
				}
			}

			return (data.listGround[nSelGround].vPos + mapFloor.vPos);
		}
	}

	/// <summary>
	/// Places the camera over the target floor with the offset recorded on the first load. Loading
	/// then restarts m_nLoadFloorCount floors below the target, and nIgoreFloor forces every floor
	/// below the target to load regardless of distance. The character lands one floor-spacing above
	/// the target ground.
	/// </summary>
	public void Warp(int nWarpFloor)
	{
		Vector3 vGroundPos = FindGroundPos(nWarpFloor, 0);
		Vector3 vNextGroundPos = FindGroundPos(nWarpFloor+1, 0);
		Vector3 vDist = vNextGroundPos - vGroundPos;

		Vector3 vPos = vGroundPos + m_vCameraLocalPos;

		GSingletonMono<LJStageManager>.Inst.mapCamera.SetScrollPos(vPos);

		m_nLoadedFloor = nWarpFloor - m_nLoadFloorCount;
		LoadFloor(nWarpFloor);

		GSingletonMono<LJStageManager>.Inst.objChar.Landing(vGroundPos + Vector3.up * vDist.magnitude);

		// The speed is parked rather than lost; the next floorNow change restores it.
		this.groundSpeedWarp = this.groundSpeed;
		this.groundSpeed = 0f;
	}

	/// <summary>
	/// Floors below nIgoreFloor are always created; above it, loading stops at the first floor with
	/// no grounds or whose first ground is more than 11 units from the camera. Dictionary.Add
	/// throws if a floor ID is already loaded, so m_nLoadedFloor must never point at a loaded
	/// floor.
	/// </summary>
	public void LoadFloor(int nIgoreFloor = 0)
	{
		Vector3 vCameraPos = GSingletonMono<LJStageManager>.Inst.mapCamera.tmCache.localPosition;

		while(true)
		{
			LJCSVMapStage.S_Data mapFloor = GSingleton<LJCSVManager>.Inst.mapStage.GetData(m_nLoadedFloor);
			LJCSVStage.S_Data data = mapFloor.GetData(m_nLoadedFloor);

			if(null == data.listGround || 
				0 == data.listGround.Count)
			{
				break;
			}
			
			Vector3 vGroundPos = data.listGround[0].vPos + mapFloor.vPos;
			Vector3 vDist = vGroundPos - vCameraPos;

			if((0 != nIgoreFloor && nIgoreFloor > m_nLoadedFloor) || 11f >= vDist.magnitude)
			{
				S_Floor floor = new S_Floor();

				m_hashFloor.Add(m_nLoadedFloor, floor);

				_CreateGround(floor, m_nLoadedFloor, data.listGround, mapFloor.vPos, mapFloor.mapBG);
				_CreateWall(floor, data.listWall, mapFloor.vPos, mapFloor.mapBG);
				_CreateItem(floor, data.listItem, mapFloor.vPos, mapFloor.mapBG);
				_CreateObstacle(floor, data.listObstacle, mapFloor.vPos, mapFloor.mapBG);


				// 巨大なジャンプ台
				if(GSingletonMono<LJStageManager>.Inst.IsCreateMegaJump(m_nLoadedFloor))
				{
					// The giant jump box appears only once the player's best floor reaches the
					// floor limit of the MegaJump upgrade.
					if(GSingletonMono<LJUserManager>.Inst.totalScore.nFloor >= GSingleton<LJCSVManager>.Inst.upgrade.GetData(LJCSVUpgrade.E_TYPE.MegaJump, 0).nLimitFloor)
					{
						Vector3 vPos = GSingletonMono<LJMap>.Inst.FindGroundPos(m_nLoadedFloor, 0);
						int Itemid = GSingleton<LJCSVManager>.Inst.itemObject.GetID(LJCSVItemObject.E_TYPE.SSuperBox);

						// Bonus items are centred at x 0 at the floor's first ground height,
						// shifted by a configured local offset.
						GSingletonMono<LJMap>.Inst.CreateItem(Itemid, m_nLoadedFloor, new Vector3(0f, vPos.y, vPos.z) + LJConfig.ITEM_SSUPERBOX_LOCAL_POS, Vector3.zero);

						GSingletonMono<LJStageManager>.Inst.UpdateMegaJump(false);
					}
				}

				// Challenge Fruits
				if(GSingletonMono<LJStageManager>.Inst.IsCreateFruitItem(m_nLoadedFloor) && GSingletonMono<LJUserManager>.Inst.challenge.eChallengeState == LJChallengeManager.E_CHALLENGE_STATE.WAIT)
				{
					Vector3 vPos = GSingletonMono<LJMap>.Inst.FindGroundPos(m_nLoadedFloor, 0);
					int fruitItemId = GSingletonMono<LJUserManager>.Inst.challenge.listItem[GSingletonMono<LJUserManager>.Inst.challenge.nCurrentGetFruitIndex].nID;

					GSingletonMono<LJMap>.Inst.CreateItem(fruitItemId, m_nLoadedFloor, new Vector3(0f, vPos.y, vPos.z) + LJConfig.ITEM_SSUPERBOX_LOCAL_POS, Vector3.zero);

					GSingletonMono<LJStageManager>.Inst.UpdateFruit(false);
				}

				// Random Boxea
				if(!GSingletonMono<LJStageManager>.Inst.isGetRandomBox && GSingletonMono<LJStageManager>.Inst.IsCreateRandomBox(m_nLoadedFloor))
				{
					Vector3 vPos = GSingletonMono<LJMap>.Inst.FindGroundPos(m_nLoadedFloor, 0);
					
					int Itemid = GSingleton<LJCSVManager>.Inst.itemObject.GetID(LJCSVItemObject.E_TYPE.RandomBox);

					GSingletonMono<LJMap>.Inst.CreateItem(Itemid, m_nLoadedFloor, new Vector3(0f, vPos.y, vPos.z) + LJConfig.ITEM_SSUPERBOX_LOCAL_POS, Vector3.zero);

					GSingletonMono<LJStageManager>.Inst.UpdateRandomBox(false);
				}

				// Marks the floor equal to the player's high score for the current mode, but only
				// when that high score is above 0.
				if(0 < GSingletonMono<LJUserManager>.Inst.highScore.GetFloor(GSingletonMono<LJStageManager>.Inst.mode) && m_nLoadedFloor == GSingletonMono<LJUserManager>.Inst.highScore.GetFloor(GSingletonMono<LJStageManager>.Inst.mode))
				{
					Vector3 vPos = GSingletonMono<LJMap>.Inst.FindGroundPos(m_nLoadedFloor, 0);
					int itemKey = GSingleton<LJCSVManager>.Inst.itemObject.GetID(LJCSVItemObject.E_TYPE.Grave);
					if(itemKey != 0)
					{
						GSingletonMono<LJMap>.Inst.CreateItem(itemKey, m_nLoadedFloor, new Vector3(0f, vPos.y, vPos.z) + LJConfig.ITEM_GRAVE_LOCAL_POS, Vector3.zero);
					}
				}

				m_nLoadedFloor++;
			}
			else
			{
				break;
			}
		}

		// Runs only on the first load of a run. Example: if grounds 1 and 2 are 3 units apart,
		// m_nLoadFloorCount is CeilToInt(11 / 3) = 4. Floor 0 must already be loaded with at least
		// one ground for objGroundNow.
		if(null == objGroundNow && 0 < m_hashFloor.Count && 0 == floorNow)
		{
			Vector3 vGround1Pos = FindGroundPos(1, 0);
			Vector3 vGround2Pos = FindGroundPos(2, 0);
			Vector3 vDist = vGround2Pos - vGround1Pos;

			m_nLoadFloorCount = Mathf.CeilToInt(11f / vDist.magnitude);
			m_vCameraLocalPos = vCameraPos - vGround1Pos;

			objGroundNow = m_hashFloor[0].listGround[0];
		}
	}
	
	/// <summary>
	/// The object goes back to the pool even when its floor is not loaded, but only a removal from
	/// a loaded floor returns true. The floor entry is dropped once its last object is gone.
	/// </summary>
	public bool RemoveObject(LJObject obj)
	{
		if(null == obj)
			return false;

		S_Floor floor = null;

		if(m_hashFloor.TryGetValue(obj.floorID, out floor))
		{
			int nTotalObjectCount = floor.Remove(obj);

			if(0 == nTotalObjectCount)
			{
				m_hashFloor.Remove(obj.floorID);
			}

			this.pool.Remove(obj.gameObject, tmCache);
			return true;
		}
		else
		{
			this.pool.Remove(obj.gameObject, tmCache);
		}

		return false;
	}
	

	/// <summary>
	/// Returns null for a non-positive ID or a floor that is not loaded. New items join the
	/// change-item helper only when it is enabled and IsChangeItemd is true.
	/// </summary>
	public LJObjItem CreateItem(int nID, int nFloorID, Vector3 vPos, Vector3 vRot, bool IsChangeItemd = true)
	{
		if(0 >= nID) { return null; }
		
		S_Floor floor = null;
		
		if(m_hashFloor.TryGetValue(nFloorID, out floor))
		{
			LJObjItem item = LJObjItem.Create(nID, nFloorID, vPos, vRot);

			if(null != item)
			{
				floor.Add(item);

				// change item
				if(IsChangeItemd && this.changeItem.enabled)
				{
					this.changeItem.AddItem(item);
				}

				return item;
			}
		}

		return null;
	}

	/// <summary>
	/// Nothing more is added here because _CreateGround already adds the ground to its floor.
	/// </summary>
	public LJObjMapGround CreateGround(int nID, int nFloorID, Vector3 vPos, Vector3 vRot, int nSelThemeID)
	{
		if(0 >= nID) { return null; }
		
		S_Floor floor = null;
		
		if(m_hashFloor.TryGetValue(nFloorID, out floor))
		{
			LJObjMapGround ground = _CreateGround(floor, nFloorID, nID, vPos, vRot, nSelThemeID);

			if(null != ground)
			{
				return ground;
			}
		}

		return null;
	}

	public LJObjMapWall CreateWall(int nID, int nFloorID, Vector3 vPos, Vector3 vRot, int nSelThemeID)
	{
		if(0 >= nID) { return null; }
		
		S_Floor floor = null;
		
		if(m_hashFloor.TryGetValue(nFloorID, out floor))
		{
			LJObjMapWall wall = _CreateWall(nID, nFloorID, vPos, vRot, nSelThemeID);

			if(null != wall)
			{
				// The wall overload of _CreateWall does not add to a floor, so this caller adds
				// it.
				floor.Add(wall);
				return wall;
			}
		}

		return null;
	}
	#endregion

	#region private func
	/// <summary>
	/// Builds every ground in a floor's data list with positive ID, offset by the stage position
	/// and using the current theme object.
	/// </summary>
	private void _CreateGround(S_Floor stFloor, int nFloorID, List<LJCSVStage.S_Common> listData, Vector3 vStagePos, LJMapBG mapBG)
	{
		for(int j = 0; j < listData.Count; j++)
		{
			if(0 >= listData[j].nID) { continue; }

			LJObjMapGround ground = _CreateGround(stFloor,
				nFloorID,
				listData[j].nID,
				listData[j].vPos + vStagePos,
				listData[j].vRot,
				GSingleton<LJCSVManager>.Inst.mapStage.selThemeObjID);

			// change ground
			if(this.changeGround.enabled)
			{
				this.changeGround.AddGround(ground);
			}
		}
	}

	/// <summary>
	/// Every tenth positive floor (10, 20, 30 and so on) gets a floor-number mark parented to its
	/// ground. On other floors, any mark the ground already has is removed.
	/// </summary>
	private LJObjMapGround _CreateGround(S_Floor stFloor, int nFloorID, int nID, Vector3 vPos, Vector3 vRot, int nSelThemeID)
	{
		LJCSVGround.S_Data data = GSingleton<LJCSVManager>.Inst.ground.GetData(nID);

		LJObjMapGround ground = LJObjMapGround.Create(data.strPrefab, data.IsTheme, nSelThemeID, false);

		if(null != ground)
		{
			ground.tmCache.localPosition = vPos;
			ground.tmCache.localRotation = Quaternion.Euler(vRot);
			ground.floorID = nFloorID;
			ground.data = data;
			ground.gameObject.SetActive(true);

			if(0 < nFloorID && 0 == (nFloorID % 10))
			{
				LJMapGroundMark mark = LJMapGroundMark.Create(ground.tmCache);
				mark.floor = nFloorID;
				mark.tmCache.localPosition = Vector3.zero;
				ground.mark = mark;
			}
			else if(null != ground.mark)
			{
				ground.RemoveMark();
			}

			stFloor.Add(ground);
		}

		return ground;
	}

	/// <summary>
	/// Walls take their floor ID from m_nLoadedFloor, so this is meant to run only inside
	/// LoadFloor's loop.
	/// </summary>
	private bool _CreateWall(S_Floor stFloor, List<LJCSVStage.S_Common> listData, Vector3 vStagePos, LJMapBG mapBG)
	{
		for(int j = 0; j < listData.Count; j++)
		{
			if(0 >= listData[j].nID) { continue; }

			LJObjMapWall wall = _CreateWall(listData[j].nID,
				m_nLoadedFloor,
				listData[j].vPos + vStagePos,
				listData[j].vRot,
				GSingleton<LJCSVManager>.Inst.mapStage.selThemeObjID);
			
			if(null != wall)
			{
				stFloor.Add(wall);
			}
			
			// change ground
			if(this.changeGround.enabled)
			{
				this.changeGround.AddWall(wall);
			}
		}

		return true;
	}

	private LJObjMapWall _CreateWall(int nID, int nFloorID, Vector3 vPos, Vector3 vRot, int nSelThemeIDmapBG)
	{
		LJCSVWall.S_Data data = GSingleton<LJCSVManager>.Inst.wall.GetData(nID);

		LJObjMapWall wall = LJObjMapWall.Create(data.strPrefab, data.IsTheme, nSelThemeIDmapBG, false);

		if(null == wall)
		{
			return null;
		}

		wall.tmCache.localPosition = vPos;
		wall.tmCache.localRotation = Quaternion.Euler(vRot);
		// The floor comes from nFloorID, so a wall made through CreateWall for another floor is
		// tagged with that floor.
		wall.floorID = nFloorID;
		wall.data = data;
		wall.gameObject.SetActive(true);

		return wall;
	}

	/// <summary>
	/// Goes through CreateItem, which adds to the floor found by m_nLoadedFloor rather than to
	/// stFloor.
	/// </summary>
	private void _CreateItem(S_Floor stFloor, List<LJCSVStage.S_Common> listData, Vector3 vStagePos, LJMapBG mapBG)
	{
		for(int j = 0; j < listData.Count; j++)
		{
			if(0 >= listData[j].nID) { continue; }

			CreateItem(listData[j].nID,
				m_nLoadedFloor,
				listData[j].vPos + vStagePos,
				listData[j].vRot);
		}
	}

	/// <summary>
	/// Each obstacle also gets the alert data named by its obstacle data, and is handed to the
	/// obstacle-to-item helper when that helper is enabled.
	/// </summary>
	private void _CreateObstacle(S_Floor stFloor, List<LJCSVStage.S_Common> listData, Vector3 vStagePos, LJMapBG mapBG)
	{
		for(int j = 0; j < listData.Count; j++)
		{
			if(0 >= listData[j].nID) { continue; }

			LJCSVObstacle.S_Data data = GSingleton<LJCSVManager>.Inst.obstacle.GetData(listData[j].nID);

			LJObjObstacle obstacle = LJObjObstacle.Create(data, false);

			if(null == obstacle) { continue; }

			obstacle.tmCache.localPosition = listData[j].vPos + vStagePos;
			obstacle.tmCache.localRotation = Quaternion.Euler(listData[j].vRot);
			obstacle.floorID = m_nLoadedFloor;
			obstacle.data = data;
			obstacle.dataAlert = GSingleton<LJCSVManager>.Inst.alert.GetData(data.nAlertID);

			obstacle.gameObject.SetActive(true);

			stFloor.Add(obstacle);

			if(this.obstacleToItem.enabled)
			{
				this.obstacleToItem.AddObstacle(obstacle);
			}
		}
	}

	/// <summary>
	/// Reward type 1 adds to bonus gold, type 2 to bonus donuts, and any other type does nothing.
	/// </summary>
	private void _SetBonusReward(int rewardType, int ID, int amount)
	{
		switch(rewardType)
		{
			case 1:
				GSingletonMono<LJStageManager>.Inst.bonusGold += amount;
				break;
			case 2:
				GSingletonMono<LJStageManager>.Inst.bonusDonut += amount;
				break;
		}
	}
	#endregion
}
