/*
 * Counts down a timed effect each frame and destroys its GameObject when the time runs out, while
 * a duration of zero never expires. Subclasses hook OnStart, OnEnd and OnEnd1Sec, and OnEnd is
 * reached through OnDisable, so destroying the object ends the effect.
 */
using UnityEngine;

public class LJBuff : MonoBehaviour
{
    /// <summary>
    /// Shared by every buff; it scales the countdown, so 0 pauses all timers.
    /// </summary>
    public static float TIME_SCALE = 1f;

    public LJCSVUpgrade.E_TYPE type { get; set; }

    //  남은시간.
    public float leftTime { get; set; }

    //  지속시간.
    public float duration { get; set; }

    //  무한성.
    public bool infinity { get { return Mathf.Approximately(duration, 0f); } }

    //  실제 값.
    public float value { get; set; }

    //  종료 됨.
    public bool end { get; set; }

    //  여운.
    private bool m_IsEnd1Sec;

    public virtual void Update()
    {
        //  무한히 발동됨.
        if (infinity)
            return;

        //  시간 감소.
        leftTime -= Time.deltaTime * TIME_SCALE;

        // Else-if: a frame that drops leftTime from above 1 straight to 0 or below skips
        // OnEnd1Sec.
        if (0 >= leftTime)
        {
            //  소멸 됨.
            Destroy(gameObject);
        }

        //  남은 시간 1초.
        else if (!m_IsEnd1Sec && 1 >= leftTime)
        {
            OnEnd1Sec(leftTime);
            m_IsEnd1Sec = true;
        }
    }

    void OnEnable()
    {
        m_IsEnd1Sec = false;
    }

    void OnDisable()
    {
        OnEnd();
    }

    public void Reset(float fDuration)
    {
        duration = fDuration;
        leftTime = fDuration;
        end = false;
    }

    public virtual void OnStart()
    {
        end = false;
    }

    public virtual void OnEnd()
    {
        end = true;
    }

    public virtual void OnEnd1Sec(float fLeftTime)
    {

    }
}
