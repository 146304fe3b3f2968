/*
 * Builds a character avatar through a chain of asynchronous part loads: body, face, headgear,
 * hair, bikini, pants, glove, waist, shoes and decoration, then breast sizes and skin color, and
 * finally the caller's callback. Each step starts the next one from its load callback, and the
 * chain reads the ids stored by CreateCharacter, so m_equipIds must hold at least six entries. The
 * glove's quality picks the UV ball effects spawned under every m_FlagUVBall anchor. Loaded
 * equipment carrying a CSModelAppend adds extra effect and object prefabs per part; these are
 * tracked in per-part lists and destroyed when that part is judged again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CSCharControl : MonoBehaviour
{
    public CSPartAvatarChar m_CSPartAvatarChar = null;
    public CSFaceManager m_CSFaceManager = null;
    public CSHeadLook m_CSHeadLook = null;
	/// <summary>
	/// Quality of the UV balls currently requested; it starts at 0, so the first call to
	/// CreateUVBall with any nonzero quality loads effects.
	/// </summary>
	public int m_GloveQuality { get; private set; }
    static private string s_bodyModelName = "CH00B000";
    public Animator m_BodyAnimator = null;
    public ROLE_TYPE m_RoleType = ROLE_TYPE.PLAYER;
    public CSBattleSkill_Passive m_BattleSkill_Passive = null;
    public CSRoleInfoAddition m_RoleInfoAddition = null;
    /// <summary>
    /// Anchors that every spawned UV ball and model-append prefab is instanced under, one instance
    /// per anchor.
    /// </summary>
    public GameObject[] m_FlagUVBall;
    List<GameObject> m_UVBall = new List<GameObject>();
    /// <summary>
    /// Instances spawned from a part's CSModelAppend, kept per part so the next JudgeModelAppend
    /// for that part can destroy them first.
    /// </summary>
    Dictionary<PART, ArrayList> m_ModelAppendEffect = new Dictionary<PART, ArrayList>();
    Dictionary<PART, ArrayList> m_ModelAppendObject = new Dictionary<PART, ArrayList>();
    private bool m_BreastWaveEnable = true;

    void Awake()
    {
        m_BattleSkill_Passive = new CSBattleSkill_Passive();
        m_RoleInfoAddition = new CSRoleInfoAddition();
    }

    /// <summary>
    /// Passive skills get PLAYER as the side for player roles and ENEMY for every other role type.
    /// </summary>
    void Start()
    {
        // 玩家:我方
        // 敌人:敌方
        if (m_RoleType == ROLE_TYPE.PLAYER)
        {
            m_BattleSkill_Passive.Init(m_RoleType, ROLE_TYPE.PLAYER);
        }
        else
        {
            m_BattleSkill_Passive.Init(m_RoleType, ROLE_TYPE.ENEMY);
        }
        if (m_RoleType == ROLE_TYPE.PLAYER)
        {
            gameObject.SetActive(false);                   
        }

        // The pose is captured here, after the activity change above, so that SetInitTransform can
        // restore it later.
        m_initPosition = transform.position;
        m_initRotation = transform.rotation;
    }
    public Vector3 m_initPosition { get; private set; }
    public Quaternion m_initRotation { get; private set; }
    public void SetInitTransform()
    {
        transform.position = m_initPosition;
        transform.rotation = m_initRotation;
    }
    public void OnBreastWave()
    {
        if (!m_BreastWaveEnable)
        {
            return;
        }
        if (m_BodyAnimator == null)
        {
            return;
        }
        m_BodyAnimator.SetTrigger("BreastWave");
    }

    /// <summary>
    /// Destroys the current UV balls and requests one "FX_UVBall_&lt;quality&gt;" prefab per
    /// anchor; for example, quality 3 with two anchors loads "FX_UVBall_3" twice. Asking for the
    /// quality already recorded does nothing.
    /// </summary>
    public void CreateUVBall(int m_quality)
    {
        if (m_GloveQuality == m_quality)
        {

            return;
        }        
        if (m_UVBall.Count > 0)
        {
            foreach (GameObject temp in m_UVBall)
            {
                Destroy(temp);
            }
            m_UVBall.Clear();
        }
        if (m_quality > 0 || m_quality <= 6)
        {
            foreach (GameObject m_FlagObjBodyGrandFather in m_FlagUVBall)
            {
                CSLoadingGameObject.LoadPrefabAndInstanceByAsync("FX_UVBall_"+m_quality, "Prefab/Effect", true,
                    CallbackUVBall, m_FlagObjBodyGrandFather);
            }
            // The quality is recorded as soon as the loads are requested, before their callbacks
            // run.
            m_GloveQuality = m_quality;
        }        
    }

    /// <summary>
    /// Each loaded ball sits at its anchor's origin on the character's layer, and it stays hidden
    /// until EnableUVBall turns it on. Only the root gets the layer here, not its children.
    /// </summary>
    private void CallbackUVBall(GameObject obj)
    {
        if (obj == null) {
            return;
        }
        obj.transform.localPosition = Vector3.zero;
        m_UVBall.Add(obj);
        obj.layer = gameObject.layer;
        obj.SetActive(false);
    }

    public void EnableUVBall(bool enable)
    {
        if (m_UVBall == null)
        {
            return;
        }
        foreach (GameObject temp in m_UVBall)
        {
            temp.SetActive(enable);
        }
    }

    /// <summary>
    /// Hiding is honored only while the scene manager's m_IsHideBikini is set; otherwise the bikini
    /// is always shown.
    /// </summary>
    public void EnableBikini(bool enable)
    {
        if (!CSSceneManager.s_instance.m_IsHideBikini)
        {
            enable = true;
        }
        m_CSPartAvatarChar.EnableBikini(enable);
    }

    /// <summary>
    /// Old effects for the part are destroyed before anything else, so an empty name simply removes
    /// them. Only BIKINI, DECORATION, WAIST, GLOVE and SHOES have a callback. Other parts, such as
    /// HAIR, HEADGEAR and PANTS, stop after the clear.
    /// </summary>
    private void CreateModelAppend_Effect(PART part, string effectName)
    {
        ClearModelAppend_Effect(part);
        if (string.IsNullOrEmpty(effectName))
        {
            return;
        }
        System.Action<GameObject> CallBackAction = null;
        switch (part)
        {
            case PART.BIKINI: CallBackAction = CallbackModelAppend_Effect_BIKINI; break;
            case PART.DECORATION: CallBackAction = CallbackModelAppend_Effect_DECORATION; break;
            case PART.WAIST: CallBackAction = CallbackModelAppend_Effect_WAIST; break;
            case PART.GLOVE: CallBackAction = CallbackModelAppend_Effect_GLOVE; break;
            case PART.SHOES: CallBackAction = CallbackModelAppend_Effect_SHOES; break;
        }
        if (CallBackAction == null)
        {
            return;
        }
        foreach (GameObject m_FlagObjBodyGrandFather in m_FlagUVBall)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync(effectName, "Prefab/Effect", true, CallBackAction, m_FlagObjBodyGrandFather);
        }                
    }

    /// <summary>
    /// The loader's callback receives only the GameObject, so a separate method per part binds
    /// which part list the instance joins.
    /// </summary>
    private void CallbackModelAppend_Effect_BIKINI(GameObject obj)
    {
        AddModelAppend_Effect(PART.BIKINI, obj);
    }
    private void CallbackModelAppend_Effect_DECORATION(GameObject obj)
    {
        AddModelAppend_Effect(PART.DECORATION, obj);
    }
    private void CallbackModelAppend_Effect_WAIST(GameObject obj)
    {
        AddModelAppend_Effect(PART.WAIST, obj);
    }
    private void CallbackModelAppend_Effect_GLOVE(GameObject obj)
    {
        AddModelAppend_Effect(PART.GLOVE, obj);
    }
    private void CallbackModelAppend_Effect_SHOES(GameObject obj)
    {
        AddModelAppend_Effect(PART.SHOES, obj);
    }

    /// <summary>
    /// Resets the instance to its anchor's origin and copies the character's layer down its whole
    /// hierarchy before tracking it under the part.
    /// </summary>
    private void AddModelAppend_Effect(PART part, GameObject obj)
    {
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.layer = gameObject.layer;
        FindChildObject(obj.transform);
        if (!m_ModelAppendEffect.ContainsKey(part))
        {
            m_ModelAppendEffect.Add(part, new ArrayList());
        }
        m_ModelAppendEffect[part].Add(obj);
    }

    private void ClearModelAppend_Effect(PART part)
    {
        if (!m_ModelAppendEffect.ContainsKey(part))
        {
            return;            
        }
        if (m_ModelAppendEffect[part].Count == 0)
        {
            return;
        }
        foreach (GameObject temp in m_ModelAppendEffect[part])
        {
            Destroy(temp);
        }
        m_ModelAppendEffect[part].Clear();
    }

    /// <summary>
    /// Same flow as CreateModelAppend_Effect, but it uses the object lists and callbacks, and it
    /// has the same five supported parts.
    /// </summary>
    private void CreateModelAppend_Object(PART part, string objectName)
    {
        ClearModelAppend_Object(part);
        if (string.IsNullOrEmpty(objectName))
        {
            return;
        }
        System.Action<GameObject> CallBackAction = null;
        switch (part)
        {
            case PART.BIKINI: CallBackAction = CallbackModelAppend_BIKINI; break;
            case PART.DECORATION: CallBackAction = CallbackModelAppend_DECORATION; break;
            case PART.WAIST: CallBackAction = CallbackModelAppend_WAIST; break;
            case PART.GLOVE: CallBackAction = CallbackModelAppend_GLOVE; break;
            case PART.SHOES: CallBackAction = CallbackModelAppend_SHOES; break;
        }
        if (CallBackAction == null)
        {
            return;
        }
        foreach (GameObject m_FlagObjBodyGrandFather in m_FlagUVBall)
        {
            CSLoadingGameObject.LoadPrefabAndInstanceByAsync(objectName, "Prefab/Effect", true, CallBackAction, m_FlagObjBodyGrandFather);
        }                
    }

    private void CallbackModelAppend_BIKINI(GameObject obj)
    {
        AddModelAppend(PART.BIKINI, obj);
    }
    private void CallbackModelAppend_DECORATION(GameObject obj)
    {
        AddModelAppend(PART.DECORATION, obj);
    }
    private void CallbackModelAppend_WAIST(GameObject obj)
    {
        AddModelAppend(PART.WAIST, obj);
    }
    private void CallbackModelAppend_GLOVE(GameObject obj)
    {
        AddModelAppend(PART.GLOVE, obj);
    }
    private void CallbackModelAppend_SHOES(GameObject obj)
    {
        AddModelAppend(PART.SHOES, obj);
    }

    /// <summary>
    /// Same placement and layer steps as AddModelAppend_Effect, but the instance is tracked in
    /// m_ModelAppendObject.
    /// </summary>
    private void AddModelAppend(PART part, GameObject obj)
    {
        obj.transform.localPosition = Vector3.zero;
        obj.transform.localRotation = Quaternion.identity;
        obj.layer = gameObject.layer;
        FindChildObject(obj.transform);
        if (!m_ModelAppendObject.ContainsKey(part))
        {
            m_ModelAppendObject.Add(part, new ArrayList());
        }
        m_ModelAppendObject[part].Add(obj);
    }

    private void ClearModelAppend_Object(PART part)
    {
        if (!m_ModelAppendObject.ContainsKey(part))
        {
            return;
        }
        if (m_ModelAppendObject[part].Count == 0)
        {
            return;
        }
        foreach (GameObject temp in m_ModelAppendObject[part])
        {
            Destroy(temp);
        }
        m_ModelAppendObject[part].Clear();
    }

    /// <summary>
    /// Copies each node's layer to its children, depth first. Because the root's layer is set just
    /// before this call, a child two levels down ends with the root's layer, because its parent was
    /// updated first.
    /// </summary>
    private void FindChildObject(Transform obj)
    {
        foreach (Transform child in obj)
        {
            child.gameObject.layer = obj.gameObject.layer;
            if (child.childCount > 0)
            {
                FindChildObject(child);
            }
        }
    }

    private string m_faceId;
    private string m_SkinId;
    private string m_breastId;
    private string[] m_equipIds;
    private System.Action m_Callback;
    /// <summary>
    /// Passed to CSGlobalScript.s_GetChapterStepModel together with the chapter data when choosing
    /// an equipment model name.
    /// </summary>
    public bool m_useChapterStep;

    /// <summary>
    /// Stores every id for the later steps of the chain, then starts it by loading the fixed body
    /// model; the body callback moves on to the face.
    /// </summary>
    public void CreateCharacter(string faceId, string skinId, string breastId, string[] equipIds, System.Action Callback = null)
    {
        m_faceId = faceId;
        m_SkinId = skinId;
        m_breastId = breastId;
        m_equipIds = equipIds;
        m_Callback = Callback;

        m_CSPartAvatarChar.ChangePart(PART.BODY, s_bodyModelName, CallbackBody);
    }
    private void CallbackBody(GameObject obj)
    {
        CreateBodyFace(m_faceId);
    }
    /// <summary>
    /// A missing or unknown face id still calls AttachPart with a null model, so the chain reaches
    /// CallbackFace either way.
    /// </summary>
    private void CreateBodyFace(string faceId)
    {
        if (!string.IsNullOrEmpty(faceId))
        {
            CSModuleFace data = CSReadAvatarModule.s_instance.GetFaceDataByID(faceId);
            if (data != null)
            {
                m_CSPartAvatarChar.AttachPart(PART.FACE, data.m_Model, CallbackFace);
            }
            else
            {
                m_CSPartAvatarChar.AttachPart(PART.FACE, null, CallbackFace);
            }
        }
        else
        {
            m_CSPartAvatarChar.AttachPart(PART.FACE, null, CallbackFace);
        }
    }
    /// <summary>
    /// The next load is started even when no face object came back; the face Animator is handed to
    /// the face manager only when one did.
    /// </summary>
    private void CallbackFace(GameObject obj)
    {
        CreatEquip_0_1(m_equipIds[0]);
        if (obj != null)
        {
            m_CSFaceManager.m_Animator = obj.GetComponent<Animator>();
        }
    }
    private void CreatEquip_0_1(string equipId)
    {
        // Headgear is requested with the same id slot, index 0, that the hair step uses next.
        CreatEquip(PART.HEADGEAR, equipId, CallbackEquip_0_1);
    }
    private void CallbackEquip_0_1(GameObject obj)
    {
        CreatEquip_0(m_equipIds[0]);
        JudgeModelAppend(PART.HEADGEAR, obj);
    }
    private void CreatEquip_0(string equipId)
    {
        CreatEquip(PART.HAIR, equipId, CallbackEquip_0);
    }
    /// <summary>
    /// If the hair did not register with the avatar, the default hair is swapped into m_equipIds
    /// before the chain moves on.
    /// </summary>
    private void CallbackEquip_0(GameObject obj)
    {
        EquipInUseDefault_NoModel(PART.HAIR, CSDatabase.EquipOrder.Hair, obj);
        CreatEquip_1(m_equipIds[1]);
        JudgeModelAppend(PART.HAIR, obj);
    }
    private void CreatEquip_1(string equipId)
    {
        CreatEquip(PART.BIKINI, equipId, CallbackEquip_1);
    }
    private void CallbackEquip_1(GameObject obj)
    {
        EquipInUseDefault_NoModel(PART.BIKINI, CSDatabase.EquipOrder.Bikini, obj);
        CreatEquip_1_1(m_equipIds[1]);
        JudgeModelAppend(PART.BIKINI, obj);
    }
    private void CreatEquip_1_1(string equipId)
    {
        CreatEquip(PART.PANTS, equipId, CallbackEquip_1_1);
    }
    private void CallbackEquip_1_1(GameObject obj)
    {
        CreatEquip_2(m_equipIds[2]);
        JudgeModelAppend(PART.PANTS, obj);
    }
    private void CreatEquip_2(string equipId)
    {
        CreatEquip(PART.GLOVE, equipId, CallbackEquip_2);       
    }	
    /// <summary>
    /// The default swap runs first, so the quality lookup below reads the glove id that is actually
    /// in use. Players get the inventory quality of that glove; other roles get a random quality
    /// from 1 to 6, since the integer Random.Range excludes its upper bound of 7.
    /// </summary>
    private void CallbackEquip_2(GameObject obj)
	{
        EquipInUseDefault_NoModel(PART.GLOVE, CSDatabase.EquipOrder.Gloves, obj);
		CreatEquip_3(m_equipIds[3]);
        JudgeModelAppend(PART.GLOVE, obj);
        if (obj != null)
        {
            CSDatabase.InventoryInfo inventoryInfo = CSDatabase.instance.GetInventoryInfoById(m_equipIds[2]);
            if (inventoryInfo!=null)
            {
                
                if (m_RoleType == ROLE_TYPE.PLAYER)
                {
                    CreateUVBall(inventoryInfo.Quality);
                }
                else
                {
                    int temp = UnityEngine.Random.Range(1, 7);
                    CreateUVBall(temp);
                }
                
            }
            
        }
	}	
    private void CreatEquip_3(string equipId)
    {
        CreatEquip(PART.WAIST, equipId, CallbackEquip_3);
    }
    private void CallbackEquip_3(GameObject obj)
    {
        CreatEquip_4(m_equipIds[4]);
        JudgeModelAppend(PART.WAIST, obj);
    }
    private void CreatEquip_4(string equipId)
    {
        CreatEquip(PART.SHOES, equipId, CallbackEquip_4);
    }
    private void CallbackEquip_4(GameObject obj)
    {
        EquipInUseDefault_NoModel(PART.SHOES, CSDatabase.EquipOrder.Shoes, obj);
        CreatEquip_5(m_equipIds[5]);
        JudgeModelAppend(PART.SHOES, obj);
    }
    private void CreatEquip_5(string equipId)
    {
        CreatEquip(PART.DECORATION, equipId, CallbackEquip_5);
    }
    /// <summary>
    /// Decoration is the last equipment step. Breast and skin setup then run without waiting on a
    /// load.
    /// </summary>
    private void CallbackEquip_5(GameObject obj)
    {
        CreateBodyBreast(m_breastId);
        JudgeModelAppend(PART.DECORATION, obj);
    }
    /// <summary>
    /// The data's sizes go to fixed slots: M to 0, L to 1, S to 2 and SS to 3. With no id or no
    /// data, slot 0 gets 100 and the others get 0.
    /// </summary>
    private void CreateBodyBreast(string breastId)
    {
        if (!string.IsNullOrEmpty(breastId))
        {
            CSModuleBreast data = CSReadAvatarModule.s_instance.GetBreastDataByID(breastId);
            if (data != null)
            {
                m_CSPartAvatarChar.ChangeBreastSize(1, data.m_SizeL);
                m_CSPartAvatarChar.ChangeBreastSize(0, data.m_SizeM);
                m_CSPartAvatarChar.ChangeBreastSize(2, data.m_SizeS);
                m_CSPartAvatarChar.ChangeBreastSize(3, data.m_SizeSS);
            }
            else
            {
                m_CSPartAvatarChar.ChangeBreastSize(0, 100f);
                m_CSPartAvatarChar.ChangeBreastSize(1, 0f);
                m_CSPartAvatarChar.ChangeBreastSize(2, 0f);
                m_CSPartAvatarChar.ChangeBreastSize(3, 0f);
            }
        }
        else
        {
            m_CSPartAvatarChar.ChangeBreastSize(0, 100f);
            m_CSPartAvatarChar.ChangeBreastSize(1, 0f);
            m_CSPartAvatarChar.ChangeBreastSize(2, 0f);
            m_CSPartAvatarChar.ChangeBreastSize(3, 0f);
        }
        CallbackBreast();
    }
    private void CallbackBreast()
    {
        CreateBodySkin(m_SkinId);
    }
    /// <summary>
    /// Channels stored as 0 to 255 are scaled to 0 to 1; for example, (255, 128, 0) becomes about
    /// (1.0, 0.502, 0.0). A missing id or missing data leaves the color unchanged but still
    /// finishes the chain.
    /// </summary>
    private void CreateBodySkin(string skinId)
    {
        if (!string.IsNullOrEmpty(skinId))
        {
            CSModuleSkin data = CSReadAvatarModule.s_instance.GetSkinDataByID(skinId);
            if (data != null)
            {
                Color color = new Color(data.m_ColorR / 255f, data.m_ColorG / 255f, data.m_ColorB / 255f);
                m_CSPartAvatarChar.ChangeSkinColor(color);
            }
        }
        CallbackSkin_End();
    }
    private void CallbackSkin_End()
    {
        if (m_Callback != null) m_Callback();
    }

    /// <summary>
    /// WAIST, DECORATION and HEADGEAR are attached; every other part replaces the avatar's existing
    /// part. An empty id, an unknown id or an item without a model falls through to the part's
    /// default model. An unknown id or empty model also logs an analytics event when that service
    /// exists.
    /// </summary>
    private void CreatEquip(PART part, string equipId, System.Action<GameObject> Callback)
    {
        if (!string.IsNullOrEmpty(equipId))
        {
            CSDatabase.InventoryInfo data = CSDatabase.instance.GetInventoryInfoById(equipId);
            if (data != null && !string.IsNullOrEmpty(data.m_model))
            {
                string modelName = CSGlobalScript.s_GetChapterStepModel(part, data, CSGameManager.s_ChapterData, m_useChapterStep);
                if (part == PART.WAIST || part == PART.DECORATION || part == PART.HEADGEAR)
                {
                    m_CSPartAvatarChar.AttachPart(part, modelName, Callback);
                }
                else
                {
                    m_CSPartAvatarChar.ChangePart(part, modelName, Callback);
                }
                return;
            }
            else {
                if (CSTalkingData.s_instance != null)
                {
                    CSTalkingData.s_instance.OnEvent("資料錯誤", "CreatEquip", "找不到裝備-" + part.ToString());
                }
            }
        }
        
        if (part == PART.WAIST || part == PART.DECORATION || part == PART.HEADGEAR)
        {
            m_CSPartAvatarChar.AttachPart(part, CSDatabase.instance.GetDefaultModelByPart(part), Callback);
        }
        else
        {
            m_CSPartAvatarChar.ChangePart(part, CSDatabase.instance.GetDefaultModelByPart(part), Callback);
        }
    }

    /// <summary>
    /// Loaded parts without a CSModelAppend, like those whose component names nothing, drop any
    /// append instances left from a previous model of that part. A null object leaves them in
    /// place.
    /// </summary>
    private void JudgeModelAppend(PART part, GameObject obj)
    {
        if (obj == null)
        {
            return;
        }
        if (obj.GetComponent<CSModelAppend>()!=null)
        {
            string appendEffect = obj.GetComponent<CSModelAppend>().m_AppendEffect;
            CreateModelAppend_Effect(part, appendEffect);
            string appendObj = obj.GetComponent<CSModelAppend>().m_AppendObject;
            CreateModelAppend_Object(part, appendObj);
        }
        else
        {
            ClearModelAppend_Effect(part);
            ClearModelAppend_Object(part);
        }
    }

    /// <summary>
    /// Fills empty hair, bikini, glove and shoe slots, at indexes 0, 1, 2 and 4, in the caller's
    /// array, so it must run before CreateCharacter reads that array. The waist and decoration
    /// slots, 3 and 5, are left as given. Without a roleId, a fixed role id is used.
    /// </summary>
    public void EquipInUseDefault_IsNullOrEmpty(string[] equipIn, string roleId="")
    {
        if (string.IsNullOrEmpty(roleId))
        {
            roleId = "1100001";
        }
        CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById(roleId);
        if (string.IsNullOrEmpty(equipIn[0]))
        {
            equipIn[0] = roleInfo.m_defaultHair;
        }
        if (string.IsNullOrEmpty(equipIn[1]))
        {
            equipIn[1] = roleInfo.m_defaultBikini;
        }
        if (string.IsNullOrEmpty(equipIn[2]))
        {
            equipIn[2] = roleInfo.m_defaultGloves;
        }
        if (string.IsNullOrEmpty(equipIn[4]))
        {
            equipIn[4] = roleInfo.m_defaultShoes;
        }
    }

    /// <summary>
    /// If the avatar's changed-object map has no entry for the part, the slot in m_equipIds for the
    /// given order is overwritten with the fixed role's default for that order. The part is then
    /// requested again with that id.
    /// </summary>
    public void EquipInUseDefault_NoModel(PART part, CSDatabase.EquipOrder order, GameObject clone)
    {
        Dictionary<PART, string> roleChangeObject = m_CSPartAvatarChar.GetChangeObject();
        if (!roleChangeObject.ContainsKey(part))
        {
            CSDatabase.RoleInfo roleInfo = CSDatabase.instance.GetRoleInfoById("1100001");
            if (order == CSDatabase.EquipOrder.Hair)
            {
                m_equipIds[(int)order] = roleInfo.m_defaultHair;
            }
            if (order == CSDatabase.EquipOrder.Bikini)
            {
                m_equipIds[(int)order] = roleInfo.m_defaultBikini;
            }
            if (order == CSDatabase.EquipOrder.Gloves)
            {
                m_equipIds[(int)order] = roleInfo.m_defaultGloves;
            }
            if (order == CSDatabase.EquipOrder.Shoes)
            {
                m_equipIds[(int)order] = roleInfo.m_defaultShoes;
            }
            CreatEquip(part, m_equipIds[(int)order], delegate (GameObject obj) {
                clone = obj;
            });
        }
    }
}
