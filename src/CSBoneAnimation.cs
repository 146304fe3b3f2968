/*
 * Spawns a hidden clone of a SmoothMoves bone animation prefab under this object in Start;
 * PlayTakeTurn later shows the clone and plays all of its clips in order. PlayTakeTurn does
 * nothing until Start has set m_IsInitFinish, and nothing if the clone could not be made.
 */
using UnityEngine;
using SmoothMoves;

public class CSBoneAnimation : MonoBehaviour
{
    [SerializeField]
    private BoneAnimation m_boneAnimPrefab = null;
    private BoneAnimation m_boneAnimClone = null;
    /// <summary>
    /// Clip count of the clone, read once in Start; PlayTakeTurn plays clip 0 and queues the rest.
    /// </summary>
    private int m_boneAnimCount;

    public bool m_IsInitFinish = false;

    // Use this for initialization
    void Awake()
    {
     
    }

	// Use this for initialization
	void Start ()
    {
        GameObject boneAnimGameObject = Instantiate(m_boneAnimPrefab.gameObject, Vector3.zero, Quaternion.identity) as GameObject;
        if (boneAnimGameObject != null)
        {
            // Parenting comes before the local position and scale are reset, so the clone sits at
            // this object's origin at unit scale.
            boneAnimGameObject.transform.parent = transform;
            boneAnimGameObject.transform.localPosition = Vector3.zero;
            boneAnimGameObject.transform.localScale = Vector3.one;

            if (boneAnimGameObject.GetComponent<SmoothMoves.BoneAnimation>() != null)
            {
                m_boneAnimClone = boneAnimGameObject.GetComponent<SmoothMoves.BoneAnimation>();

                // 取得Animation的個數
                m_boneAnimCount = m_boneAnimClone.GetClipCount();
            }
        }

        // 將克隆物隱藏
	    if (m_boneAnimClone != null)
	    {
            m_boneAnimClone.gameObject.SetActive(false);
	    }

        // 完成初始化
        m_IsInitFinish = true;
	}

    // 播放輪到自己攻擊時的Animation
    public void PlayTakeTurn()
    {
        // 判斷是否初始化完成
        if (!m_IsInitFinish)
            return;

        // 判斷是否初始化成功
        if (m_boneAnimClone == null)
            return;

        if (m_boneAnimClone.gameObject == null)
            return;

        // 打開克隆物
        m_boneAnimClone.gameObject.SetActive(true);

        // 循序播放Animation
        m_boneAnimClone.Play(0);
        // Starts at 1 because clip 0 was just played directly; with a count of 3, clips 1 and 2
        // are queued to follow clip 0.
        for (int index = 1; index < m_boneAnimCount; ++index)
        {
            m_boneAnimClone.PlayQueued(index);    
        }
    }
}
