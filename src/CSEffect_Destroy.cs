/*
 * Destroys its GameObject by the rule chosen in m_EffectDestroy: either once it has no children,
 * or once it has stayed at the same local position for 5 seconds in total.
 */
using UnityEngine;

public class CSEffect_Destroy : MonoBehaviour {

    public EffectDestroy m_EffectDestroy = EffectDestroy.ChildCountZero;

    private Vector3 m_RecordPosition;
    private float m_Timer = 0.0f;

	// Use this for initialization
	void Start () 
    {
	    
	}
	
	// Update is called once per frame
	void Update () 
    {
        switch (m_EffectDestroy)
        {
            case EffectDestroy.ChildCountZero:   // 子物件全部消滅
                if (this.transform.childCount == 0)
                {
                    Destroy(this.gameObject);
                }
                break;
            case EffectDestroy.UseTrailRenderer:  // 依靠拖曳特效
                // Time is added only on frames where the position matches the recorded one.
                if (m_RecordPosition == this.transform.localPosition)
                {
                    if (m_Timer < 5.0f)
                    {
                        m_Timer += Time.deltaTime;
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }    
                }
                else
                {
                    // A frame with movement only records the new position; the timer is not
                    // cleared.
                    m_RecordPosition = this.transform.localPosition;
                }
                break;
        }
	}
}
