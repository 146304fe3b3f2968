/*
 * Plays every CSEffect_Base found under its object and works out how long the longest one runs.
 * When that time passes, PlayEnd hides the object, calls back and optionally destroys it. The
 * clone methods copy the object under a parent and play the copy, leaving the template inactive.
 */
using UnityEngine;

public class CSPlayEffect : MonoBehaviour {
	public bool m_IsAutoPlay = false;
	public float m_DelayTime;
	public float m_OneTime;


	private CSEffect_Base[] m_AllScript;
	private System.Action m_PlayEndCB;
    private bool m_IsAutoDestroy;
    private bool m_IsAutoHide;
	private bool m_PlayEnable = false;
	//------------------------------------------
	void Awake(){
		// The child scripts are cached once. A non-autoplay object is hidden right away until Play
		// activates it.
		m_AllScript = gameObject.GetComponentsInChildren<CSEffect_Base>();
		if(m_IsAutoPlay == false){
			gameObject.SetActive(false);
		}
	}
	//------------------------------------------
	void Start(){
		if(m_IsAutoPlay == true){
			Play(null);
		}
	}

    public GameObject PlayCloneGameObject(System.Action PlayEndCB, GameObject Attach, bool IsAutoDestroy = false , bool IsAutoHide = true , Vector3? LocalPosition = null )
    {
        Vector3 pos = LocalPosition != null ? LocalPosition.Value : new Vector3(0, 0, 0);
        // Activating the template first makes the copy come out active. The copy's Awake then
        // hides a non-autoplay copy, which the SetActive(true) below undoes.
        this.gameObject.SetActive(true);
        // Close Main
        GameObject newGo = (GameObject)Object.Instantiate(this.gameObject, new Vector3(0, 0, 0), Quaternion.identity);
        newGo.transform.parent = Attach.transform;
        newGo.transform.localScale = new Vector3(1, 1, 1);
        newGo.transform.localPosition = pos;
        newGo.SetActive(true);
        this.gameObject.SetActive(false);

        // Play
        CSPlayEffect CTEffect = newGo.gameObject.GetComponentInChildren<CSPlayEffect>();
        // The copy's own Play runs, so the timer and callback belong to the copy. This method
        // returns the copy rather than the time.
        CTEffect.Play(PlayEndCB, IsAutoDestroy, float.MaxValue, IsAutoHide);
        return newGo;
    }

	public float PlayClone( System.Action PlayEndCB ,GameObject Attach , bool IsAutoDestroy = false  , bool IsAutoHide = true , Vector3? LocalPosition = null , Vector3? LocalScale = null ){
        Vector3 pos = LocalPosition != null ? LocalPosition.Value : new Vector3(0, 0, 0);
        Vector3 localScale = LocalScale != null ? LocalScale.Value : new Vector3(1, 1, 1);
        this.gameObject.SetActive(true);
        // Close Main
        GameObject newGo = (GameObject) Object.Instantiate(this.gameObject , new Vector3(0,0,0) , Quaternion.identity);
        newGo.transform.parent = Attach.transform;
        newGo.transform.localScale = localScale;
        newGo.transform.localPosition = pos;
        newGo.SetActive(true);
        this.gameObject.SetActive(false);
		
        // Play
		CSPlayEffect CTEffect = newGo.gameObject.GetComponentInChildren<CSPlayEffect>();
		// The returned time is the copy's scheduled length, or 0 if that copy was already playing.
		float _spendTime =CTEffect.Play( PlayEndCB , IsAutoDestroy , float.MaxValue , IsAutoHide );
		return _spendTime;
	}

	public float Play(System.Action PlayEndCB = null , bool IsAutoDestroy = false , float EndTime = float.MaxValue , bool IsAutoHide = true)
	{
		m_IsAutoDestroy = IsAutoDestroy;
        m_IsAutoHide = IsAutoHide;

		float spendTime = 0.0f;
		// A call made while playing only updates the destroy and hide choices and returns 0; the
		// earlier callback and timer remain.
		if(m_PlayEnable == false){
			m_PlayEnable = true;
			this.gameObject.SetActive(true);
			m_PlayEndCB = PlayEndCB;
			if(m_AllScript != null){
				foreach(CSEffect_Base CTEffect in m_AllScript)
				{
					CTEffect.Reset();
					
					float _EffectTime = CTEffect.GetSpendTime();
					
					// Each child is reset before the check. For example, children of 1.2 s and 3.0
					// s with an EndTime of 2 play only the 1.2 s one, and the result is then
					// forced to 2.
					if(_EffectTime > EndTime){
						continue;
					}
					CTEffect.Play();
					
					if(CTEffect.GetSpendTime() > spendTime)
					{
						spendTime = CTEffect.GetSpendTime();
					}
				}
            }
            if (EndTime != float.MaxValue){
                spendTime = EndTime;
            }

            // Drops any pending PlayEnd, so only the newest schedule fires.
            CancelInvoke();
            Invoke("PlayEnd", spendTime);
		}
        return spendTime;
	}

	public void Clear(){
		if(m_AllScript != null){
			foreach(CSEffect_Base CTEffect in m_AllScript)
			{
				CTEffect.Clear();
			}
		}
	}

	/// <summary>
	/// Setting this to true makes Play ignore calls until PlayEnd runs; setting it to false allows
	/// a restart mid-play.
	/// </summary>
	public void SetEnable(bool IsEnable){
		m_PlayEnable = IsEnable;
	}
	
	private void PlayEnd(){
		// The flag is cleared before the callback, so the callback can call Play again;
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
