using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// 開啟模型
/// </summary>
public class CSNeonLightForActive : MonoBehaviour
{
    /// <summary>
    /// 模型清單
    /// </summary>
    public GameObject[] m_GameObjectData;

    /// <summary>
    /// 開啟時間
    /// </summary>
    public float[] m_ShowTime;
    
    /// <summary>
    /// 延遲時間
    /// </summary>
    public float m_DelayTime;

    /// <summary>
    /// 當前模型物件
    /// </summary>
    GameObject m_NowGameObject;
    
    /// <summary>
    /// 目前
    /// </summary>
    int m_Index = -1;

    /// <summary>
    /// 開始
    /// </summary>
    public void Start()
    {
        Invoke("Init", m_DelayTime);
    }

    void Init()
    {
        //全部關閉
        foreach (GameObject go in m_GameObjectData)
        {
            if (go!=null)
            {
               // Null entries are skipped here and in Show.
               go.SetActive(false); 
            }
        }
		//開始
        Show();
    }

    void Show()
    {
		//關閉當前物件
        if (m_NowGameObject != null)
        {
            m_NowGameObject.SetActive(false);
        }
		//開啟下一個物件
        m_Index++;
        // Wraps to the first object. An empty array throws here.
        if (m_Index >= m_GameObjectData.Length)
        {
            m_Index = 0;
        }

        m_NowGameObject = m_GameObjectData[m_Index];
        // Null slots are allowed and simply show nothing for their time.
        if (m_NowGameObject != null)
        {
            m_NowGameObject.SetActive(true);
        }
		//開啟時間計時器
        Invoke("Show", m_ShowTime[m_Index]);
    }
}
