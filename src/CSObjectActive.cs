/*
 * On Start, destroys each Animator found on this object and its children and turns off shadow
 * casting and receiving on each MeshRenderer found there. GetComponentsInChildren skips inactive
 * children by default.
 */
using UnityEngine;

/// <summary>
/// 物件開啟
/// 刪除動畫
/// 關閉陰影
/// </summary>
public class CSObjectActive : MonoBehaviour {

    void Start()
    {
        //刪除動畫
        Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
        foreach (Animator animator in animators)
        {
            Destroy(animator);
        }

        //關閉陰影
        MeshRenderer[] meshRenderers = gameObject.GetComponentsInChildren<MeshRenderer>();
        foreach (MeshRenderer meshRenderer in meshRenderers)
        {
            meshRenderer.castShadows = false;
            meshRenderer.receiveShadows = false;
        }
    }
}
