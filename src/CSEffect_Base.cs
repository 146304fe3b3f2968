/*
 * Base for the sprite effects. Awake finds the UIBasicSprite on this object and records its local
 * position, scale, rotation and alpha, so subclasses can restore them in Reset and tween from them
 * in Play. Clear kills any HOTween tweens on that sprite.
 */
using UnityEngine;

public class CSEffect_Base : MonoBehaviour {

    /// <summary>
    /// Null when this object has no UIBasicSprite; subclasses that use it check for null first.
    /// </summary>
    protected UIBasicSprite m_Object = null;
    public float m_Time = 0.0f;       // 動畫播放秒數
    public float m_DelayTime = 0.0f;    // 等待的時間
    public GameObject m_TargetObject = null;   // 觸發播放Function的對象
    public string m_FunName;   // 觸發對象的播放Function的名稱

    protected Vector3 m_InitPos;
    protected Vector3 m_InitScele;
    protected Quaternion m_InitRotate;
    protected float m_InitAlpha;

	// Use this for initialization
	void Awake () 
    {
        m_Object = GetComponent<UIBasicSprite>();
        if( m_Object != null )
        {
            m_InitPos = m_Object.transform.localPosition;
            m_InitScele = m_Object.transform.localScale;
            m_InitRotate = m_Object.transform.localRotation;
            m_InitAlpha = m_Object.alpha;
        }
	}
	
    // 清除特效
    public void Clear()
    {
        if( m_Object != null )
        {
            Holoville.HOTween.HOTween.Kill( m_Object );
        }
    }

    // 重置特效
    public virtual void Reset()
    {
        
    }

    // 播放特效
    public virtual void Play()
    {

    }

    // 取得此特效總花費時間 (等待+特效時間)
    public float GetSpendTime()
    {
        // Example: m_Time 0.5 and m_DelayTime 0.2 give 0.7 seconds.
        return m_Time + m_DelayTime;
    }

    // 取得此特效的等待時間
    public float GetDelayTime()
    {
        return m_DelayTime;
    }
}
