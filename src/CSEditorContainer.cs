/*
 * Shows a pick list of editor entries for one part category, reusing a pool of row elements cloned
 * from a template. ShowContainer fills each row from the CSEditorData lookup for that category,
 * highlights the row that matches the current NPC's selection in m_CSEditorData.m_NpcInfo, and
 * hides surplus rows. SearchOnChange re-shows the stored base list and then narrows it to rows
 * whose text contains the search field. A side panel shows the details of m_ShowInfoTarget. A
 * model-state panel relays state changes from two state controls to caller callbacks and updates
 * its label from m_ChooseTarget.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSEditorContainer : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it is set before any Start runs; a later instance would overwrite it.
    /// </summary>
    public static CSEditorContainer     s_instance ;
    /// <summary>
    /// Cached from CSEditorData.s_instance in Start; ShowContainer, ShowInfo and the model lookups
    /// all go through it, so they must not run before Start.
    /// </summary>
    CSEditorData                        m_CSEditorData;

    /// <summary>
    /// Pool of row elements. ShowContainer grows it when a list is longer than the pool, and it
    /// never shrinks: surplus rows are only deactivated.
    /// </summary>
    public List<CSEditorElement>        m_Element = new List<CSEditorElement>();
    /// <summary>
    /// Template row; each clone gets the template's parent and is stacked below the template's
    /// local position.
    /// </summary>
    public GameObject                   m_ExampleElement;

    public UISprite                     m_background;
    public UILabel                      m_info;
    public UISprite                     m_icon;

    public UIScrollView                 m_ScrollView;

    /// <summary>
    /// Category of the list currently shown; SearchOnChange reuses it and ShowInfo picks its text
    /// layout from it.
    /// </summary>
    public EDITOR_PART                  m_Type;

    public Editor_View                  m_EditorViewType;
    public UILabel                      m_ShowViewType;

    /// <summary>
    /// Row whose details ShowInfo displays; it must be set before ShowInfo is called, and
    /// ShowContainer resets its info when a new list opens.
    /// </summary>
    public CSEditorElement              m_ShowInfoTarget;
    /// <summary>
    /// Row currently highlighted as the NPC's selection; SetModelState reads its m_modelId, so a
    /// row must be chosen before the model-state panel is used.
    /// </summary>
    public CSEditorElement              m_ChooseTarget;

    [SerializeField]
    GameObject                          m_ModelState;
    [SerializeField]
    UILabel m_ModelStateIndex;
    [SerializeField]
    CSEditorModelState                  m_ModelStateFront;
    [SerializeField]
    CSEditorModelState                  m_ModelStateNext;

    /// <summary>
    /// True while the info panel shows a row's details; ShowInfo sets it and HideInfo clears it.
    /// </summary>
    public bool IsSwitch = false;

    /// <summary>
    /// Caller callbacks stored by SetModelState_Front and SetModelState_Next, and forwarded by the
    /// wrapper methods after the label update.
    /// </summary>
    System.Action<int> m_Callback_ModelStateFront;
    System.Action<int> m_Callback_ModelStateNext;

    /// <summary>
    /// Unfiltered list from the last non-search ShowContainer call. The field holds the caller's
    /// list object itself, not a copy, so changes the caller later makes to that list show up in
    /// later searches.
    /// </summary>
    List<string> m_BaseElementList = new List<string>();

    [SerializeField]
    UILabel m_SearchText;

    void Awake()
    {
        s_instance = this;
    }

    void Start()
    {
        m_CSEditorData = CSEditorData.s_instance;

        // Hides the container right after setup; it only becomes visible through ShowContainer.
        gameObject.SetActive(false);

        // Clears the info icon so no sprite shows before a row is inspected.
        m_icon.spriteName = string.Empty;
    }

    void Update()
    {
        // Right mouse button (index 1) closes the container from anywhere; Update only runs while
        // the object is active, so this applies only while the list is open.
        if (Input.GetMouseButtonDown(1))
        {
            HideContainer();
        }
    }

    /// <summary>
    /// Fills the pooled rows from list: row i gets list[i] and has its fields reset. If the
    /// category lookup finds a record, the row copies its data and is highlighted when it equals
    /// the NPC's current value for that category. Rows past list.Count are hidden and the view mode
    /// is applied again. SearchOnChange passes search as true, which leaves m_BaseElementList
    /// unchanged so the full list can be rebuilt on the next keystroke.
    /// </summary>
    public void ShowContainer(EDITOR_PART type, List<string> list, bool search = false)
    {
        gameObject.SetActive(true);

        m_ScrollView.ResetPosition();

        // Clears the previous highlight before rows are marked again; otherwise a pooled row could
        // stay highlighted in a list where it no longer matches.
        if (m_ChooseTarget != null)
        {
            m_ChooseTarget.SetBackgroundSprite(false);
        }

        if (m_ShowInfoTarget != null)
        {
            m_ShowInfoTarget.ResetInfo();
        }

        if (search == false)
        {
            m_BaseElementList = list;
        }

        m_Type = type;

        // The info and model-state panels belong to the previous selection, so they are closed for
        // the new list.
        HideInfo();

        HideModelState();

        // Declared outside the loop so the hide loop below continues from the first unused row.
        int ListIndex = 0;

        for( ; ListIndex < list.Count ; ListIndex ++)
        {
            // Grows the pool by one clone only when the list is longer than the existing rows; for
            // example, a pool of 5 and a list of 7 clones rows 5 and 6.
            if (ListIndex >= m_Element.Count)
            {
                GameObject t_Element = GameObject.Instantiate(m_ExampleElement) as GameObject;
                t_Element.transform.parent = m_ExampleElement.transform.parent;
                // Each clone sits 60 units lower per index, so row 3 is placed at the template
                // position minus 180 on y.
                t_Element.transform.localPosition = m_ExampleElement.transform.localPosition + new Vector3(0, -60 * ListIndex, 0);
                t_Element.transform.localScale = Vector3.one;

                CSEditorElement t_ElementScript = t_Element.GetComponent<CSEditorElement>();

                m_Element.Add(t_ElementScript);
            }

            m_Element[ListIndex].gameObject.SetActive(true);

            // Every field of the reused row is reset first, so values from its previous use cannot
            // leak when the lookup below finds no record; the row then keeps the raw list entry as
            // its id.
            m_Element[ListIndex].m_type = type;
            m_Element[ListIndex].m_id = list[ListIndex];
            m_Element[ListIndex].m_name = string.Empty;
            m_Element[ListIndex].m_modelId = string.Empty;
            m_Element[ListIndex].m_icon = string.Empty;
            // "0" is the default animator parameter for rows without an action record.
            m_Element[ListIndex].m_animatorParm = "0";

            switch (type)
            {
                case EDITOR_PART.BIKINI :
                    {
                        // Equipment categories look up by slot. On success the row copies the
                        // record's id, name, model and icon, and it is highlighted when that id
                        // equals the NPC's item in the slot. OnGetEquip also posts a manager
                        // message when the id is empty or not found. If several rows match, the
                        // last one becomes m_ChooseTarget.
                        CSEditorData_Equip t_CSEditorData_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.BIKINI, list[ListIndex]);

                        if (t_CSEditorData_Equip != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Equip.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Equip.m_Name;
                            m_Element[ListIndex].m_modelId = t_CSEditorData_Equip.m_Model;
                            m_Element[ListIndex].m_icon = t_CSEditorData_Equip.m_Icon;
                            
                            if (m_CSEditorData.m_NpcInfo.m_EquipBikini == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
                case EDITOR_PART.DECORATION :
                {
                    CSEditorData_Equip t_CSEditorData_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.DECORATION, list[ListIndex]);

                    if (t_CSEditorData_Equip != null)
                    {
                        m_Element[ListIndex].m_id = t_CSEditorData_Equip.m_Id;
                        m_Element[ListIndex].m_name = t_CSEditorData_Equip.m_Name;
                        m_Element[ListIndex].m_modelId = t_CSEditorData_Equip.m_Model;
                        m_Element[ListIndex].m_icon = t_CSEditorData_Equip.m_Icon;

                        if (m_CSEditorData.m_NpcInfo.m_EquipDecoraction == m_Element[ListIndex].m_id)
                        {
                            m_Element[ListIndex].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[ListIndex];
                        }
                    }
                    else if (list[ListIndex] == "take off" && string.IsNullOrEmpty(m_CSEditorData.m_NpcInfo.m_EquipDecoraction))
                    {
                        // A "take off" entry has no equipment record; it is highlighted when the
                        // NPC has nothing (null or empty) in the decoration slot, marking the
                        // unequipped state as the current choice.
                        m_Element[ListIndex].SetBackgroundSprite(true);
                        m_ChooseTarget = m_Element[ListIndex];
                    }
                }
                    break;
                case EDITOR_PART.GLOVE :
                    {
                        CSEditorData_Equip t_CSEditorData_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.GLOVE, list[ListIndex]);
                        
                        if (t_CSEditorData_Equip != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Equip.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Equip.m_Name;
                            m_Element[ListIndex].m_modelId = t_CSEditorData_Equip.m_Model;
                            m_Element[ListIndex].m_icon = t_CSEditorData_Equip.m_Icon;

                            if (m_CSEditorData.m_NpcInfo.m_EquipGlove == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
                case EDITOR_PART.HAIR :
                    {
                        CSEditorData_Equip t_CSEditorData_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.HAIR, list[ListIndex]);
             
                        if (t_CSEditorData_Equip != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Equip.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Equip.m_Name;
                            m_Element[ListIndex].m_modelId = t_CSEditorData_Equip.m_Model;
                            m_Element[ListIndex].m_icon = t_CSEditorData_Equip.m_Icon;

                            if (m_CSEditorData.m_NpcInfo.m_EquipHair == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
                case EDITOR_PART.SHOES :
                    {
                        CSEditorData_Equip t_CSEditorData_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.SHOES, list[ListIndex]);

                        if (t_CSEditorData_Equip != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Equip.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Equip.m_Name;
                            m_Element[ListIndex].m_modelId = t_CSEditorData_Equip.m_Model;
                            m_Element[ListIndex].m_icon = t_CSEditorData_Equip.m_Icon;

                            if (m_CSEditorData.m_NpcInfo.m_EquipShose == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
                case EDITOR_PART.WAIST :
                {
                    CSEditorData_Equip t_CSEditorData_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.WAIST, list[ListIndex]);

                    if (t_CSEditorData_Equip != null)
                    {
                        m_Element[ListIndex].m_id = t_CSEditorData_Equip.m_Id;
                        m_Element[ListIndex].m_name = t_CSEditorData_Equip.m_Name;
                        m_Element[ListIndex].m_modelId = t_CSEditorData_Equip.m_Model;
                        m_Element[ListIndex].m_icon = t_CSEditorData_Equip.m_Icon;

                        if (m_CSEditorData.m_NpcInfo.m_EquipWaist == m_Element[ListIndex].m_id)
                        {
                            m_Element[ListIndex].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[ListIndex];
                        }
                    }
                    else if (list[ListIndex] == "take off" && string.IsNullOrEmpty(m_CSEditorData.m_NpcInfo.m_EquipWaist))
                    {
                        // The same "take off" rule as for decoration, checked against the waist
                        // slot.
                        m_Element[ListIndex].SetBackgroundSprite(true);
                        m_ChooseTarget = m_Element[ListIndex];
                    }
                }
                    break;
                case EDITOR_PART.HEADGEAR :
                {
                    CSEditorData_Equip t_CSEditorData_Equip = m_CSEditorData.OnGetEquip(EDITOR_PART.HEADGEAR, list[ListIndex]);

                    if (t_CSEditorData_Equip != null)
                    {
                        m_Element[ListIndex].m_id = t_CSEditorData_Equip.m_Id;
                        m_Element[ListIndex].m_name = t_CSEditorData_Equip.m_Name;
                        m_Element[ListIndex].m_modelId = t_CSEditorData_Equip.m_Model;
                        m_Element[ListIndex].m_icon = t_CSEditorData_Equip.m_Icon;

                        if (m_CSEditorData.m_NpcInfo.m_EquipHeadgear == m_Element[ListIndex].m_id)
                        {
                            m_Element[ListIndex].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[ListIndex];
                        }
                    }
                    else if (list[ListIndex] == "take off" && string.IsNullOrEmpty(m_CSEditorData.m_NpcInfo.m_EquipHeadgear))
                    {
                        // The same "take off" rule, checked against the headgear slot.
                        m_Element[ListIndex].SetBackgroundSprite(true);
                        m_ChooseTarget = m_Element[ListIndex];
                    }
                }
                    break;
                case EDITOR_PART.FACE :
                    {
                        // Face records carry no icon, so m_icon stays the empty string set above.
                        CSEditorData_Face t_CSEditorData_Face = m_CSEditorData.OnGetFace(list[ListIndex]);

                        if (t_CSEditorData_Face != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Face.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Face.m_Name;
                            m_Element[ListIndex].m_modelId = t_CSEditorData_Face.m_Model;

                            if (m_CSEditorData.m_NpcInfo.m_BodyFace == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
                case EDITOR_PART.SKIN :
                    {
                        CSEditorData_Color t_CSEditorData_Color = m_CSEditorData.OnGetColor(list[ListIndex]);

                        if (t_CSEditorData_Color != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Color.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Color.m_Name;
                            // For skin, the model field holds three lines with the colour's R, G
                            // and B values instead of a model id, and SearchOnChange matches
                            // against this text too. For example, R 1, G 0.8, B 0.6 gives "< R
                            // >1", "< G >0.8" and "< B >0.6" on separate lines.
                            m_Element[ListIndex].m_modelId = "< R >" + t_CSEditorData_Color.R + "\n" +
                                                             "< G >" + t_CSEditorData_Color.G + "\n" +
                                                             "< B >" + t_CSEditorData_Color.B;

                            if (m_CSEditorData.m_NpcInfo.m_BodySkin == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
                case EDITOR_PART.BREAST :
                    {
                        CSEditorData_Size t_CSEditorData_Size = m_CSEditorData.OnGetSize(list[ListIndex]);

                        if (t_CSEditorData_Size != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Size.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Size.m_Name;
                            // For breast, the model field likewise becomes four lines with the L,
                            // M, S and SS sizes.
                            m_Element[ListIndex].m_modelId = "< L >" + t_CSEditorData_Size.L + "\n" +
                                                             "< M >" + t_CSEditorData_Size.M + "\n" +
                                                             "< S >" + t_CSEditorData_Size.S + "\n" +
                                                            "< SS >" + t_CSEditorData_Size.SS;

                            if (m_CSEditorData.m_NpcInfo.m_BodyBreast == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
                case EDITOR_PART.ACTION_FACE :
                    {
                        // Action rows take their name from the clip's name, so each action entry
                        // needs an assigned clip; the row also stores the record's animator
                        // parameter.
                        CSEditorData_Action t_CSEditorData_Action = m_CSEditorData.OnGetActionFace(list[ListIndex]);

                        if (t_CSEditorData_Action != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Action.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Action.m_Clip.name;
                            m_Element[ListIndex].m_animatorParm = t_CSEditorData_Action.m_Parm;

                            if (m_CSEditorData.m_NpcInfo.m_ActionFaceClip == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }

                            // A row is also highlighted when its parameter equals the NPC's face
                            // parameter, even if its id differs. When the id test and the
                            // parameter test hit different rows, the one later in the list becomes
                            // m_ChooseTarget.
                            if (m_CSEditorData.m_NpcInfo.m_ActionFaceParm == m_Element[ListIndex].m_animatorParm)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
                case EDITOR_PART.EMOTICONS :
                {
                    CSEditorData_Action t_CSEditorData_Action = m_CSEditorData.OnGetEmoticons(list[ListIndex]);

                    if (t_CSEditorData_Action != null)
                    {
                        m_Element[ListIndex].m_id = t_CSEditorData_Action.m_Id;
                        m_Element[ListIndex].m_name = t_CSEditorData_Action.m_Clip.name;
                        m_Element[ListIndex].m_animatorParm = t_CSEditorData_Action.m_Parm;

                        if (m_CSEditorData.m_NpcInfo.m_EmoticonsClip == m_Element[ListIndex].m_id)
                        {
                            m_Element[ListIndex].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[ListIndex];
                        }

                        if (m_CSEditorData.m_NpcInfo.m_EmoticonsParm == m_Element[ListIndex].m_animatorParm)
                        {
                            m_Element[ListIndex].SetBackgroundSprite(true);
                            m_ChooseTarget = m_Element[ListIndex];
                        }
                    }
                }
                    break;
                case EDITOR_PART.ACTION_BODY :
                    {
                        // Body actions are matched by id only; OnGetActionBody picks the old or
                        // new list by the character's action type.
                        CSEditorData_Action t_CSEditorData_Action = m_CSEditorData.OnGetActionBody(list[ListIndex]);

                        if (t_CSEditorData_Action != null)
                        {
                            m_Element[ListIndex].m_id = t_CSEditorData_Action.m_Id;
                            m_Element[ListIndex].m_name = t_CSEditorData_Action.m_Clip.name;
                            m_Element[ListIndex].m_animatorParm = t_CSEditorData_Action.m_Parm;

                            if (m_CSEditorData.m_NpcInfo.m_ActionBody == m_Element[ListIndex].m_id)
                            {
                                m_Element[ListIndex].SetBackgroundSprite(true);
                                m_ChooseTarget = m_Element[ListIndex];
                            }
                        }
                    }
                    break;
            }
        }

        // Hides pooled rows past the list length, continuing from where the fill loop stopped; for
        // example, a pool of 7 rows and a list of 4 hides rows 4 to 6.
        for ( ; ListIndex < m_Element.Count ; ListIndex ++)
        {
            m_Element[ListIndex].gameObject.SetActive(false);
        }

        // Pushes the current view mode to all rows, including any just cloned.
        SetShowViewType();
    }

    public void HideContainer()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Fills the info panel from m_ShowInfoTarget. SetEquipIcon looks the icon up across atlases,
    /// and the name is replaced by its m_Language entry when one exists. Skin, breast and the three
    /// action categories use their own text layouts; every other category, face included, uses the
    /// default block with id, name, model and icon.
    /// </summary>
    public void ShowInfo()
    {
        IsSwitch = true;

        m_CSEditorData.SetEquipIcon(m_icon, m_ShowInfoTarget.m_icon);

                string t_name = m_ShowInfoTarget.m_name;

                // Names without a language entry are shown unchanged.
                if (m_CSEditorData.m_Language.ContainsKey(t_name))
                {
                    t_name = m_CSEditorData.m_Language[t_name];
                }

                string t_infoString = "[00FFFF]編號:[-]" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_id + "\n\n" +
                 "[00FFFF]名稱:[-]" + CSColor.GetBBCode( 255,255,255) + t_name + "\n\n" +
                 "[00FFFF]模型:[-]" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_modelId + "\n\n" +
                 "[00FFFF]icon:[-]" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_icon;

        if (m_Type == EDITOR_PART.SKIN)
        {
                        t_infoString = "[00FFFF]編號:[-]" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_id + "\n\n" +
                         "[00FFFF]名稱:[-]" + CSColor.GetBBCode( 255,255,255) + t_name + "\n\n" +
                         "[00FFFF]配色:[-]" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_modelId;
        }
        else if (m_Type == EDITOR_PART.BREAST)
        {
                        t_infoString = "[00FFFF]編號:[-]" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_id + "\n\n" +
                         "[00FFFF]名稱:[-]" + CSColor.GetBBCode( 255,255,255) + t_name + "\n\n" +
                         "[00FFFF]尺寸:[-]" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_modelId;
        }
        else if (m_Type == EDITOR_PART.ACTION_FACE || m_Type == EDITOR_PART.ACTION_BODY || m_Type == EDITOR_PART.EMOTICONS)
        {
                        // For actions, the first line shows the row id, the second the translated
                        // clip name, and the third the animator parameter.
                        t_infoString = "[00FFFF]名稱:" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_id + "\n\n" +
                         "[00FFFF]動作:" + CSColor.GetBBCode( 255,255,255) + t_name + "\n\n" +
                         "[00FFFF]參數:" + CSColor.GetBBCode( 255,255,255) + m_ShowInfoTarget.m_animatorParm;
        }

        // A fixed orange hint line is prefixed to every info block.
        m_info.text =  "[FF8B47]#按滑鼠右鍵即可關閉視窗#[-]\n\n" +  t_infoString;
    }

    public void HideInfo()
    {
        IsSwitch = false;

        m_icon.spriteName = string.Empty;
        m_info.text = string.Empty;
    }

    public void ClickChangeViewType()
    {
        // Steps the view mode through the integer values 0 to 3 and wraps around: 3 + 1 = 4, and 4
        // % 4 = 0.
        m_EditorViewType = (Editor_View)(((int)m_EditorViewType + 1) % 4);

        SetShowViewType();
    }

    /// <summary>
    /// Updates the mode label, then tells every pooled row, active or not, to show the chosen
    /// field, so hidden rows are already in the right mode when they are reused.
    /// </summary>
    public void SetShowViewType()
    {
        switch(m_EditorViewType)
        {
            case Editor_View.ID :
                m_ShowViewType.text = "編號";
                break;
            case Editor_View.NAME :
                m_ShowViewType.text = "名字";
                break;
            case Editor_View.MODEL :
                m_ShowViewType.text = "模型";
                break;
            case Editor_View.ICON :
                m_ShowViewType.text = "icon";
                break;
        }

        for(int i = 0;i < m_Element.Count ; i ++)
        {
            m_Element[i].ChangeShowViewType(m_EditorViewType);
        }
    }

    public void HideModelState()
    {
        m_ModelState.SetActive(false);
    }



    public void SetModelState(int state)
    {
                    // The label shows the highlighted row's model id followed by the text
                    // CSEditorModelState.ComputeStateModel builds from state; m_ChooseTarget must
                    // be set.
                    m_ModelStateIndex.text = m_ChooseTarget.m_modelId + CSEditorModelState.ComputeStateModel(state);
    }

    /// <summary>
    /// Opens the model-state panel, puts the front control into state and shows the label. The
    /// callback is kept so that each later change of that control first refreshes the label and
    /// then reaches the caller. A later call replaces the stored callback.
    /// </summary>
    public void SetModelState_Front(int state, System.Action<int> callback)
    {
        m_ModelState.SetActive(true);

        m_ModelStateFront.SetState(state);
        SetModelState(state);

        m_Callback_ModelStateFront = callback;

        m_ModelStateFront.SetCallback(Callback_ModelStateFront);
    }

    /// <summary>
    /// The label is updated first, so the caller sees the panel already matching result; a null
    /// caller callback is skipped.
    /// </summary>
    void Callback_ModelStateFront(int result)
    {
        SetModelState(result);

        if (m_Callback_ModelStateFront != null)
        {
            m_Callback_ModelStateFront(result);
        }
    }

    /// <summary>
    /// Same as SetModelState_Front but for the second control, with its own stored callback, so the
    /// two controls report independently.
    /// </summary>
    public void SetModelState_Next(int state, System.Action<int> callback)
    {
        m_ModelState.SetActive(true);

        m_ModelStateNext.SetState(state);
        SetModelState(state);
            
        m_Callback_ModelStateNext = callback;

        m_ModelStateNext.SetCallback(Callback_ModelStateNext);
    }

    void Callback_ModelStateNext(int result)
    {
        SetModelState(result);

        if (m_Callback_ModelStateNext != null)
        {
            m_Callback_ModelStateNext(result);
        }
    }

    /// <summary>
    /// Rebuilds the full list first so every base entry has an active, filled row. It then keeps
    /// rows whose id, icon, model or name contains the search text, ignoring case, and shows only
    /// those. Both calls pass search as true, so m_BaseElementList stays the full list. An empty
    /// search text matches every row, because IndexOf with an empty string returns 0.
    /// </summary>
    public void SearchOnChange()
    {
        List<string> SearchList = new List<string>();

        ShowContainer(m_Type, m_BaseElementList, true);

        // Only active rows belong to the base list; inactive ones are pool leftovers.
        foreach (CSEditorElement element in m_Element)
        {
            if (element.gameObject.activeSelf == false)
            {
                continue;
            }

            bool isSorted = false;
            if (element.m_id.IndexOf(m_SearchText.text, System.StringComparison.OrdinalIgnoreCase) >= 0) 
            {
                isSorted = true;
            }

            if (element.m_icon.IndexOf(m_SearchText.text, System.StringComparison.OrdinalIgnoreCase) >= 0) 
            {
                isSorted = true;
            }

            if (element.m_modelId.IndexOf(m_SearchText.text, System.StringComparison.OrdinalIgnoreCase) >= 0) 
            {
                isSorted = true;
            }

            if (element.m_name.IndexOf(m_SearchText.text, System.StringComparison.OrdinalIgnoreCase) >= 0) 
            {
                isSorted = true;
            }

            if (isSorted == true)
            {
                // The row's id is collected; for found records this is the record's own id, so the
                // second ShowContainer looks each one up again.
                SearchList.Add(element.m_id);
            }
        }
      

        ShowContainer(m_Type, SearchList, true);
    }



}
