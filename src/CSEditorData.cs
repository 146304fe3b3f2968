/*
 * Holds the editor's reference data: NPC records, per-slot equipment, face, size and colour
 * tables, serialized action lists, UI atlases, a language map, and the current NPC selection in
 * m_NpcInfo. Lookup methods return the record for an id, or null when the id is empty or unknown;
 * OnGetEquip also reports the miss through CSEditorManager. The instance registers itself in
 * Awake, and in Start it caches the manager, UI info and character singletons and indexes the
 * atlases. Lookups that use those references therefore need Start to have run.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// The NPC's chosen id for each slot, body option and action. The container compares these strings
/// with row ids and parameters to decide which row is highlighted. An empty decoration, waist or
/// headgear slot marks the "take off" row as chosen.
/// </summary>
[System.Serializable]
public class CSEditorData_Npc
{
    public string m_EquipHair;
    public string m_EquipBikini;
    public string m_EquipGlove;
    public string m_EquipWaist;
    public string m_EquipShose;
    public string m_EquipDecoraction;
    public string m_EquipHeadgear;

    public string m_BodyFace;
    public string m_BodySkin;
    public string m_BodyBreast;

    public string m_ActionFaceClip;
    public string m_ActionFaceParm;
    public string m_ActionBody;
    public string m_EmoticonsClip;
    public string m_EmoticonsParm;
}

public class CSEditorData_Equip
{
    public string m_Id;
    public string m_Model;
    public string m_Name;
    public string m_Icon;
    public int m_Quality;
}

public class CSEditorData_Face
{
    public string m_Id;
    public string m_Name;
    public string m_Model;
}

/// <summary>
/// Colour record whose R, G and B values the container prints as the skin row's model text.
/// </summary>
public class CSEditorData_Color
{
    public string m_Id;
    public string m_Name;
    public float R;
    public float G;
    public float B;
}

/// <summary>
/// Size record with four values (L, M, S and SS), printed as the breast row's model text.
/// </summary>
public class CSEditorData_Size
{
    public string m_Id;
    public string m_Name;
    public float L;
    public float M;
    public float S;
    public float SS;
}

/// <summary>
/// Serializable so the action lists can be filled in the inspector; m_Parm is the animator
/// parameter string that is compared with the NPC's parameter fields.
/// </summary>
[System.Serializable]
public class CSEditorData_Action
{
    public string m_Id;
    public AnimationClip m_Clip;
    public string m_Parm;
}

public class CSEditorData : MonoBehaviour
{
    public static CSEditorData s_instance;

    CSEditorManager m_CSEditorManager;
    CSEditorUIInfo m_CSEditorUIInfo;
    CSEditorCharacter m_CSEditorCharacter;

    [SerializeField]
    UIAtlas[]                       m_UIAtlas;

    /// <summary>
    /// Old and new action lists; OnGetActionBody and OnGetActionFace choose between them by the
    /// current mode.
    /// </summary>
    [SerializeField]
    List<CSEditorData_Action> m_ListActionBody;
    [SerializeField]
    List<CSEditorData_Action> m_ListActionFace;

    [SerializeField]
    List<CSEditorData_Action> m_ListActionBody_New;
    [SerializeField]
    List<CSEditorData_Action> m_ListActionFace_New;
    [SerializeField]
    List<CSEditorData_Action> m_ListEmoticons;

    public System.Collections.Generic.List<CSEditorData_Action> ListActionBody
    {
    	get
    	{
    		return m_ListActionBody;
    	}
    }

    public System.Collections.Generic.List<CSEditorData_Action> ListActionFace
    {
        get
        {
            return m_ListActionFace;
        }
    }

    public System.Collections.Generic.List<CSEditorData_Action> ListActionBody_New
    {
        get
        {
            return m_ListActionBody_New;
        }
    }

    public System.Collections.Generic.List<CSEditorData_Action> ListActionFace_New
    {
        get
        {
            return m_ListActionFace_New;
        }
    }

    public System.Collections.Generic.List<CSEditorData_Action> ListEmoticons
    {
        get
        {
            return m_ListEmoticons;
        }
    }

    // 資料
    public Dictionary<string, CSEditorData_Npc> m_NpcData = new Dictionary<string, CSEditorData_Npc>();
    /// <summary>
    /// Lookup tables keyed by record id; OnGetEquip selects one of the equipment tables per slot.
    /// </summary>
    public Dictionary<string, CSEditorData_Face> m_bodyFace = new Dictionary<string, CSEditorData_Face>();
    public Dictionary<string, CSEditorData_Size> m_bodySize = new Dictionary<string, CSEditorData_Size>();
    public Dictionary<string, CSEditorData_Color> m_bodyColor = new Dictionary<string, CSEditorData_Color>();
    public Dictionary<string, CSEditorData_Equip> m_equipHair = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipBiki = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipGlov = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipWais = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipShoe = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipDeco = new Dictionary<string, CSEditorData_Equip>();
    public Dictionary<string, CSEditorData_Equip> m_equipHead = new Dictionary<string, CSEditorData_Equip>();
    /// <summary>
    /// The NPC being edited; the container reads its fields to decide which row is highlighted.
    /// </summary>
    public CSEditorData_Npc m_NpcInfo = new CSEditorData_Npc();

    /// <summary>
    /// Atlases keyed by atlas name and filled by SetAllAtlas; two atlases with the same name would
    /// make Dictionary.Add throw.
    /// </summary>
    public Dictionary<string, UIAtlas>              m_AllAtlas = new Dictionary<string, UIAtlas>();

    /// <summary>
    /// Maps a record name to display text; ShowInfo uses the entry when the key exists and the raw
    /// name otherwise.
    /// </summary>
    public Dictionary<string, string>               m_Language = new Dictionary<string, string>();

	void Awake()
	{
		s_instance = this;
	}

	// Use this for initialization
	void Start ()
	{
	    // Other singletons are read in Start, after every Awake has set them.
	    m_CSEditorManager = CSEditorManager.s_instance;
        m_CSEditorUIInfo = CSEditorUIInfo.s_instance;
        m_CSEditorCharacter = CSEditorCharacter.s_instance;

        SetAllAtlas();
	}
	
	void Update () 
	{
	}

    /// <summary>
    /// Returns the NPC record for id, or null for a null, empty or unknown id.
    /// </summary>
    public CSEditorData_Npc OnGetInfoByID(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            if (m_NpcData.ContainsKey(id))
            {
                return m_NpcData[id];
            }
        }

        return null;
    }

    /// <summary>
    /// The first switch only chooses the category label for messages; the second looks the id up in
    /// that slot's table. A non-empty id that is not found and an empty id each send a different
    /// message through the manager before null is returned. A part without an equipment table, such
    /// as FACE, leaves the label empty and always reports not found.
    /// </summary>
    public CSEditorData_Equip OnGetEquip(EDITOR_PART PART, string id)
    {
        string type = string.Empty;

        switch(PART)
        {
            case EDITOR_PART.HAIR :
                type = "頭髮";
                break;
            case EDITOR_PART.BIKINI :
                type = "衣服";
                break;
            case EDITOR_PART.GLOVE:
                type = "手套";
                break;
            case EDITOR_PART.WAIST:
                type = "腰帶";
                break;
            case EDITOR_PART.SHOES:
                type = "鞋子";
                break;
            case EDITOR_PART.DECORATION:
                type = "裝飾";
                break;
            case EDITOR_PART.HEADGEAR:
                type = "頭套";
                break;
        }

        if (string.IsNullOrEmpty(id) == false)
        {
            switch (PART)
            {
                case EDITOR_PART.HAIR:
                    if (m_equipHair.ContainsKey(id))
                    {
                        return m_equipHair[id];
                    }
                    break;
                case EDITOR_PART.BIKINI:
                    if (m_equipBiki.ContainsKey(id))
                    {
                        return m_equipBiki[id];
                    }
                    break;
                case EDITOR_PART.GLOVE:
                    if (m_equipGlov.ContainsKey(id))
                    {
                        return m_equipGlov[id];
                    }
                    break;
                case EDITOR_PART.WAIST:
                    if (m_equipWais.ContainsKey(id))
                    {
                        return m_equipWais[id];
                    }
                    break;
                case EDITOR_PART.SHOES:
                    if (m_equipShoe.ContainsKey(id))
                    {
                        return m_equipShoe[id];
                    }
                    break;
                case EDITOR_PART.DECORATION:
                    if (m_equipDeco.ContainsKey(id))
                    {
                        return m_equipDeco[id];
                    }
                    break;
                case EDITOR_PART.HEADGEAR:
                    if (m_equipHead.ContainsKey(id))
                    {
                        return m_equipHead[id];
                    }
                    break;
            }

            m_CSEditorManager.OnShowMessage("找不到" + type + "的資料");
        }
        else
        {
            m_CSEditorManager.OnShowMessage("沒填" + type + "的資料");
        }

        return null;
    }

    public CSEditorData_Face OnGetFace(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            if (m_bodyFace.ContainsKey(id))
            {
                return m_bodyFace[id];
            }
        }

        return null;
    }

    public CSEditorData_Color OnGetColor(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            if (m_bodyColor.ContainsKey(id))
            {
                return m_bodyColor[id];
            }
        }

        return null;
    }

    public CSEditorData_Size OnGetSize(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            if (m_bodySize.ContainsKey(id))
            {
                return m_bodySize[id];
            }
        }

        return null;
    }

    /// <summary>
    /// Linear search that returns the first entry with the id; the character's Old action type
    /// selects the old list, and any other value selects the new list.
    /// </summary>
    public CSEditorData_Action OnGetActionBody(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            if (m_CSEditorCharacter.m_ActionType == Editor_ActionType.Old)
            {
                for (int i = 0; i < m_ListActionBody.Count; i++)
                {
                    if (m_ListActionBody[i].m_Id == id)
                    {
                        return m_ListActionBody[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_ListActionBody_New.Count; i++)
                {
                    if (m_ListActionBody_New[i].m_Id == id)
                    {
                        return m_ListActionBody_New[i];
                    }
                }
            }
        }

        return null;
    }

    public CSEditorData_Action OnGetActionFace(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            // Unlike the body lookup, the face lookup picks its list by the manager's editor
            // version.
            if (CSEditorManager.s_instance.m_Editor_Version == Editor_Version.Old)
            {
                for (int i = 0; i < m_ListActionFace.Count; i++)
                {
                    if (m_ListActionFace[i].m_Id == id)
                    {
                        return m_ListActionFace[i];
                    }
                }
            }
            else
            {
                for (int i = 0; i < m_ListActionFace_New.Count; i++)
                {
                    if (m_ListActionFace_New[i].m_Id == id)
                    {
                        return m_ListActionFace_New[i];
                    }
                }
            }
        }

        return null;
    }

    public CSEditorData_Action OnGetEmoticons(string id)
    {
        if (string.IsNullOrEmpty(id) == false)
        {
            // Emoticons have a single list, with no old/new choice.
            for (int i = 0; i < m_ListEmoticons.Count; i++)
            {
                if (m_ListEmoticons[i].m_Id == id)
                {
                    return m_ListEmoticons[i];
                }
            }
        }

        return null;
    }

    public string OnFindFile(string FileName)
    {
        // Joins the manager's save folder with the name plus ".txt"; for example, folder "Saves"
        // and name "npc01" give "Saves/npc01.txt" where "/" is the separator.
        return Path.Combine(m_CSEditorManager.m_SaveFilePath, FileName + ".txt");
    }

    public void SetAllAtlas()
    {
        foreach (UIAtlas atlas in m_UIAtlas)
        {
            // Null slots in the serialized array are skipped.
            if (atlas != null)
            {
                m_AllAtlas.Add(atlas.name, atlas);
            }
        }
    }

    // 設置背包裝備的圖
    public void SetEquipIcon(UISprite sprite, string IconName)
    {
        // A null sprite is ignored; a null or empty icon name clears the sprite.
        if (sprite == null)
        {
            return;
        }

        if (IconName == null || IconName == string.Empty)
        {
            sprite.spriteName = string.Empty;
            return;
        }

        UIAtlas SearchCorrectAtlas = null;

        // Uses the first atlas that contains a sprite with that name; if several do, which one
        // wins follows the dictionary's enumeration order.
        foreach (KeyValuePair<string, UIAtlas> keyValue in m_AllAtlas)
        {
            if (keyValue.Value.GetSprite(IconName) != null)
            {
                SearchCorrectAtlas = keyValue.Value;
                break;
            }
        }

        if (SearchCorrectAtlas != null)
        {
            sprite.atlas = SearchCorrectAtlas;
            sprite.spriteName = IconName;
        }
        else
        {
            // An icon found in no atlas clears the sprite and logs the name, rather than leaving
            // the old image.
            sprite.spriteName = string.Empty;
            Debug.Log("can not foun icon : " + IconName);
        }
    }
}
