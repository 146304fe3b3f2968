/*
 * Shows the objects in m_GameObjectData one at a time by switching the alpha of their UISprites,
 * on a chain of timed Invoke calls. Start hides every sprite, collects any CSSoftEffect components
 * and schedules the first Show after m_DelayTime. Each Show hides the current object, moves the
 * index on with wrap-around, reveals the next object and schedules itself again: after m_Frequency
 * within a pass, or after m_Period once the last object is shown. RunAgain cancels the chain and
 * starts again from the first object.
 */
using UnityEngine;
using System.Collections;

public class CSContinuousTexture : MonoBehaviour {

    public GameObject[] m_GameObjectData = null;
    public float m_DelayTime = 0.0f;
    public float m_Period = 0.0f;
    public float m_Frequency = 0.1f;

    /// <summary>
    /// -1 so that the first Show increments it to index 0.
    /// </summary>
    private int m_Index = -1;
    private GameObject m_NowGameObject = null;
    private CSSoftEffect m_NowSoftEffect = null;
    /// <summary>
    /// Filled in object order, and only for objects that have a CSSoftEffect; Show reads it by the
    /// same index it uses for m_GameObjectData.
    /// </summary>
    private ArrayList m_SoftEffect = new ArrayList();

	// Use this for initialization
	public void Start () {

        foreach (GameObject obj in m_GameObjectData)
        {
            CSSoftEffect script = obj.gameObject.GetComponent<CSSoftEffect>();

            if (script != null)
            {
                m_SoftEffect.Add(script);
            }

            UISprite[] uisprite = obj.gameObject.GetComponentsInChildren<UISprite>();

            foreach (UISprite sprite in uisprite)
            {
                sprite.alpha = 0.0f;
            }
        }


        if (m_SoftEffect.Count == 0)
        {
            // Null rather than empty tells Show to skip soft effects altogether.
            m_SoftEffect = null;            
        }

        Invoke("Show", m_DelayTime);
	}

    // 顯示Texture
    void Show()
    {
        // 將原本的物件Alpha設為0
        if (m_NowGameObject != null)
        {
            UISprite[] uispritePrevious = m_NowGameObject.gameObject.GetComponentsInChildren<UISprite>();

            foreach (UISprite sprite in uispritePrevious)
            {
                sprite.alpha = 0.0f;
            }

            if (m_NowSoftEffect != null)
            {
                m_NowSoftEffect.SoftStop();
            }
        }
        

        // 找下一個物件
        ++m_Index;  // 下一個物件的index

        if (m_Index >= m_GameObjectData.Length)
        {
            m_Index = 0;
        }

        m_NowGameObject = m_GameObjectData[m_Index];

        // 將下一個物件的alpha設為1
        UISprite[] uisprite = m_NowGameObject.gameObject.GetComponentsInChildren<UISprite>();

        foreach (UISprite sprite in uisprite)
        {
            sprite.alpha = 1.0f;
        }

        if (m_SoftEffect != null)
        {
            m_NowSoftEffect = m_SoftEffect[m_Index] as CSSoftEffect;
            m_NowSoftEffect.SoftStart();
        }



        // 如果還沒到最後一個，就再跑迴圈 (這裡的資料結構暫時固定)
        if (m_Index < (m_GameObjectData.Length - 1))
        {
            // With 3 objects, indices 0 and 1 schedule the next Show after m_Frequency; index 2,
            // the last, waits m_Period before the sequence wraps to 0.
            Invoke("Show", m_Frequency);
        }
        else    // 反之，要等週期過了才在跑迴圈
        {
            Invoke("Show", m_Period);
        }
    }

    // 某些特殊時候，例如:被中斷後恢復畫面後，要重置動作
    public void RunAgain()
    {
        // Drops any pending Show, so two schedule chains never run at once; the object now on
        // screen stays visible until the next Show hides it.
        CancelInvoke();
        m_Index = -1;
        Invoke("Show", m_Frequency);
    }
}
