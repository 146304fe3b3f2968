/*
 * Gacha variant of the effect player, with the same clone, schedule and PlayEnd flow as
 * CSPlayEffect. It differs in three ways: the object stays active after Awake, the effect on the
 * root object plays first without the EndTime check, and no script is reset before playing. The
 * longest spend time, or EndTime when given, sets when PlayEnd hides the object, calls back and
 * optionally destroys it.
 */
using UnityEngine;


/// <summary>
/// 播放特效。
/// </summary>
/// 
public class CSPlayEffectGacha : MonoBehaviour {
	public bool m_IsAutoPlay = false;
	private CSEffect_Base[] m_AllScript;
	private System.Action m_PlayEndCB;
    private bool m_IsAutoDestroy;
    private bool m_IsAutoHide;
	private bool m_PlayEnable = false;
	//------------------------------------------
	void Awake(){
		// GetComponentsInChildren also returns the root's own component, so the main effect is in
		// this list too.
		m_AllScript = gameObject.GetComponentsInChildren<CSEffect_Base>();

	}
	//------------------------------------------
	void Start(){

	}

    /// <summary>
    /// 播放镜像物件特效。 有实例化
    /// </summary>
    /// <param name="PlayEndCB">播放完成会呼叫此Callback。</param>
    /// <param name="Attach">指定物件。用来当作镜像物件的Parent。</param>
    /// <param name="IsAutoDestroy">是否自动消掉自己。true : 播放完消掉自己。</param>
    /// <param name="IsAutoHide">是否自动隐藏自己。true : 播放完隐藏自己。</param>
    /// <param name="LocalPosition">镜像物件的localPosition。</param>
    /// <returns>实例化的gameObject</returns>
    public GameObject PlayCloneGameObject(System.Action PlayEndCB, GameObject Attach, bool IsAutoDestroy = false, bool IsAutoHide = true, Vector3? LocalPosition = null)
    {
        Vector3 pos = LocalPosition != null ? LocalPosition.Value : new Vector3(0, 0, 0);
        // An active template yields an active copy. Since Awake here never hides the object, the
        // copy is live as soon as it is created.
        this.gameObject.SetActive(true);
        // Close Main
        GameObject newGo = (GameObject)Object.Instantiate(this.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        newGo.transform.parent = Attach.transform;
        newGo.transform.localScale = new Vector3(1, 1, 1);
        newGo.transform.localPosition = pos;
        newGo.SetActive(true);
        this.gameObject.SetActive(false);

        // Play
        CSPlayEffectGacha CTEffect = newGo.gameObject.GetComponentInChildren<CSPlayEffectGacha>();
        // Play runs on the copy; the template has already been hidden again above.
        CTEffect.Play(PlayEndCB, IsAutoDestroy, float.MaxValue, IsAutoHide);
        return newGo;
    }

    /// <summary>
    /// 播放镜像物件特效。 有实例化
    /// </summary>
    /// <param name="PlayEndCB">播放完成会呼叫此Callback。</param>
    /// <param name="Attach">指定物件。用来当作镜像物件的Parent。</param>
    /// <param name="IsAutoDestroy">是否自动消掉自己。true : 播放完消掉自己。</param>
    /// <param name="IsAutoHide">是否自动隐藏自己。true : 播放完隐藏自己。</param>
    /// <param name="LocalPosition">镜像物件的localPosition。</param>
    /// <param name="LocalScale">镜像物件的localScale。</param>
    /// <returns>实际需要的时间。</returns>
    public float PlayClone(System.Action PlayEndCB, GameObject Attach, bool IsAutoDestroy = false, bool IsAutoHide = true, Vector3? LocalPosition = null, Vector3? LocalScale = null)
    {
        Vector3 pos = LocalPosition != null ? LocalPosition.Value : new Vector3(0, 0, 0);
        Vector3 localScale = LocalScale != null ? LocalScale.Value : new Vector3(1, 1, 1);
        // Same activation sequence as above; only the scale is configurable here.
        this.gameObject.SetActive(true);
        // Close Main
        GameObject newGo = (GameObject)Object.Instantiate(this.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        newGo.transform.parent = Attach.transform;
        newGo.transform.localScale = localScale;
        newGo.transform.localPosition = pos;
        newGo.SetActive(true);
        this.gameObject.SetActive(false);

        // Play
        CSPlayEffectGacha CTEffect = newGo.gameObject.GetComponentInChildren<CSPlayEffectGacha>();
        // Returns the copy's spend time so the caller can wait that long; it is 0 if the copy was
        // already playing.
        float _spendTime = CTEffect.Play(PlayEndCB, IsAutoDestroy, float.MaxValue, IsAutoHide);
        return _spendTime;
    }

    /// <summary>
    /// 播放当前特效。
    /// </summary>
    /// <param name="PlayEndCB">播放完成会呼叫此Callback。</param>
    /// <param name="IsAutoDestroy">是否自动消掉自己。true : 播放完消掉自己。</param>
    /// <param name="IsAutoHide">是否自动隐藏自己。true : 播放完隐藏自己。</param>
    /// <param name="EndTime">指定结束时间。 设定小于1秒即可，设定5秒则播放5秒就要结束了，表示可能会有些效果要做中断。</param>
    /// <returns>实际需要的时间。</returns>
    public float Play(System.Action PlayEndCB = null, bool IsAutoDestroy = false, float EndTime = float.MaxValue, bool IsAutoHide = true)
    {
        m_IsAutoDestroy = IsAutoDestroy;
        m_IsAutoHide = IsAutoHide;

        float spendTime = 0.0f;
        // A call made while playing only updates the destroy and hide choices and returns 0.
        if (m_PlayEnable == false)
        {
            m_PlayEnable = true;
            this.gameObject.SetActive(true);
            m_PlayEndCB = PlayEndCB;

            if (m_AllScript != null)
            {
                // main effect
                CSEffect_Base CTEffect = gameObject.GetComponent<CSEffect_Base>();
                // The root effect plays without the EndTime check, so its time always counts
                // toward spendTime.
                CTEffect.Play();
                
                if (CTEffect.GetSpendTime() > spendTime)
                {
                    spendTime = CTEffect.GetSpendTime();
                }

                // sub effect
                foreach (CSEffect_Base _CTEffect in m_AllScript)
                {
                    // The root effect is met again in this loop and plays a second time if within
                    // EndTime. For example, a 2.5 s root, a 4 s child and an EndTime of 3 play the
                    // root twice, skip the child, and force the result from 2.5 to 3.
                    float _EffectTime = _CTEffect.GetSpendTime();

                    if (_EffectTime > EndTime)
                    {
                        continue;
                    }
                    _CTEffect.Play();

                    if (_CTEffect.GetSpendTime() > spendTime)
                    {
                        spendTime = _CTEffect.GetSpendTime();
                    }
                }
            }
            // Any explicit EndTime overrides the computed time, even one longer than every effect.
            if (EndTime != float.MaxValue)
            {
                spendTime = EndTime;
            }

            // Clears any earlier pending PlayEnd, so only this schedule fires.
            CancelInvoke();
            Invoke("PlayEnd", spendTime);
        }
        return spendTime;
    }

    /// <summary>
    /// 立即停止播放、清除特效
    /// </summary>
    public void Clear()
    {
        if (m_AllScript != null)
        {
            // Clears every cached script, the root included, but leaves m_PlayEnable and any
            // scheduled PlayEnd as they are.
            foreach (CSEffect_Base CTEffect in m_AllScript)
            {
                CTEffect.Clear();
            }
        }
    }
	public void SetEnable(bool IsEnable){
		m_PlayEnable = IsEnable;
	}
	
	private void PlayEnd(){
		// The playing flag is cleared before the callback so the callback can start a new play;
		// destruction comes last.
		m_PlayEnable = false; 
		if(m_IsAutoHide == true)
		{
			this.gameObject.SetActive(false);
		}
		if(m_PlayEndCB!=null)
		{
            m_PlayEndCB();
		}
        if (m_IsAutoDestroy)
        {
            Destroy(gameObject);
        }
	}
}
