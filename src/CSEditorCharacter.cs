/*
 * Applies the current NPC record in CSEditorData to the character. Each part's entry is looked up
 * by name, and its model or values are passed to the CSEditorAvatar on this object. Every change
 * writes the chosen id back to the record, and later calls read the record back, so hair and
 * decoration are only shown while the record has no headgear. Changing the headgear reapplies hair
 * and decoration from the record. Face and body animations are driven through two Animators, by
 * clip name in the old version and by animator parameters otherwise.
 */
using UnityEngine;

public class CSEditorCharacter : MonoBehaviour
{
    public static CSEditorCharacter s_instance;
    //--------------------------------------------------
    private CSEditorAvatar m_CSEditorAvatar;
    private CSEditorManager m_CSEditorManager;
    private CSEditorData m_CSEditorData;
    private CSEditorUIInfo m_CSEditorUIInfo;
    //--------------------------------------------------
    public Animator m_AnimatorBody;
    public Animator m_AnimatorFace;
    public RuntimeAnimatorController[] m_AnimatorController;
    public Editor_ActionType m_ActionType;

    //--------------------------------------------------
    void Awake()
    {
        s_instance = this;
        // Fetched in Awake so that init, which uses it, works when it is called from another
        // object's Start.
        m_CSEditorAvatar = this.GetComponent<CSEditorAvatar>();
    }

    public void init()
    {
        m_CSEditorAvatar.ChangePart(EDITOR_PART.BODY, "CH00B000");
    }

    //--------------------------------------------------
    void Start()
    {
        // Read in Start, after each singleton's Awake has assigned it.
        m_CSEditorData = CSEditorData.s_instance;
        m_CSEditorManager = CSEditorManager.s_instance;
        m_CSEditorUIInfo = CSEditorUIInfo.s_instance;
    }

    //--------------------------------------------------
    void Update()
    {
    }

    //--------------------------------------------------
    public void OnChange_Avatar()
    {
        // Headgear is applied first, so the hair and decoration checks below already see the
        // record's headgear value.
        OnChange_Equip(EDITOR_PART.HEADGEAR, m_CSEditorData.m_NpcInfo.m_EquipHeadgear);
        OnChange_Equip(EDITOR_PART.HAIR, m_CSEditorData.m_NpcInfo.m_EquipHair);
        OnChange_Equip(EDITOR_PART.BIKINI, m_CSEditorData.m_NpcInfo.m_EquipBikini);
        OnChange_Equip(EDITOR_PART.GLOVE, m_CSEditorData.m_NpcInfo.m_EquipGlove);
        OnChange_Equip(EDITOR_PART.WAIST, m_CSEditorData.m_NpcInfo.m_EquipWaist);
        OnChange_Equip(EDITOR_PART.SHOES, m_CSEditorData.m_NpcInfo.m_EquipShose);
        OnChange_Equip(EDITOR_PART.DECORATION, m_CSEditorData.m_NpcInfo.m_EquipDecoraction);

        OnChange_Breast(m_CSEditorData.m_NpcInfo.m_BodyBreast);
        OnChange_Face(m_CSEditorData.m_NpcInfo.m_BodyFace);

        // Skin goes last so the color also reaches the face attached by OnChange_Face.
        OnChange_Skin(m_CSEditorData.m_NpcInfo.m_BodySkin);
    }

    //--------------------------------------------------
    public void OnChange_Equip(EDITOR_PART part, string name, int state = 0)
    {
        CSEditorData_Equip data = m_CSEditorData.OnGetEquip(part, name);

        string Model = string.Empty;
        if (data != null)
        {
            // The state suffix is added to the base model name. An unknown name leaves Model
            // empty, which makes the avatar clear the part.
            Model = data.m_Model + CSEditorModelState.ComputeStateModel(state);
        }

        switch (part)
        {
            case EDITOR_PART.DECORATION:
                {
                    // The decoration is still recorded while headgear hides it, so it comes back
                    // when the headgear is removed.
                    if (m_CSEditorData.m_NpcInfo.m_EquipHeadgear == string.Empty)
                    {
                        m_CSEditorAvatar.AttachPart(part, Model);
                    }
                    if (data != null)
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipDecoraction = data.m_Id;
                    }
                    else
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipDecoraction = string.Empty;
                    }
                }
                break;
            case EDITOR_PART.WAIST:
                {
                    m_CSEditorAvatar.AttachPart(part, Model);
                    if (data != null)
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipWaist = data.m_Id;
                    }
                    else
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipWaist = string.Empty;
                    }
                }
                break;
            case EDITOR_PART.BIKINI:
                {
                    m_CSEditorAvatar.ChangePart(part, Model);
                    if (data != null)
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipBikini = data.m_Id;
                    }
                    else
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipBikini = string.Empty;
                    }
                }
                break;
            case EDITOR_PART.GLOVE:
                {
                    m_CSEditorAvatar.ChangePart(part, Model);
                    if (data != null)
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipGlove = data.m_Id;
                    }
                    else
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipGlove = string.Empty;
                    }
                }
                break;
            case EDITOR_PART.HAIR:
                {
                    // As with decoration, the hair id is recorded even while the headgear keeps it
                    // from being shown.
                    if (m_CSEditorData.m_NpcInfo.m_EquipHeadgear == string.Empty)
                    {
                        m_CSEditorAvatar.ChangePart(part, Model);
                    }
                    if (data != null)
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipHair = data.m_Id;
                    }
                    else
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipHair = string.Empty;
                    }
                }
                break;
            case EDITOR_PART.SHOES:
                {
                    m_CSEditorAvatar.ChangePart(part, Model);
                    if (data != null)
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipShose = data.m_Id;
                    }
                    else
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipShose = string.Empty;
                    }
                }
                break;
            case EDITOR_PART.HEADGEAR:
                {
                    m_CSEditorAvatar.AttachPart(EDITOR_PART.HEADGEAR, Model);

                    // The record is updated first because the hair and decoration choice below
                    // reads it.
                    if (data != null)
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipHeadgear = data.m_Id;
                    }
                    else
                    {
                        m_CSEditorData.m_NpcInfo.m_EquipHeadgear = string.Empty;
                    }

                    string hairName = string.Empty;
                    string decorationName = string.Empty;
                    // With headgear set, both names stay empty and are looked up as such; with
                    // none, the stored hair and decoration are restored.
                    if (string.IsNullOrEmpty(m_CSEditorData.m_NpcInfo.m_EquipHeadgear))
                    {
                        hairName = m_CSEditorData.m_NpcInfo.m_EquipHair;
                        decorationName = m_CSEditorData.m_NpcInfo.m_EquipDecoraction;
                    }

                    data = m_CSEditorData.OnGetEquip(EDITOR_PART.HAIR, hairName);
                    if (data != null)
                    {
                        // This reload uses the plain model name with no state suffix.
                        m_CSEditorAvatar.ChangePart(EDITOR_PART.HAIR, data.m_Model);
                    }
                    else
                    {
                        m_CSEditorAvatar.ChangePart(EDITOR_PART.HAIR, null);
                    }

                    data = m_CSEditorData.OnGetEquip(EDITOR_PART.DECORATION, decorationName);
                    if (data != null)
                    {
                        m_CSEditorAvatar.AttachPart(EDITOR_PART.DECORATION, data.m_Model);
                    }
                    else
                    {
                        m_CSEditorAvatar.AttachPart(EDITOR_PART.DECORATION, null);
                    }
                }
                break;
        }
    }

    //--------------------------------------------------
    public void OnChange_Face(string name)
    {
        CSEditorData_Face data = m_CSEditorData.OnGetFace(name);
        if (data != null)
        {
            // AttachPart runs the callback before it returns, so m_AnimatorFace already belongs to
            // the new face when the animation calls below run.
            m_CSEditorAvatar.AttachPart(EDITOR_PART.FACE, data.m_Model, OnCallbackFace);
        }
        else
        {
            m_CSEditorAvatar.AttachPart(EDITOR_PART.FACE, null);
        }

        m_CSEditorData.m_NpcInfo.m_BodyFace = name;

        // Reapplies the skin so the newly attached face object gets the current color.
        OnChange_Skin(m_CSEditorData.m_NpcInfo.m_BodySkin);

        if (CSEditorManager.s_instance.m_Editor_Version == CSEditorManager.Version.Old)
        {
            OnChangeAction_Face(m_CSEditorData.m_NpcInfo.m_ActionFaceClip);
            OnChangeEmoticons(m_CSEditorData.m_NpcInfo.m_EmoticonsClip);
        }
        else
        {
            // Stored parameters are parsed back from strings; text that is not an integer makes
            // int.Parse throw.
            OnChangeAction_Face(int.Parse(m_CSEditorData.m_NpcInfo.m_ActionFaceParm));
            OnChangeEmoticons(int.Parse(m_CSEditorData.m_NpcInfo.m_EmoticonsParm));
        }
    }
    private void OnCallbackFace(GameObject obj)
    {
        // When no face is attached, the previous Animator reference is kept.
        if (obj != null)
        {
            m_AnimatorFace = obj.GetComponent<Animator>();
        }
    }

    //--------------------------------------------------
    public void OnChange_Breast(string name)
    {
        CSEditorData_Size data = m_CSEditorData.OnGetSize(name);
        if (data != null)
        {
            // Size entries map to blend-shape indexes as L 1, M 0, S 2 and SS 3.
            m_CSEditorAvatar.ChangeBreastSize(1, data.L);
            m_CSEditorAvatar.ChangeBreastSize(0, data.M);
            m_CSEditorAvatar.ChangeBreastSize(2, data.S);
            m_CSEditorAvatar.ChangeBreastSize(3, data.SS);
        }

        // The name is recorded even when no size entry matched, and the weights are then left
        // unchanged.
        m_CSEditorData.m_NpcInfo.m_BodyBreast = name;
    }

    //--------------------------------------------------
    public void OnChange_Skin(string name)
    {
        CSEditorData_Color data = m_CSEditorData.OnGetColor(name);
        if (data != null)
        {
            // Channels are stored from 0 to 255 and scaled to 0 to 1: R 255, G 128, B 0 gives (1,
            // 0.502, 0), with alpha at 1.
            Color color = new Color(data.R / 255f, data.G / 255f, data.B / 255f);
            m_CSEditorAvatar.ChangeSkinColor(color);
        }

        m_CSEditorData.m_NpcInfo.m_BodySkin = name;
    }

    //--------------------------------------------------
    public void OnChangeAction_Face(string clipName)
    {
        // An empty clip name is ignored; otherwise the state is played by its hashed name.
        if (string.IsNullOrEmpty(clipName)) return;
        m_AnimatorFace.Play(Animator.StringToHash(clipName));
        if (m_CSEditorData.m_NpcInfo.m_ActionFaceClip != clipName)
        {
            m_CSEditorData.m_NpcInfo.m_ActionFaceClip = clipName;
        }
    }

    public void OnChangeAction_Face(int parm)
    {
        // The parameter name "ComicFcial" must match the face Animator's parameter name exactly.
        m_AnimatorFace.SetInteger("ComicFcial", parm);
        if (m_CSEditorData.m_NpcInfo.m_ActionFaceParm != parm.ToString())
        {
            // Stored as text so that OnChange_Face can parse it back later.
            m_CSEditorData.m_NpcInfo.m_ActionFaceParm = parm.ToString();
        }
    }

    public void OnChangeEmoticons(string clipName)
    {
        if (string.IsNullOrEmpty(clipName)) return;
        m_AnimatorFace.Play(Animator.StringToHash(clipName));
        if (m_CSEditorData.m_NpcInfo.m_EmoticonsClip != clipName)
        {
            m_CSEditorData.m_NpcInfo.m_EmoticonsClip = clipName;
        }
    }

    public void OnChangeEmoticons(int parm)
    {
        m_AnimatorFace.SetInteger("Facial_SP_effect", parm);
        if (m_CSEditorData.m_NpcInfo.m_EmoticonsParm != parm.ToString())
        {
            m_CSEditorData.m_NpcInfo.m_EmoticonsParm = parm.ToString();
        }
    }

    //--------------------------------------------------
    public void OnChangeAction_Body(string clip_parm)
    {
        // Old controllers are driven by state name, and other controllers by setting a bool
        // parameter of that name.
        if (m_ActionType == Editor_ActionType.Old)
        {
            m_AnimatorBody.Play(Animator.StringToHash(clip_parm));
        }
        else
        {
            m_AnimatorBody.SetBool(clip_parm, true);
        }

        if (m_CSEditorData.m_NpcInfo.m_ActionBody != clip_parm)
        {
            m_CSEditorData.m_NpcInfo.m_ActionBody = clip_parm;
        }
    }

    public void OnChangeAction_Type(int type)
    {
        // type selects an entry of m_AnimatorController, so it must be a valid index into that
        // array.
        m_AnimatorBody.runtimeAnimatorController = m_AnimatorController[type];
    }

    //--------------------------------------------------
    void OnStart() { }
    /// <summary>
    /// These and the empty method above give any event or message with these names a receiver on
    /// this object, so the call finds a target and does nothing.
    /// </summary>
    void OnHit(string _EffectObj) { }
    void OnFinish(string _state) { }
    void OnEnter() { }
    void OnEffectObj(string _EffectObj) { }
    void OnClearTrail(string _state) { }
    void OnEffectAudio(string _EffectAudio) { }
    void OnRoleAudio(string _RoleAudio) { }
    void OnActionForSkill() { }
    void OnAttackObject() { }
    void OnDetackObject() { }
    void OnActionSkillBuff() { }
}
