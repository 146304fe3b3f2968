/*
 * Builds a character from interchangeable parts on one skeleton. Awake collects every Transform
 * under this object and creates one child SkinnedMeshRenderer for each part index from 0 to 13.
 * ChangePart loads a prefab and maps its skinned mesh's bones by name onto this skeleton. It then
 * copies the mesh and materials into the part's renderer and destroys the loaded copy. AttachPart
 * instead parents a loaded prefab under a bone it finds by name, keeping one such object per part.
 * Face attachments get a cloned material whose secondary texture SetFaceTexture switches, and skin
 * color and blend-shape weights are written onto the part renderers.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSEditorAvatar : MonoBehaviour
{
    /// <summary>
    /// Textures that SetFaceTexture picks from by index; when the array is empty, AttachLoadFinish
    /// skips cloning the face material.
    /// </summary>
    public Texture[] m_FaceTexture;
    //--------------------------------------------------
    private Transform[] m_targetBones;
    public Dictionary<EDITOR_PART, SkinnedMeshRenderer> m_targetRenderers = new Dictionary<EDITOR_PART, SkinnedMeshRenderer>();
    /// <summary>
    /// At most one attached object per part; AttachPart destroys and removes the old entry before
    /// anything new is stored.
    /// </summary>
    private Dictionary<EDITOR_PART, GameObject> m_attachObject = new Dictionary<EDITOR_PART, GameObject>();
    //--------------------------------------------------
    private static Dictionary<EDITOR_PART, string> s_attachDummyName;
    static CSEditorAvatar()
    {
        s_attachDummyName = new Dictionary<EDITOR_PART, string>();
        s_attachDummyName.Add(EDITOR_PART.WAIST, "Bip001 Spine");
        s_attachDummyName.Add(EDITOR_PART.DECORATION, "Bip001 Head");
        s_attachDummyName.Add(EDITOR_PART.HEADGEAR, "Bip001 Head");
        s_attachDummyName.Add(EDITOR_PART.FACE, "Bip001 Head");
    }
    //--------------------------------------------------
    private EDITOR_PART m_ChangePart;
    private System.Action<GameObject> m_ChangeCallback;
    private System.Action<GameObject> m_AttachCallback;
    /// <summary>
    /// Bone found by AttachPart that AttachLoadFinish parents the new object under.
    /// </summary>
    private Transform m_AttachDummy;
    private EDITOR_PART m_AttachPart;
    /// <summary>
    /// Template that CloneFaceMaterial instantiates for each face; the template itself is never
    /// written to.
    /// </summary>
    public Material m_SourceFaceMaterial;
    private Material m_FaceMaterial;
    /// <summary>
    /// Index of the face texture currently applied; SetFaceTexture skips a request for this same
    /// index.
    /// </summary>
    private int m_NowFaceIndex;

    //--------------------------------------------------
    void Awake()
    {
        m_attachObject = new Dictionary<EDITOR_PART, GameObject>();
        m_targetBones = this.transform.GetComponentsInChildren<Transform>(true);

        // Each index from 0 to 13 becomes an EDITOR_PART key; the holder is named by the enum's
        // ToString, which yields the number itself if the enum has no name for it.
        for (int i = 0; i < 14; i++)
        {
            GameObject Owner = new GameObject();
            Owner.name = ((EDITOR_PART)i).ToString();
            // The holder takes this object's layer so the parts are drawn by whatever draws the
            // body.
            Owner.layer = this.gameObject.layer;
            Owner.transform.parent = this.transform;
            m_targetRenderers.Add((EDITOR_PART)i, Owner.AddComponent<SkinnedMeshRenderer>());

            m_targetRenderers[(EDITOR_PART)i].receiveShadows = false;
            // Bounds are recomputed every frame, so an animated part is not culled when it moves
            // outside its mesh's original bounds.
            m_targetRenderers[(EDITOR_PART)i].updateWhenOffscreen = true;

            // Only the parts listed here stop casting shadows; BODY, HAIR, HEADGEAR and the other
            // indices keep the default.
            switch ((EDITOR_PART)i)
            {
                case EDITOR_PART.BIKINI:
                case EDITOR_PART.GLOVE:
                case EDITOR_PART.WAIST:
                case EDITOR_PART.SHOES:
                case EDITOR_PART.DECORATION:
                case EDITOR_PART.FACE:
                    m_targetRenderers[(EDITOR_PART)i].castShadows = false;
                    break;
            }
        }
    }

    //--------------------------------------------------
    public Transform FindDummy(Transform tr, string dummyName)
    {
        foreach (Transform item in tr)
        {
            if (item.name == dummyName)
            {
                return item;
            }

            Transform target = FindDummy(item, dummyName);
            if (target != null)
            {
                return target;
            }
        }
        return null;
    }

    public void ChangePart(EDITOR_PART part, string model, System.Action<GameObject> Callback = null)
    {
        m_ChangePart = part;
        m_ChangeCallback = Callback;

        // A null or empty model hides the part and reports null, without loading anything.
        if (string.IsNullOrEmpty(model))
        {
            m_targetRenderers[part].enabled = false;

            if (m_ChangeCallback != null)
            {
                m_ChangeCallback(null);
            }
            return;
        }

        // A missing resource, or one that is not a GameObject, leaves go null, and
        // ChangeLoadFinish then hides the part.
        GameObject asset = Resources.Load("Prefab/Avatar/" + model) as GameObject;
        GameObject go = null;
        if (asset != null)
        {
            go = Instantiate(asset) as GameObject;
        }

        // Loading is synchronous, so the part is already updated and the callback has already run
        // when ChangePart returns.
        ChangeLoadFinish(go);
    }

    private void ChangeLoadFinish(GameObject go)
    {
        if (go != null)
        {
            // Only the first SkinnedMeshRenderer in the loaded prefab is used as the source.
            SkinnedMeshRenderer tempSMR = go.GetComponentInChildren<SkinnedMeshRenderer>();

            List<Transform> bones = new List<Transform>();
            // Each source bone is matched by name against this skeleton. A name with no match
            // keeps its slot as null, so the mesh's bone indices stay aligned.
            foreach (var bone in tempSMR.bones)
            {
                Transform match = null;
                foreach (var item in m_targetBones)
                {
                    if (item.name == bone.name)
                    {
                        match = item;
                        break;
                    }
                }
                // For example, source bones [Bip001 Pelvis, Extra] with no Extra on this skeleton
                // give [this skeleton's pelvis, null].
                bones.Add(match);
            }

            m_targetRenderers[m_ChangePart].enabled = true;
            m_targetRenderers[m_ChangePart].bones = bones.ToArray();
            m_targetRenderers[m_ChangePart].sharedMesh = tempSMR.sharedMesh;
            // Reading tempSMR.materials yields per-renderer copies, and the part keeps those
            // copies after the source object is destroyed.
            m_targetRenderers[m_ChangePart].materials = tempSMR.materials;

            if (m_ChangeCallback != null)
            {
                m_ChangeCallback(go);
            }
            // Destroy runs at the end of the frame, so the callback above can still inspect the
            // loaded object.
            Destroy(go);
            // Frees assets nothing refers to any more, such as those of a part that was just
            // replaced.
            Resources.UnloadUnusedAssets();
        }
        else
        {
            m_targetRenderers[m_ChangePart].enabled = false;

            if (m_ChangeCallback != null)
            {
                m_ChangeCallback(null);
            }
        }
    }

    public void AttachPart(EDITOR_PART part, string model, System.Action<GameObject> Callback = null)
    {
        m_AttachCallback = Callback;
        m_AttachPart = part;

        // The previous object is cleared first, so an empty model, an unmapped part or a missing
        // bone still leaves the part empty.
        if (m_attachObject.ContainsKey(part))
        {
            Destroy(m_attachObject[part]);
            m_attachObject.Remove(part);
        }

        if (string.IsNullOrEmpty(model))
        {
            if (m_AttachCallback != null)
            {
                m_AttachCallback(null);
            }
            return;
        }

        if (s_attachDummyName.ContainsKey(part) == false)
        {
            if (m_AttachCallback != null)
            {
                m_AttachCallback(null);
            }
            return;
        }

        string dummyName = s_attachDummyName[part];
        Transform dummy = FindDummy(transform, dummyName);
        // Kept for AttachLoadFinish, which uses it as the parent.
        m_AttachDummy = dummy;

        if (dummy == null)
        {
            Debug.Log(dummyName + " doesn't found!!");
            if (m_AttachCallback != null)
            {
                m_AttachCallback(null);
            }
            return;
        }

        GameObject asset = Resources.Load("Prefab/Avatar/" + model) as GameObject;
        if (asset != null)
        {
            GameObject go = Instantiate(asset) as GameObject;
            // Loading and attaching happen inside this same call.
            AttachLoadFinish(go);
        }
    }

    private void AttachLoadFinish(GameObject go)
    {
        if (go != null)
        {
            // Only the root's layer is set; its children keep their own layers.
            go.layer = this.gameObject.layer;
            go.transform.parent = m_AttachDummy;
            // Resetting the local transform places the prefab's pivot exactly on the bone, at unit
            // scale.
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.identity;

            // In the Old version the renderer sits on the prefab root. Otherwise a face keeps its
            // renderer on the child "CH00F001_BASE", and every other part keeps it on the root.
            if (CSEditorManager.s_instance.m_Editor_Version == CSEditorManager.Version.Old)
            {
                go.GetComponent<Renderer>().castShadows = false;
                go.GetComponent<Renderer>().receiveShadows = false;

                if (m_AttachPart == EDITOR_PART.FACE && m_FaceTexture.Length > 0)
                {
                    CloneFaceMaterial(go);
                }
            }
            else
            {
                if (m_AttachPart == EDITOR_PART.FACE)
                {
                    Transform old_face_tr = go.transform.Find("CH00F001_BASE");
                    GameObject old_face = old_face_tr != null ? old_face_tr.gameObject : null;

                    if (old_face != null)
                    {
                        go.transform.Find("CH00F001_BASE").GetComponent<Renderer>().castShadows = false;
                        go.transform.Find("CH00F001_BASE").GetComponent<Renderer>().receiveShadows = false;
                    }
                    if (m_FaceTexture.Length > 0)
                    {
                        CloneFaceMaterial(go);
                    }
                }
                else
                {
                    go.GetComponent<Renderer>().castShadows = false;
                    go.GetComponent<Renderer>().receiveShadows = false;
                }
            }
            // AttachPart has already removed any earlier entry for this part, so Add does not hit
            // a duplicate key.
            m_attachObject.Add(m_AttachPart, go);
            Resources.UnloadUnusedAssets();
        }

        if (m_AttachCallback != null)
        {
            m_AttachCallback(go);
        }
    }

    private void CloneFaceMaterial(GameObject Model)
    {
        // Set to a value no real index can match, so that SetFaceTexture(0) at the end is not
        // skipped as unchanged.
        m_NowFaceIndex = int.MaxValue;
        Material SourceMat;
        // A SkinnedMeshRenderer is preferred; a MeshRenderer is used only when the model has no
        // skinned one.
        SkinnedMeshRenderer SMR = Model.GetComponentInChildren<SkinnedMeshRenderer>();
        MeshRenderer MR = Model.GetComponentInChildren<MeshRenderer>();
        if (SMR != null)
        {
            SourceMat = SMR.materials[0];
        }
        else if (MR != null)
        {
            SourceMat = MR.material;
        }
        else
        {
            m_FaceMaterial = null;
            Debug.Log("not found face");
            return;
        }

        // A fresh clone of the template takes the textures, colors and edge thickness from the
        // model's own material and then replaces that material on the same renderer.
        m_FaceMaterial = (Material)Instantiate(m_SourceFaceMaterial);
        m_FaceMaterial.SetTexture("_MainTex", SourceMat.GetTexture("_MainTex"));
        m_FaceMaterial.SetTexture("_FalloffSampler", SourceMat.GetTexture("_FalloffSampler"));
        m_FaceMaterial.SetTexture("_RimLightSampler", SourceMat.GetTexture("_RimLightSampler"));

        m_FaceMaterial.SetColor("_Color", SourceMat.GetColor("_Color"));
        m_FaceMaterial.SetColor("_ShadowColor", SourceMat.GetColor("_ShadowColor"));
        m_FaceMaterial.SetFloat("_EdgeThickness", SourceMat.GetFloat("_EdgeThickness"));

        if (SMR != null)
        {
            SMR.material = m_FaceMaterial;
        }
        else if (MR != null)
        {
            MR.material = m_FaceMaterial;
        }
        SetFaceTexture(0);
    }

    public void SetFaceTexture(int Index)
    {
        // Indexes past the end are ignored: with 3 textures, Index 3 gives 4 > 3 and returns.
        if (Index + 1 > m_FaceTexture.Length)
        {
            return;
        }
        if (m_NowFaceIndex == Index)
        {
            return;
        }
        // The index is recorded even when there is no face material, so the same index is skipped
        // later.
        m_NowFaceIndex = Index;
        if (m_FaceMaterial != null)
        {
            m_FaceMaterial.SetTexture("_SecTex", m_FaceTexture[Index]);
        }
    }

    /// <summary>
    /// Tints the BODY and FACE part renderers and the attached face object. Old-version faces have
    /// their renderer on the root; other faces get the color on both the "CH00F001_BASE" and
    /// "emptyhead" children.
    /// </summary>
    public void ChangeSkinColor(Color color)
    {
        m_targetRenderers[EDITOR_PART.BODY].material.color = color;
        m_targetRenderers[EDITOR_PART.FACE].material.color = color;

        if (m_attachObject.ContainsKey(EDITOR_PART.FACE))
        {
            if (CSEditorManager.s_instance.m_Editor_Version == CSEditorManager.Version.Old)
            {
                m_attachObject[EDITOR_PART.FACE].GetComponent<Renderer>().material.color = color;
            }
            else
            {
                m_attachObject[EDITOR_PART.FACE].transform.Find("CH00F001_BASE").GetComponent<Renderer>().material.color = color;
                m_attachObject[EDITOR_PART.FACE].transform.Find("emptyhead").GetComponent<Renderer>().material.color = color;
            }
        }
    }

    /// <summary>
    /// Writes one blend-shape weight on the body and copies it to the bikini when the bikini has a
    /// mesh, so the bikini follows the body's shape; the bikini is written only when its weight
    /// differs.
    /// </summary>
    public void ChangeBreastSize(int index, float size)
    {
        m_targetRenderers[EDITOR_PART.BODY].SetBlendShapeWeight(index, size);

        if (m_targetRenderers[EDITOR_PART.BIKINI] != null && m_targetRenderers[EDITOR_PART.BIKINI].sharedMesh != null)
        {
            if (m_targetRenderers[EDITOR_PART.BIKINI].GetBlendShapeWeight(index) != size)
            {
                m_targetRenderers[EDITOR_PART.BIKINI].SetBlendShapeWeight(index, size);
            }
        }
    }
}
