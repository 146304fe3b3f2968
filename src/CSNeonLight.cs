using UnityEngine;
using System.Collections;
using Holoville.HOTween;

/// <summary>
/// 霓虹燈
/// </summary>
public class CSNeonLight : MonoBehaviour
{
    
   
    /// <summary>
    /// 霓虹燈模型資料
    /// </summary>
    public GameObject[] m_GameObjectData;

    /// <summary>
    /// 播放時間
    /// </summary>
    public float m_ShowTime;
    
    /// <summary>
    /// 延遲時間
    /// </summary>
    public float m_DelayTime;

    /// <summary>
    /// 當前播放模型
    /// </summary>
    GameObject m_NowGameObject;

    /// <summary>
    /// 當前漸層效果
    /// </summary>
    CSSoftEffect m_NowSoftEffect;
	
    /// <summary>
    /// 目前
    /// </summary>
    int m_Index = -1;

    /// <summary>
    /// 漸層效果資料
    /// </summary>
    ArrayList m_SoftEffect = new ArrayList();
    
	/// <summary>
	/// 開始
	/// </summary>
    public void Start()
    {
        // Init runs after m_DelayTime seconds; nothing is hidden before then.
        Invoke("Init", m_DelayTime);
    }



    void Init()
    {
		//初始化模型
        foreach (GameObject go in m_GameObjectData)
        {
            CSSoftEffect tempSoftEffect = go.gameObject.GetComponent<CSSoftEffect>();
            if (tempSoftEffect!=null)
            {
                m_SoftEffect.Add(tempSoftEffect);
            }

            UIRect []temp = go.gameObject.GetComponentsInChildren<UIRect>();
            foreach (UIRect uir in temp)
            {
                // Every object starts fully transparent so that only the current one is visible.
                uir.alpha = 0.0f;
            }
        }

        // Setting the list to null marks that no object has a CSSoftEffect.
        if (m_SoftEffect.Count==0)
        {
            m_SoftEffect = null;
        }
		
		//開始播放
        Show();
    }

    
    void Show()
    {
        UIRect[] UIRects;

		//關閉當前模型
        if (m_NowGameObject!=null)
        {

            UIRects = m_NowGameObject.gameObject.GetComponentsInChildren<UIRect>();
            foreach (UIRect uir in UIRects)
            {
                uir.alpha = 0.0f;
            }

            if (m_NowSoftEffect!=null)
            {
                m_NowSoftEffect.SoftStop();
            }
        }

		//開啟下一個模型
		m_Index++;
        // Wraps to the first object, so the objects cycle endlessly; an empty m_GameObjectData
        // throws here.
        if (m_Index >= m_GameObjectData.Length)
        {
            m_Index = 0;
        }

        m_NowGameObject = m_GameObjectData[m_Index];
        UIRects = m_NowGameObject.gameObject.GetComponentsInChildren<UIRect>();
        foreach (UIRect uir in UIRects)
        {
            uir.alpha = 1.0f;
        }

        if (m_SoftEffect!=null)
        {
            // Looked up on the current object, so it matches even when only some objects have one.
            m_NowSoftEffect = m_NowGameObject.gameObject.GetComponent<CSSoftEffect>();
            if (m_NowSoftEffect!=null)
            {
                m_NowSoftEffect.SoftStart();
            }
        }
		
		//計時器
        Invoke("Show", m_ShowTime);


    }
}
