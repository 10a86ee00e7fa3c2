/*
 * Moves an object with its NavMeshAgent or, when that is off, by stepping the transform straight
 * toward the stored destination, and reports starts and stops of motion and of off-mesh moves
 * through optional callbacks. With a target set, Update periodically probes positions in shrinking
 * arcs around it and checks them against other followers registered on that target earlier in the
 * frame. Jumps, off-mesh links and teleports share one coroutine that drives the transform while
 * position reports the landing point. _SetDestination records whether a path is partial, so Update
 * can later jump or nudge the agent at the end of an incomplete route.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[RequireComponent(typeof(NavMeshAgent))]
public class GNavMeshAgent : MonoBehaviour 
{
	/// <summary>
	/// Jump follows an arc, Teleport lands in one frame, and any other value moves the transform in
	/// a straight line.
	/// </summary>
	public enum E_OFFMESH_LINK
	{
		Normal,
		Jump,
		Teleport,
		Total
	}

	public funcMove callbackMoveEnter			{ set { m_callbackMoveEnter = value; } }
	public funcMove callbackMoveExit			{ set { m_callbackMoveExit = value; } }
	public funcOffMeshLink callbackOffMeshEnter { set { m_callbackOffMeshEnter = value; } }
	public funcOffMeshLink callbackOffMeshExit	{ set { m_callbackOffMeshExit = value; } }

	public		delegate void funcMove();
	private		funcMove m_callbackMoveEnter	= null;
	private		funcMove m_callbackMoveExit		= null;

	public		delegate void funcOffMeshLink(Vector3 vStartPos, Vector3 vEndPos, E_OFFMESH_LINK eOffMeshLink);
	private		funcOffMeshLink m_callbackOffMeshEnter	= null;
	private		funcOffMeshLink m_callbackOffMeshExit	= null;

	private Transform		m_tmCache		= null;
	private NavMeshAgent	m_navMeshAgent	= null;
	private GNavMeshAgent	m_nmTarget		= null;
	private GPosition		m_gPosition		= null;

	private NavMeshPath		m_path	= null;

	public bool		navMeshEnabled		= true;
	public bool		autoRotate			= true;
	public float	partialDistance		= 10.0f;
	public float	targetRotateSpeed	= 5.0f;
	public float	updateTime			= 0.1f;

	public float	searchAngle			= 360.0f;
	public bool		autoJump			= true;
	public E_OFFMESH_LINK	offMeshLinkType;
	public float			jumpDistance	= 0.0f;
	public float			jumpHeight		= 1.0f;

	public GNavMeshAgent	target		= null;
	public float			raduis		= 0.0f;
	public float			stopDistance= 0.0f;

	/// <summary>
	/// Followers that named this agent as their target this frame; each follower adds itself in
	/// Update and this agent empties the list in LateUpdate.
	/// </summary>
	private GList<GNavMeshAgent> m_listObject 	= new GList<GNavMeshAgent>();
	/// <summary>
	/// Probe positions tried during one search; a random one is used when no probe is both free and
	/// on the navmesh.
	/// </summary>
	private GList<Vector3>		m_listSearch	= new GList<Vector3>();

	private float	m_fRaduis			= 0.0f;
	private float	m_fHeight			= 0.0f;
	/// <summary>
	/// Speed ratio while the NavMeshAgent drives, distance stepped this frame in the custom mover,
	/// and zero after an off-mesh move.
	/// </summary>
	private float	m_fMovement			= 0.0f;

	private float	m_fUpdateTime		= 0.0f;

	private bool	m_IsNavMeshEnabled	= false;
	private bool	m_IsOffMeshOn		= false;
	/// <summary>
	/// Set when the last calculated path was not complete; Update reacts once the agent runs out of
	/// path, then clears it.
	/// </summary>
	private bool	m_IsPathPartial		= false;
	private bool	m_IsStop			= false;

	private Vector3	m_vOffMeshLink		= Vector3.zero;
	private Vector3	m_vOffMeshEndPos	= Vector3.zero;
	/// <summary>
	/// Last point passed to _JumpPos; a request for the same point again is ignored.
	/// </summary>
	private Vector3 m_vJumpPos			= Vector3.zero;
	private Vector3	m_vTargetPos		= Vector3.zero;
	private Vector3	m_vDestination		= Vector3.zero;

	public Transform tmCache
	{
		get 
		{
			if(null == m_tmCache) {
				m_tmCache = transform;
			}
			return m_tmCache;
		}
	}

	public NavMeshAgent navMeshAgent
	{
		get 
		{
			if(null == m_navMeshAgent) {
				m_navMeshAgent = GetComponent<NavMeshAgent>();
			}
			return m_navMeshAgent;
		}
	}

	public GPosition gPosition
	{
		get
		{
			if(null == m_gPosition) {
				m_gPosition = GetComponent<GPosition>();
			}
			return m_gPosition;
		}
	}

	private NavMeshPath path
	{
		get
		{
			if(null == m_path) {
				m_path = new NavMeshPath();
			}
			return m_path;
		}
	}

	void Start()
	{
		if(null == navMeshAgent) {
			navMeshEnabled		= false;
		}
		else if(false == autoRotate) {
			navMeshAgent.angularSpeed = 0.0f;
		}
		// Stores the opposite of navMeshEnabled so the first Update sees a mismatch and applies
		// the agent and GPosition states.
		m_IsNavMeshEnabled	= (false == navMeshEnabled);

		destination			= position;
	}

	void OnEnable()
	{
		if(null != gPosition) {
			// Assigning position also disables the agent around the move, restores it per the
			// navMeshEnabled and stop settings, and resets destination to the same point.
			position = gPosition.GetPos();
		}
	}

	void Update()
	{
		// navmeshagent, gpositio 변경시.
		if(m_IsNavMeshEnabled != navMeshEnabled) {
			// GPosition is enabled exactly when the NavMeshAgent is not, so one of the two drives
			// the object.
			m_IsNavMeshEnabled = navMeshEnabled;
			navMeshAgent.enabled = m_IsNavMeshEnabled;

			if(null != gPosition) {
				gPosition.enabled = (false == m_IsNavMeshEnabled);
			}
		}

		// target 변경시.
		if(m_nmTarget != target) {
			m_nmTarget			= target;

			// 검색.
			if(null != m_nmTarget) {
				// Pre-filling the timer makes the next check exceed updateTime, so a new target is
				// searched on this same frame.
				m_fUpdateTime	= updateTime;
			}
		}

		if(null != target) {
			m_fUpdateTime += Time.deltaTime;
			if(updateTime < m_fUpdateTime) {
				Vector3 vTargetPos = target.position;
				if(m_vTargetPos != vTargetPos) {
					m_fRaduis = raduis;

					// 타겟 변경 완료.
					m_vTargetPos = vTargetPos;

					Vector3 vDir = GMath.GetDirXZ(vTargetPos, position);
					// Searches when vDir is longer than stopDistance plus the target's radius, or
					// when another follower's destination overlaps the target's position.
					if(vDir.magnitude - (stopDistance + target.raduis) > 0.0001f || null != _GetColliderRange(vTargetPos, m_fRaduis)) {
						Vector3 vDirNormal		= vDir.normalized;
						float	fDistance		= stopDistance + target.raduis;

						float	fAngle		= 0.0f;
						float	fHalfAngle	= searchAngle * 0.5f;
						int		nAngleCnt	= 0;

						// Each ring is probed until half of searchAngle is used, then moves inward
						// by raduis while the probe radius halves; with raduis under 0.1 the loop
						// never runs and the destination stays unchanged.
						while(m_fRaduis >= 0.1f && fDistance >= 1.0f) {
							// The first probe uses angle 0; after that odd counts pass +fAngle and
							// even counts -fAngle, so with fAngle growing the probes alternate in
							// sign.
							Vector3 vSearchPos = vTargetPos + GMath.GetAnglePos(-vDirNormal, (0 < nAngleCnt && 1 == nAngleCnt % 2) ? fAngle : -fAngle, fDistance);
							GNavMeshAgent	pObject		= _GetColliderRange(vSearchPos, m_fRaduis);
							float			fObjRaduis	= 0.0f;
							if(null == pObject) {
								if(true == m_IsNavMeshEnabled && true == IsValidPos(vSearchPos)) {
									// 도착지 설정.
									destination = vSearchPos;

									// 마무리.
									m_listSearch.Clear();
									break;
								} else {
									fObjRaduis	= raduis; // 없을때는 자기자신 반경으로 설정.
								}
							} else {
								fObjRaduis	= pObject.raduis;
							}

							// 검색 리스트 등록.
							m_listSearch.Add(vSearchPos);

							// 다음 각도 설정.
							fAngle	+= Mathf.Atan2((raduis + fObjRaduis) * 0.5f * 0.5f, fDistance) * Mathf.Rad2Deg * 2.0f;
							// Example: raduis 1, neighbour radius 1 and fDistance 2 give a step of
							// 2·atan(0.5/2) ≈ 28.1°, so with searchAngle 360 a ring holds seven
							// probes before 180° is passed.
							nAngleCnt++;

							if(fHalfAngle <= fAngle) {
								nAngleCnt	= 0;
								fAngle		= 0.0f;
								// The loop can only start with raduis at least 0.1, so each ring
								// cuts fDistance by at least that much and the search always ends.
								fDistance -= raduis;
								m_fRaduis *= 0.5f;
							}
						}

						// 리스트 세팅.
						if(0 < m_listSearch.Count) {
							// No probe succeeded, so a random tried position, occupied or off the
							// navmesh, becomes the destination.
							int nRandom = Random.Range(0, m_listSearch.Count);
							destination = m_listSearch[nRandom];
							m_listSearch.Clear();
						}
					}
				}

				m_fUpdateTime = 0.0f;
			}
			// Registers with the target every frame, so searches by followers updating later in
			// this frame see this agent.
			target.m_listObject.Add(this);
		}

		float fOldMovement	= m_fMovement;
		if(false == m_IsOffMeshOn) {
			// 네비메쉬 사용시.
			if(true == m_IsNavMeshEnabled) {
				// offMeshLink 사용중일때.
				if(false == m_IsStop && true == navMeshAgent.isOnOffMeshLink) {
					// A changed end point marks a new link, so the coroutine starts once per link,
					// with a link type value of 2 passed as a jump.
					if(m_vOffMeshLink != navMeshAgent.currentOffMeshLinkData.endPos) {
						// 시작.
						m_vOffMeshLink = navMeshAgent.currentOffMeshLinkData.endPos;
						if(false == m_IsOffMeshOn) {
							StartCoroutine( OnOffMeshLink(navMeshAgent.currentOffMeshLinkData.endPos, 0.0f, 2 == (int)navMeshAgent.currentOffMeshLinkData.linkType, false) );
						}
					} else {
						// 계속.
					}
				} // 목적지 도착 후에 길을 못찾았다면 이동.
				else if(false == m_IsStop && false == navMeshAgent.pathPending && false == navMeshAgent.hasPath && true == m_IsPathPartial) {
					// Reached once a partial path is used up: either jump toward the destination
					// or push out of overlapping followers, then clear the flag.
					Vector3 vDirMoveNormal = GMath.GetDirXZ(m_vDestination, position);

					// 다음 좌표가 없다면 점프.
					Vector3 vJumpPos = Vector3.zero;
					if(true == autoJump
						&& (null == target
						|| (null != target && vDirMoveNormal.magnitude > stopDistance))) {
						if(true == _GetJumpPos(vDirMoveNormal.normalized, out vJumpPos) 
							&& true == IsValidPos(vJumpPos)) {
							_JumpPos(vJumpPos, true);
						}
					} else {

						// 다른 오브젝트와 겹칠시.
						Vector3 vPos = position;
						// Up to ten passes, each moving vPos out of one overlapping follower by
						// the overlap depth, e.g. m_fRaduis 1 and radius 1 at distance 1.5 push it
						// 0.5.
						for(int i = 0; 10 > i; i++) {
							GNavMeshAgent pObject = _GetColliderPosRange(vPos, m_fRaduis);
							if(null == pObject) {
								break;
							}

							Vector3 vDir = GMath.GetDirXZ(pObject.position, vPos);
							Vector3 vDirNormal = Vector3.zero;
							if(0.0001f >= vDir.magnitude) {
								vDirNormal = Random.insideUnitSphere;
							} else {
								vDirNormal = vDir.normalized;
							}
							vPos -= vDirNormal.normalized * ((m_fRaduis + pObject.raduis) - vDir.magnitude);

							if(true == IsValidPos(vPos)) {
								destination = vPos;
							}
						}
					}

					m_IsPathPartial = false;
				}

				// 현재 속도.
				Vector3 vVelocity = navMeshAgent.velocity;
				vVelocity.y		= 0.0f;
				// Horizontal speed over agent speed, e.g. velocity (3, 1, 4) with speed 5 gives 1;
				// standing still at speed 0 gives 0/0, the NaN reset below.
				m_fMovement	= vVelocity.magnitude / navMeshAgent.speed;
				if(float.IsNaN(m_fMovement)) {
					m_fMovement = 0.0f;
				}
			} // 커스터마이징된 이동 구현.
			else if(false == m_IsStop) {
				Vector3 vPos = tmCache.position;
				Vector3 vDir = GMath.GetDirXZ(m_vDestination, vPos);
				
				float fMove = vDir.magnitude;
				// Steps toward m_vDestination and snaps when less than a step remains, e.g. speed
				// 3.5 and deltaTime 0.02 give 0.07, so a remaining 0.05 is closed and movement
				// reads 0.
				float fStep = Time.deltaTime * navMeshAgent.speed;
				if(fMove < fStep) {
					fStep		= fMove;
					m_fMovement	= 0.0f;
				} else {
					m_fMovement	= fStep;
				}
				
				tmCache.position = vPos + vDir.normalized * fStep;
			}

			// Callbacks fire only when movement changes between zero and nonzero, not every frame.
			if(Mathf.Approximately(m_fMovement, 0.0f) != Mathf.Approximately(fOldMovement, 0.0f)) {
				// 이동 종료.
				if(Mathf.Approximately(m_fMovement, 0.0f)) {
					if(null != m_callbackMoveExit) {
						m_callbackMoveExit();
					}
				} // 이동 시작.
				else {
					if(null != m_callbackMoveEnter) {
						m_callbackMoveEnter();
					}
				}
			}
		}
	}

	void LateUpdate()
	{
		m_listObject.Clear();
	}

	// 현재 월드 포지션의 레이어 값.
	public int GetMaskLayer()
	{
		// 네비메쉬가 있다면 네비메쉬값 리턴.
		NavMeshHit hit;
		if(true == NavMesh.SamplePosition(position, out hit, navMeshAgent.radius, NavMesh.AllAreas)) {
			return hit.mask;
		}
		return 0;
	}


	public bool IsValidPos(Vector3 vPos)
	{
		NavMeshHit hit;
		if(true == NavMesh.SamplePosition(vPos, out hit, navMeshAgent.radius, NavMesh.AllAreas)) {
			return true;
		}
		return false;
	}

	private void _SetDestination(Vector3 vDestination)
	{
		NavMeshHit hit;
		// Snaps the request to the nearest navmesh point at any distance and paths there from
		// position; if SetPath fails, SetDestination gets the unsnapped point.
		if(true == navMeshAgent.enabled && true == NavMesh.SamplePosition(vDestination, out hit, Mathf.Infinity, NavMesh.AllAreas)) {
			if(true == NavMesh.CalculatePath(position, hit.position, NavMesh.AllAreas, path)) {
				if(false == navMeshAgent.SetPath(path)) {
					navMeshAgent.ResetPath();
					navMeshAgent.SetDestination(vDestination);
				}

				if(NavMeshPathStatus.PathComplete == path.status) {
					m_IsPathPartial = false;
				} else {
					m_IsPathPartial = true;
				}
			} else {
				vDestination = hit.position;
				navMeshAgent.SetDestination(vDestination);
			}
		}
		// Stored even when the agent is disabled, so the custom mover and the post-jump refresh
		// still use it.
		m_vDestination = vDestination;
	}



	// 점프 테스트 코드.
	public bool Jump(Vector3 vDirMove)
	{
		// 오프메시 진행중이 아니면.
		if(false == m_IsOffMeshOn) {
			// 점프 뛸 위치.
			Vector3 vJumpPos = position;

			// 이동 값이 0이거나
			if(0.0001f > vDirMove.magnitude || true == _GetJumpPos(vDirMove, out vJumpPos) ) {
				// A near-zero direction short-circuits _GetJumpPos, so vJumpPos stays at position
				// and the jump is in place.
				navMeshAgent.enabled = false;
				StartCoroutine( OnOffMeshLink(vJumpPos, jumpHeight, true, true) );
				return true;
			}
		}
		return false;
	}

	// 현재 좌표 + 이동 방향으로 뛸 수 있는지 확인.
	private bool _GetJumpPos(Vector3 vDirMove, out Vector3 vResult)
	{
		bool IsJump = false;
		vResult = Vector3.zero;

		// 오프메시 진행중이 아니면.
		if(false == m_IsOffMeshOn && false == Mathf.Approximately(jumpDistance, 0.0f)) {
			// Probes at multiples of vDirMove below jumpDistance, keeping the last navmesh hit;
			// jumpDistance 4 tests 1, 2 and 3, and 1 or less tests nothing.
			for(float fDistance = 1.0f; fDistance < jumpDistance; fDistance++) {
				Vector3 vPos = position + vDirMove * fDistance;
				
				// physics 체크.
				RaycastHit physicsHit;
				if(true == Physics.Raycast(vPos + Vector3.up * 1000.0f, Vector3.down, out physicsHit, Mathf.Infinity, 1 << LayerMask.NameToLayer("BG"))) {
					// navmesh 체크.
					NavMeshHit navmeshHit;
					if(true == NavMesh.SamplePosition(physicsHit.point, out navmeshHit, navMeshAgent.radius, NavMesh.AllAreas)) {
						// 현재 위치보다 1f 이상 높이가 차이 난다면 바로 선택.
						vResult = navmeshHit.position;
						IsJump = true;
						// A height change of at least 1 stops at that hit; otherwise the farthest
						// hit wins.
						if(1.0f <= Mathf.Abs(navmeshHit.position.y - position.y)) {
							break;
						}
					}
				}
			}
		}
		return IsJump;
	}

	// 해당 좌표로 이동시도.
	private void _JumpPos(Vector3 vPos, bool IsUpdateDestination)
	{
		// Skipped while another off-mesh move runs or when the point repeats the last jump.
		if(true == m_IsOffMeshOn || m_vJumpPos == vPos) 
			return;

		m_vJumpPos = vPos;
		
		navMeshAgent.enabled = false;
		StartCoroutine( OnOffMeshLink(vPos, jumpHeight, true, IsUpdateDestination) );
	}

	private IEnumerator OnOffMeshLink(Vector3 vEndPos, float fHeight, bool IsEnableJump, bool IsUpdateDestination)
	{
		E_OFFMESH_LINK eOffMeshLink		= IsEnableJump ? E_OFFMESH_LINK.Jump : offMeshLinkType;

		Vector3	vStartPos		= position;
		Vector3 vDistance		= vEndPos - vStartPos;
		float	fDistance		= vDistance.magnitude;
		
		// offsmeshlink 높이 차.
		float	fOffMeshY		= Mathf.Max(0.0f, vEndPos.y - vStartPos.y);
		
		// 점프 높이.
		float	fJumpHeight		= Mathf.Approximately(fDistance, 0.0f) ? fHeight + fOffMeshY : fDistance;
		// Duration is distance over speed, e.g. a 5-unit hop at speed 5 lasts 1 second; an
		// in-place jump uses its height instead of the zero distance.
		float	fTotal			= fJumpHeight / navMeshAgent.speed;
		float	fAngularSpeed	= navMeshAgent.angularSpeed;

		// 점프 높이가 추가되는 것을 확인용으로 사용됨.
		float	fOffMeshHeight	= 0.0f;

		// 오프메시 On.
		m_IsOffMeshOn			= true;
		// position reports this point until the move ends, so searches and paths use the landing
		// spot.
		m_vOffMeshEndPos		= vEndPos;

		navMeshAgent.angularSpeed			= 0.0f;
		navMeshAgent.autoRepath				= false;
		navMeshAgent.autoTraverseOffMeshLink= false;

		// OffMeshLink 사용상태 종료.
		if(true == navMeshAgent.enabled) {
			navMeshAgent.CompleteOffMeshLink();
		}
		
		// 점프 높이 계산.
		if(E_OFFMESH_LINK.Jump == eOffMeshLink) {
			fOffMeshHeight = (IsEnableJump ? fJumpHeight : 0.0f) + m_fHeight;
		}

		if(null != m_callbackOffMeshEnter) {
			m_callbackOffMeshEnter(vStartPos, vEndPos, eOffMeshLink);
		}

		yield return null;

		// Teleport starts the clock at the end, so one frame places the transform at the end
		// point.
		float fTime = E_OFFMESH_LINK.Teleport == eOffMeshLink ? fTotal : 0.0f;
		while(fTime <= fTotal) {
			fTime += Time.deltaTime;
			float t = Mathf.Clamp01(fTime / fTotal);
			
			Vector3	vPos = Vector3.Lerp(vStartPos, vEndPos, t);
			if(E_OFFMESH_LINK.Jump == eOffMeshLink) {
				// Nested lerps trace a curve through a point raised by fOffMeshHeight, which for a
				// jump of nonzero length is that length plus m_fHeight; from y 0 to 0 with offset
				// 5 the midpoint is 2.5 before the height is added.
				float fSrcHeight	= Mathf.Lerp(vStartPos.y, vStartPos.y + fOffMeshHeight, t);
				float fDstHeight	= Mathf.Lerp(vStartPos.y + fOffMeshHeight, vEndPos.y, t);

				vPos.y = Mathf.Lerp(fSrcHeight, fDstHeight, t);
			}

			// navmesh agent 의 좌표는 바닥에 있기 때문에 
			// 표현하기 위해서는 윗부분 포지션 조정이 필요함.
			vPos.y += m_fHeight;

			// 높이 조정.
			tmCache.position = vPos;
			yield return null;
		}

		// 이동 종료.
		m_fMovement = 0.0f;

		// navmesh agent 세팅 초기화.
		navMeshAgent.angularSpeed			= fAngularSpeed;
		navMeshAgent.autoRepath				= true;
		navMeshAgent.autoTraverseOffMeshLink= true;

		navMeshAgent.enabled				= m_IsNavMeshEnabled;

		if(null != m_callbackOffMeshExit) {
			m_callbackOffMeshExit(vStartPos, vEndPos, eOffMeshLink);
		}

		// 도착지 갱신.
		if(true == IsUpdateDestination) {
			// The agent was off during the move, so the stored destination is re-pathed from the
			// landing point.
			_SetDestination(m_vDestination);
		}

		// 오프메시 Off.
		m_IsOffMeshOn = false;
	}

	// vDestination의 fRange 반경에 충돌되는 오브젝트를 리턴.
	private GNavMeshAgent _GetColliderRange(Vector3 vDestination, float fRange)
	{
		// Only followers registered on the same target this frame are checked, against their
		// destinations; without a target nothing overlaps.
		if(null != target) {
			int nCount = target.m_listObject.Count;
			while(nCount > 0) {
				GNavMeshAgent nmObject = target.m_listObject[--nCount];
				if(nmObject == this) {
					continue;
				}

				Vector3 vDir = GMath.GetDirXZ(vDestination, nmObject.m_vDestination);
				if(vDir.magnitude - (fRange + nmObject.raduis) <= 0.0001f) {
					return nmObject;
				}
			}
		}
		return null;
	}

	// vPos의 fRange 반경에 충돌되는 오브젝트를 리턴.
	private GNavMeshAgent _GetColliderPosRange(Vector3 vPos, float fRange)
	{
		if(null != target) {
			int nCount = target.m_listObject.Count;
			while(nCount > 0) {
				GNavMeshAgent nmObject = target.m_listObject[--nCount];
				if(nmObject == this) {
					continue;
				}

				Vector3 vDir = GMath.GetDirXZ(vPos, nmObject.position);
				if(vDir.magnitude - (fRange + nmObject.raduis) <= 0.0001f) {
					return nmObject;
				}
			}
		}
		return null;
	}

	public float height {
		get { return m_fHeight; }
		set 
		{
			// Example: height 2 on an object scaled 2 gives baseOffset 1.
			if(false == Mathf.Approximately(m_fHeight, value)) {
				m_fHeight = value;
				// 높이를 스케일로 나눈 값을 베이스오프셋으로 설정시 스케일 수정에 무관하게 사용 가능.
				navMeshAgent.baseOffset = value / tmCache.lossyScale.y;
				if(null != gPosition) {
					gPosition.height	= value;
				}
			}
		}
	}

	public Vector3 position { 
		get 
		{
			Vector3 vPos = Vector3.zero;
			if(true == m_IsOffMeshOn) {
				vPos = m_vOffMeshEndPos;
			} else {
				vPos = tmCache.position;
			}
			// Returns the foot point by removing the height offset, taken from the landing point
			// while an off-mesh move runs.
			vPos.y -= m_fHeight;
			return vPos;
		}
		set 
		{
			if(null != navMeshAgent) {
				navMeshAgent.enabled = false;
			}
			tmCache.position = value;
			if(null != navMeshAgent) {
				navMeshAgent.enabled = (true == navMeshEnabled && false == m_IsStop);
			}

			destination = value;
		}
	}

	public Vector3 destination {
		get { return m_vDestination; }
		set 
		{
			// Equal values are ignored, so re-assigning the same destination never recalculates
			// the path.
			if(m_vDestination != value) {
				_SetDestination(value);
			}
		}
	}

	// 도착했는지 체크.
	public bool endDestination { 
		get 
		{
			if(true == Mathf.Approximately(m_fMovement, 0.0f)
				&& false == navMeshAgent.pathPending 
				&& false == navMeshAgent.hasPath) {
				return true;
			}
			return false;
		} 
	}

	// 이동 금지.
	public bool stop {
		get { return m_IsStop; }
		set 
		{
			if(m_IsStop != value) {
				m_IsStop = value;
				// With the navmesh in use, stopping parks the agent at its position before
				// disabling it and resuming re-issues the stored destination; otherwise only the
				// flag changes, which the custom mover checks.
				if(true == m_IsNavMeshEnabled) {
					// 이동 중지.
					if(true == value) {
						navMeshAgent.SetDestination(position);
						navMeshAgent.enabled = false;
					} else {
						navMeshAgent.enabled = true;
						navMeshAgent.SetDestination(m_vDestination);
					}
				}
			}
		}
	}
}
