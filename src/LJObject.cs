/*
 * Provides the base for all map objects. It caches the transform, lazily attaches a collider-cast
 * helper and a material helper, and shares one static table of layer bit masks. Update measures
 * the object's distance and direction from the map camera each frame. The object is removed once
 * it falls behind the scroll direction by more than destroyDistance. While unbeatableTime is
 * positive, Update blinks the renderer and counts the time down. Destroy returns the object to
 * LJMap and resets the per-use state that subclasses and Update depend on.
 */
using UnityEngine;

public class LJObject : MonoBehaviour
{
    /// <summary>
    /// Filled once by the first Awake and shared by every object. Each entry is a single-bit mask
    /// for the layer at that E_LAYER_MASK index.
    /// </summary>
    static protected int[]  g_nLayerMask = null;

    private Transform           m_tmCache;
    private GColliderCast       m_colliderCast;
    private GMaterial           m_material;

    private float               m_fUnbeatableTime;

    protected int               m_nFloorID;
    protected bool              m_IsChanged;

    /// <summary>
    /// cameraDot and cameraDistance are set by Update. Subclasses read them after calling
    /// base.Update.
    /// </summary>
    protected float cameraDot { get; set; }
    protected float cameraDistance { get; set; }

    public Transform tmCache
    {
        get
        {
            if(null == m_tmCache)
            {
                m_tmCache = this.transform;
            }
            return m_tmCache;
        }
    }

    public GColliderCast colliderCast
    {
        get
        {
            // The component is looked up again on every access and added only if it is missing.
            if(null == (m_colliderCast = this.gameObject.GetComponent<GColliderCast>()))
            {
                m_colliderCast = this.gameObject.AddComponent<GColliderCast>();
            }
            return m_colliderCast;
        }
    }

    public GMaterial material
    {
        get
        {
            if(null == (m_material = this.gameObject.GetComponent<GMaterial>()))
            {
                m_material = this.gameObject.AddComponent<GMaterial>();
            }
            return m_material;
        }
    }

    public float unbeatableTime
    {
        get
        {
            return m_fUnbeatableTime;
        }
        set
        {
            m_fUnbeatableTime = value;
            // A value of zero or below is clamped to 0, and the renderer is shown again so the
            // object does not stay hidden after blinking.
            if(0.0f >= m_fUnbeatableTime)
            {
                m_fUnbeatableTime = 0.0f;
                material.enabledRenderer = true;
            }
        }
    }

    public virtual int floorID
    {
        get
        {
            return m_nFloorID;
        }
        set
        {
            m_nFloorID = value;
        }
    }

    public virtual float destroyDistance
    {
        get
        {
            return 12.0f;
        }
    }

    public virtual E_OBJ_TYPE objType
    {
        get
        {
            return E_OBJ_TYPE.Total;
        }
    }

    public virtual bool changed
    {
        get
        {
            return m_IsChanged;
        }
        set
        {
            // Only a real change does anything. True hides the object and false shows it again.
            if(m_IsChanged != value)
            {
                m_IsChanged = value;
                if(true == value)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    this.gameObject.SetActive(true);
                }
            }
        }
    }

    //---------------------------------------------------------------------------------------------------
    public virtual void Awake()
    {
        if(null == g_nLayerMask)
        {
            g_nLayerMask        = new int[(int)E_LAYER_MASK.Total];
            // NameToLayer gives a layer index, and shifting turns it into a mask. For example,
            // layer 8 becomes 1<<8 = 256.
            g_nLayerMask[(int)E_LAYER_MASK.Player]      = 1 << LayerMask.NameToLayer("Player");
            g_nLayerMask[(int)E_LAYER_MASK.Pet]      = 1 << LayerMask.NameToLayer("Pet");
            g_nLayerMask[(int)E_LAYER_MASK.Wall]        = 1 << LayerMask.NameToLayer("Wall");
            g_nLayerMask[(int)E_LAYER_MASK.Ground]      = 1 << LayerMask.NameToLayer("Ground");
            g_nLayerMask[(int)E_LAYER_MASK.Item]        = 1 << LayerMask.NameToLayer("Item");
            g_nLayerMask[(int)E_LAYER_MASK.Obstacle]    = 1 << LayerMask.NameToLayer("Obstacle");
        }
    }

    //---------------------------------------------------------------------------------------------------
    public virtual void Update()
    {
        // The vector runs from the camera's local position to this object's world position.
        Vector3 vDist = tmCache.position - GSingletonMono<LJStageManager>.Inst.mapCamera.tmCache.localPosition;
        cameraDistance = vDist.magnitude;
        cameraDot = Vector3.Dot(vDist.normalized, GSingletonMono<LJStageManager>.Inst.mapCamera.scrollDir);

        // A negative dot means the object lies against the scroll direction, behind the camera. It
        // is removed only when it is also farther away than its destroyDistance.
        if(0.0f > cameraDot && destroyDistance < cameraDistance)
        {
            Destroy();
        }

        if(0.0f < unbeatableTime)
        {
            // While either pause UI is open the object stays visible and the timer does not run.
            if(true == GSingletonMono<GUIManager>.Inst.Get<LJUIPause>().isShow || true == GSingletonMono<GUIManager>.Inst.Get<LJUIPauseCount>().isShow)
            {
                material.enabledRenderer = true;
            }
            else
            {
                // The renderer is toggled every frame to blink while the timer counts down.
                material.enabledRenderer = !material.enabledRenderer;
                unbeatableTime -= Time.smoothDeltaTime;
            }
        }
    }

    //---------------------------------------------------------------------------------------------------
    public virtual void Destroy()
    {
        GSingletonMono<LJMap>.Inst.RemoveObject(this);

        // Resets the camera values and invincibility, so a reused object does not act on stale
        // data.
        cameraDot               = 0.0f;
        cameraDistance          = 0.0f;
        unbeatableTime          = 0.0f;

        // The field is written directly so the changed setter's SetActive call does not run.
        m_IsChanged       = false;
    }

    public enum E_LAYER_MASK : int
    {
        Player,
        Pet,
        Wall,
        Ground,
        Item,
        Obstacle,

        Total,
    }

    public enum E_OBJ_TYPE : int
    {
        /// <summary>
        /// These four values equal their E_LAYER_MASK indices, so an object type can index
        /// g_nLayerMask. ObstacleMoveFloor continues numbering after Obstacle.
        /// </summary>
        Ground = (int)E_LAYER_MASK.Ground,
        Wall = (int)E_LAYER_MASK.Wall,
        Item = (int)E_LAYER_MASK.Item,
        Obstacle = (int)E_LAYER_MASK.Obstacle,
        ObstacleMoveFloor,
        Bullet,
        Character,
        Pet,

        Total,
        // LJObjChar indexes g_nLayerMask with these: walls met while moving, obstacles hit.
        ObstacleOnMoving = (int)E_LAYER_MASK.Wall,
        ObstacleOnWall = (int)E_LAYER_MASK.Obstacle,
    }
}
