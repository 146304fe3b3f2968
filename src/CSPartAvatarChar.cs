/*
 * Dresses a character that is built on one skeleton by swapping its parts. Awake records the
 * hierarchy's transforms and creates an empty skinned renderer for each part index from 0 to 9.
 * ChangePart loads a prefab asynchronously, and ChangeLoadFinish copies its mesh, materials and
 * name-matched bones onto that part's renderer, then destroys the loaded copy. AttachPart instead
 * parents a loaded prefab under a named bone and tracks it in m_attachObject. Both flows keep
 * their pending part, model and callback in fields and retry with the part's default model when a
 * load fails.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSPartAvatarChar : MonoBehaviour {

    /// <summary>
    /// Every transform under this object, including inactive ones and the root, captured in Awake;
    /// loaded meshes have their bones resolved against these names.
    /// </summary>
    Transform[]     m_targetBones;
    /// <summary>
    /// One renderer per part, created in Awake; ChangePart toggles enabled on it rather than
    /// removing it.
    /// </summary>
    Dictionary<PART, SkinnedMeshRenderer> m_targetRenderers = new Dictionary<PART, SkinnedMeshRenderer>();
    /// <summary>
    /// Objects parented under a bone by AttachPart, keyed by part; ChangeSkinColor checks it for
    /// FACE and ChangeLoadFinish for HEADGEAR.
    /// </summary>
    Dictionary<PART, GameObject>          m_attachObject = new Dictionary<PART, GameObject>();

    /// <summary>
    /// Name of the loaded object last applied to each part; ChangePart skips reloading when the
    /// requested model equals this value.
    /// </summary>
    Dictionary<PART, string>     m_ChangeObject = new Dictionary<PART, string>();
    public Dictionary<PART, string> GetChangeObject()
    {
        return m_ChangeObject;
    }

    /// <summary>
    /// Maps each attachable part to the bone it hangs from; AttachPart rejects any part missing
    /// here, so only WAIST, DECORATION, HEADGEAR and FACE can attach.
    /// </summary>
    static Dictionary<PART, string> s_attachDummyName = new Dictionary<PART, string>();
    static CSPartAvatarChar()
    {
        s_attachDummyName.Add(PART.WAIST, "Bip001 Spine");
        s_attachDummyName.Add(PART.DECORATION, "Bip001 Head");
        s_attachDummyName.Add(PART.HEADGEAR, "Bip001 Head");
        s_attachDummyName.Add(PART.FACE, "Bip001 Head");
    }

    // Use this for initialization
    void Awake()
    {
        m_attachObject          = new Dictionary<PART, GameObject>();
        m_ChangeObject          = new Dictionary<PART, string>();
        
        // Runs before the part objects below are created, so those new children are not in this
        // list and can never be matched as bones.
        m_targetBones           = transform.GetComponentsInChildren<Transform>(true);

        // Parts 0 to 9 each get an empty SkinnedMeshRenderer on a child named after the part and
        // placed on this object's layer; later lookups by PART rely on these keys existing.
        for (int i = 0; i < 10; ++i)
        {
            GameObject tmp              = new GameObject();
            tmp.name                    = ((PART)i).ToString();
            tmp.layer                   = gameObject.layer;
            tmp.transform.parent        = transform;
            m_targetRenderers.Add((PART)i, tmp.AddComponent<SkinnedMeshRenderer>());
            m_targetRenderers[(PART)i].receiveShadows   = false;
            // Recomputes the skinned bounds every frame even while the part is not visible.
            m_targetRenderers[(PART)i].updateWhenOffscreen  = true;
            m_targetRenderers[(PART)i].castShadows = false;
        }
    }

    #region 更換部件相關
    /// <summary>
    /// When true, ChangeLoadFinish calls Resources.UnloadUnusedAssets after each applied part;
    /// AttachLoadFinish unloads regardless of this flag.
    /// </summary>
    public static bool s_IsUnloadUnusedAssets = false;

    /// <summary>
    /// Part, callback and model of the change being applied; each async load restores its own
    /// values here just before ChangeLoadFinish runs.
    /// </summary>
    PART m_ChangePart;
    System.Action<GameObject> m_ChangeCallback;
    string m_ChangeModel;
    /// <summary>
    /// Depth-first search that tests each child before descending into it and returns the first
    /// match; tr itself is never compared, and null means no descendant has that name.
    /// </summary>
    public Transform FindDummy(Transform tr, string dummyName)
    {
        foreach (Transform child in tr)
        {
            if (child.name == dummyName)
            {
                return child;
            }
            else
            {
                Transform ret = FindDummy(child, dummyName);
                if (ret != null)
                    return ret;
            }
        }

        return null;
    }
    /// <summary>
    /// The fields set here serve the early returns below; the async lambda sets them again because
    /// another call may have overwritten them before the load returns.
    /// </summary>
    public void ChangePart(PART part, string model, System.Action<GameObject> Callback = null)
    {
        m_ChangePart = part;
        m_ChangeCallback = Callback;

        //确认当前part部件是否为model，确认则不重新载入。
        if (m_ChangeObject.ContainsKey(part) && m_ChangeObject[part] == model)
        {
            // An earlier empty-model call hides the part but leaves m_ChangeObject unchanged, so
            // asking for that model again only re-enables it; the callback gets null because
            // nothing was loaded.
            m_targetRenderers[part].enabled = true;
            if (m_ChangeCallback != null)
                m_ChangeCallback(null);
            return;
        }

        //不同则修改显示的部件model
        if (CSDataCenter.s_instance.m_BrokenToNaked == false
            && string.IsNullOrEmpty(model) == true)
        {
            // An empty model means the part's default unless m_BrokenToNaked is set, in which case
            // the empty value falls through and hides the part.
            model = CSDatabase.instance.GetDefaultModelByPart(part);
        }

        if (string.IsNullOrEmpty(model) == true)
        {
            // Hiding keeps the renderer's previous mesh and its m_ChangeObject entry.
            m_targetRenderers[part].enabled = false;

            if (m_ChangeCallback != null)
                m_ChangeCallback(null);

            return;
        }

        // Loads asynchronously; this call's part, callback and model are restored before
        // ChangeLoadFinish runs.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync(model, "Prefab/Avatar", true, (go) =>
        {
            m_ChangePart = part;
            m_ChangeCallback = Callback;
            m_ChangeModel = model;
            ChangeLoadFinish(go);
        }, null);
    }
    private void ChangeLoadFinish(GameObject go)
    {
        if (go != null)
        {
            // Only the first SkinnedMeshRenderer found in the loaded hierarchy serves as the
            // source.
            SkinnedMeshRenderer tmpClothRenderer = go.GetComponentInChildren<SkinnedMeshRenderer>();

            List<Transform> bones = new List<Transform>();
            // Bones are matched by name in the loaded renderer's order; a bone with no match keeps
            // its slot as null, so the mesh's bone indices stay aligned.
            foreach (Transform bone in tmpClothRenderer.bones)
            {
                Transform match = null;
                // A linear scan, so the first transform with a matching name wins when names
                // repeat; the cost is loaded bones times skeleton transforms.
                foreach (Transform t in m_targetBones)
                {
                    if (t.name == bone.name)
                    {
                        match = t;
                        break;
                    }
                }
                bones.Add(match);
            }

            // Mesh, materials and the remapped bones are copied onto the persistent part renderer,
            // which is why the loaded instance can be destroyed below.
            m_targetRenderers[m_ChangePart].enabled = true;
            m_targetRenderers[m_ChangePart].bones       = bones.ToArray();
            m_targetRenderers[m_ChangePart].sharedMesh  = tmpClothRenderer.sharedMesh;
            m_targetRenderers[m_ChangePart].materials   = tmpClothRenderer.materials;
            
            // Records the loaded object's name as the part's current model, which is what
            // ChangePart's duplicate check compares against.
            if (m_ChangeObject.ContainsKey(m_ChangePart) == true)
            {
                m_ChangeObject[m_ChangePart] = go.name;
            }
            else
            {
                m_ChangeObject.Add(m_ChangePart, go.name);
            }

            CSCommonFunctionScript.ReSetShader(go);
            
            GameObject.Destroy(go);

            if (s_IsUnloadUnusedAssets == true)
                Resources.UnloadUnusedAssets();

            if (m_ChangeCallback != null)
                m_ChangeCallback(go);
        }
        else if (m_ChangePart == PART.BODY && m_attachObject.ContainsKey(PART.HEADGEAR))
        {
            // A failed BODY load while a HEADGEAR object is attached clears and hides HAIR instead
            // of retrying; the empty entry makes a later non-empty hair request load again.
            m_ChangeObject[PART.HAIR] = string.Empty;
            m_targetRenderers[PART.HAIR].enabled = false;
            if (m_ChangeCallback != null)
                m_ChangeCallback(null);
        }
        else
        {
            // Reports the missing model before any fallback.
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "ChangePart", "找不到model");
            }
            // Retries with an empty model, which resolves to the part's default or hides the part;
            // if the default itself failed, the callback gets null instead.
            if (CSDataCenter.s_instance.m_BrokenToNaked == false && m_ChangeModel == CSDatabase.instance.GetDefaultModelByPart(m_ChangePart))
            {
                if (m_ChangeCallback != null)
                    m_ChangeCallback(null);
            }
            else
                ChangePart(m_ChangePart, string.Empty, m_ChangeCallback);
        }
    }
#endregion

#region 臨時部件相關
    /// <summary>
    /// Only one pending attach is tracked, so overlapping calls share these fields.
    /// </summary>
    PART m_AttachPart;
    System.Action<GameObject> m_AttachCallback;
    string m_AttachModel;
    Transform m_AttachDummy;
    /// <summary>
    /// 暂时性部件
    /// </summary>
    public void AttachPart(PART part, string model, System.Action<GameObject> Callback = null)
    {
        // Part and callback are stored before any check, so every early return uses this call's
        // values.
        m_AttachCallback = Callback;
        m_AttachPart            = part;
        if (m_attachObject.ContainsKey(part))
        {
            // Same model already attached: nothing changes and the callback gets null; a different
            // model is destroyed and dropped before the new one loads, so the part stays empty if
            // that load fails.
            if (m_attachObject[part].name == model)
            {
                if (m_AttachCallback != null)
                    m_AttachCallback(null);
                return;
            }
            else
            {
                GameObject.Destroy(m_attachObject[part]);
                m_attachObject.Remove(part);
            }
        }

        if (string.IsNullOrEmpty(model))
        {
            // Unlike ChangePart, an empty model here always resolves to the default, with no
            // m_BrokenToNaked check.
            model = CSDatabase.instance.GetDefaultModelByPart(part);
        }

        if (string.IsNullOrEmpty(model))
        {
            if (m_AttachCallback != null)
                m_AttachCallback(null);
            return;
        }

        if (!s_attachDummyName.ContainsKey(part))
        {
            if (m_AttachCallback != null)
                m_AttachCallback(null);
            return;
        }

        string dummyName = s_attachDummyName[part];
        // Several parts share the head bone, so HEADGEAR, DECORATION and FACE objects all land
        // under the same transform.
        Transform dummy = FindDummy(transform, dummyName);
        m_AttachDummy = dummy;

        if (dummy == null)
        {
            Debug.Log(dummyName + " doesn't found!!");
            if (m_AttachCallback != null)
                m_AttachCallback(null);
            return;
        }

        m_AttachModel = model;
        // The dummy and model are stored only once every check has passed, just before the load
        // starts.
        CSLoadingGameObject.LoadPrefabAndInstanceByAsync(model, "Prefab/Avatar", true, AttachLoadFinish, null);
    }
    private void AttachLoadFinish(GameObject go)
    {
        if (go != null)
        {
            go.layer = gameObject.layer;
            // Resetting local position, rotation and scale puts the object exactly on the bone's
            // pivot and orientation.
            go.transform.parent = m_AttachDummy;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            // Reads the Renderer on the loaded root itself, not on its children; shadows are
            // turned off to match the part renderers.
            go.GetComponent<Renderer>().castShadows = false;
            go.GetComponent<Renderer>().receiveShadows = false;
            // Registered only after a successful load; ChangeSkinColor tints it when the part is
            // FACE.
            m_attachObject.Add(m_AttachPart, go);
            
            CSCommonFunctionScript.ReSetShader(go);

            Resources.UnloadUnusedAssets();

            if (m_AttachCallback != null)
                m_AttachCallback(go);
        }
        else
        {
            if (CSTalkingData.s_instance != null)
            {
                CSTalkingData.s_instance.OnEvent("資料錯誤", "AttachPart", "找不到model");
            }
            // If the failed model was already the default, the callback gets null; otherwise the
            // empty-model retry loads the default, and a failure there also ends in a null
            // callback.
            if (m_AttachModel == CSDatabase.instance.GetDefaultModelByPart(m_AttachPart))
            {
                if (m_AttachCallback != null)
                    m_AttachCallback(null);
            }
            else
                AttachPart(m_AttachPart, string.Empty, m_AttachCallback);
        }
    }
    private void SetNewShader(GameObject go)
    {
        // Picks one renderer in this order: skinned on go, skinned in children, mesh on go, then
        // mesh in children.
        Renderer targetRenderer = go.GetComponent<SkinnedMeshRenderer>();
        if (targetRenderer == null)
        {
            targetRenderer = go.GetComponentInChildren<SkinnedMeshRenderer>();
            if (targetRenderer == null)
            {
                targetRenderer = go.GetComponent<MeshRenderer>();
                if (targetRenderer == null)
                {
                    targetRenderer = go.GetComponentInChildren<MeshRenderer>();
                }
            }
        }
        if (targetRenderer != null)
        {
            foreach (Material m in targetRenderer.materials)
            {
                // The base texture is read before the shader swap and copied into _ColorBase, and
                // _InkSize is set to 0 on every material.
                Texture t = m.GetTexture("_MainTex");

                m.shader = Shader.Find("Lantarel/Toon/Color");

                m.SetTexture("_ColorBase", t);
                m.SetFloat("_InkSize", 0);
            }
        }
    }
#endregion

    #region 膚色 大小

    public void ChangeSkinColor(Color color)
    {
        // Tints the body and face part renderers and, if present, the attached FACE object; all
        // other parts keep their colours.
        m_targetRenderers[PART.BODY].material.color = color;
        m_targetRenderers[PART.FACE].material.color = color;

        if (m_attachObject.ContainsKey(PART.FACE))
        {
            m_attachObject[PART.FACE].GetComponent<Renderer>().material.color = color;
        }
    }

    public void ChangeBreastSize(int index, float size)
    {
        // BIKINI and PANTS get the same blend-shape index and weight only when they hold a mesh,
        // and are written only when their weight differs.
        m_targetRenderers[PART.BODY].SetBlendShapeWeight(index, size);

        //泳衣
        if (m_targetRenderers[PART.BIKINI] != null && m_targetRenderers[PART.BIKINI].sharedMesh != null)
        {
            if (m_targetRenderers[PART.BIKINI].GetBlendShapeWeight(index) != size)
                m_targetRenderers[PART.BIKINI].SetBlendShapeWeight(index, size);
        }

        //睡衣
        if (m_targetRenderers[PART.PANTS] != null && m_targetRenderers[PART.PANTS].sharedMesh != null)
        {
            if (m_targetRenderers[PART.PANTS].GetBlendShapeWeight(index) != size)
                m_targetRenderers[PART.PANTS].SetBlendShapeWeight(index, size);
        }

    }

    #endregion

    public void EnableBikini(bool enable)
    {
        // Toggles the whole part GameObject, which is separate from the renderer.enabled flag that
        // ChangePart sets, so both must be on for the bikini to show.
        m_targetRenderers[PART.BIKINI].gameObject.SetActive(enable);
    }

    /// <summary>
    /// GO is changed in place and is not registered in m_attachObject or m_ChangeObject.
    /// </summary>
    public void CloneExploadeBikini(GameObject GO) //泳衣
    {
        if (GO == null)
        {
            return;
        }

       
        // A skinned object is rebound to this skeleton by bone name, as in ChangeLoadFinish, but
        // it keeps its own renderer.
        SkinnedMeshRenderer BikiniSkinnedMesh = GO.GetComponentInChildren<SkinnedMeshRenderer>();
        if (BikiniSkinnedMesh != null)
        {
            BikiniSkinnedMesh.gameObject.tag = "Exploder";
            BikiniSkinnedMesh.GetComponent<Renderer>().castShadows = false;
            BikiniSkinnedMesh.GetComponent<Renderer>().receiveShadows = false;
            BikiniSkinnedMesh.gameObject.layer = 16;

            List<Transform> bones = new List<Transform>();
            foreach (Transform bone in BikiniSkinnedMesh.bones)
            {
                Transform match = null;
                foreach (Transform t in m_targetBones)
                {
                    if (t.name == bone.name)
                    {
                        match = t;
                        break;
                    }
                }
                bones.Add(match);
            }
            BikiniSkinnedMesh.bones = bones.ToArray();
        }
        else
        {
            //让泳装走饰品头饰Dummy点
            string dummyName = s_attachDummyName[PART.HEADGEAR]; 


            // A non-skinned object is parented to the HEADGEAR bone with a reset local transform,
            // and this also replaces m_AttachDummy.
            Transform dummy = FindDummy(transform, dummyName);
            m_AttachDummy = dummy;

            GO.transform.parent = m_AttachDummy;
            GO.transform.localPosition = Vector3.zero;
            GO.transform.localScale = Vector3.one;
            GO.transform.localRotation = Quaternion.identity;

            // Both branches tag the object Exploder, move it to layer 16 and disable its shadows.
            GO.gameObject.tag = "Exploder";
            GO.GetComponent<Renderer>().castShadows = false;
            GO.GetComponent<Renderer>().receiveShadows = false;
            GO.gameObject.layer = 16;

            CSCommonFunctionScript.ReSetShader(GO);
        }
    }

}
