/*
 * Represents one selectable entry in the editor's item list. It holds an item's id, model, icon,
 * animator parameter and display name, and shows one of them in its label. ShowInfo and ResetInfo
 * swap the shared container's info target and toggle a red, enlarged highlight. Click swaps the
 * container's chosen target, applies the item to the character according to its part type, and
 * syncs the popup list. The singletons are cached in Start, so ShowInfo and Click rely on Start
 * having run.
 */
using UnityEngine;
//view用
public enum Editor_View
{
	ID,
	MODEL,
	ICON,
	NAME,
}
public class CSEditorElement : MonoBehaviour {

	
	private CSEditorContainer m_CSEditorContainer;
	private CSEditorCharacter m_CSEditorCharacter;
	private CSEditorData m_CSEditorData;
	private CSEditorUIInfo m_CSEditorUIInfo;


	public EDITOR_PART m_type;
	public string m_id;
	private string name;
	/// <summary>
	/// If the given text is a key in the shared language table, the setter stores its translation;
	/// otherwise it stores the text itself. For example, if the table maps "A" to "B", assigning
	/// "A" stores "B". The data singleton is fetched here when still null, because the setter may
	/// be used before Start has cached it.
	/// </summary>
	public string m_name
	{
		get
		{
			return name;
		}
		set
		{
			name = value;
			if(m_CSEditorData == null)
			{
				m_CSEditorData = CSEditorData.s_instance;
			}
			if(m_CSEditorData.m_Language.ContainsKey(name))
			{
				name = m_CSEditorData.m_Language[name];
			}
		}
	}

	public string m_modelId;
	public string m_icon;
	public string m_animatorParm;

	//view
	[SerializeField]
	private UILabel m_vale;

	[SerializeField]
	private UISprite m_background;

	private Transform m_CachaTransform;
	private Vector3 m_PositionInit;

	void Start () 
	{
		m_CSEditorContainer = CSEditorContainer.s_instance;
		m_CSEditorCharacter = CSEditorCharacter.s_instance;
		m_CSEditorData      = CSEditorData.s_instance;
		m_CSEditorUIInfo    = CSEditorUIInfo.s_instance;

		m_vale.color = Color.blue;
		m_CachaTransform = transform;
		m_PositionInit   = m_CachaTransform.localPosition;
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Clears the highlight on the element that was the container's info target before taking its
	/// place, so only one element is highlighted at a time. ResetInfo restores the blue colour and
	/// unit scale.
	/// </summary>
	public void ShowInfo()
	{
		if(m_CSEditorContainer.m_ShowInfoTarget != null)
		{
			m_CSEditorContainer.m_ShowInfoTarget.ResetInfo();
		}
		m_CSEditorContainer.m_ShowInfoTarget = this;
		m_CSEditorContainer.ShowInfo();



		m_vale.color = Color.red;
		m_CachaTransform.localScale = new Vector3(1.15f,1.15f,1.0f);
	}

	public void HideInfo()
	{

	}

	public void ResetInfo()
	{
		m_vale.color = Color.blue;
		m_CachaTransform.localScale = new Vector3(1.0f,1.0f, 1.0f);
	}

	/// <summary>
	/// The previous choice is read from the container before this element replaces it at the end,
	/// so its background goes grey first. Equipment parts are always applied at model state 0,
	/// which SetModelState(0) then matches in the container.
	/// </summary>
	public void Click()
	{
		if(m_CSEditorContainer.m_ChooseTarget != null)
		{
			m_CSEditorContainer.m_ChooseTarget.SetBackgroundSprite(false);
		}
		SetBackgroundSprite(true);

		switch(m_type)
		{
			
		case EDITOR_PART.HAIR:
		case EDITOR_PART.BIKINI:
		case EDITOR_PART.GLOVE:
		case EDITOR_PART.WAIST:
		case EDITOR_PART.SHOES:
		case EDITOR_PART.DECORATION:
		case EDITOR_PART.HEADGEAR:
			m_CSEditorCharacter.OnChange_Equip(m_type,m_id, 0);
			break;
			
		case EDITOR_PART.FACE:
			m_CSEditorCharacter.OnChange_Face(m_id);
			break;
			
		case EDITOR_PART.SKIN:
			m_CSEditorCharacter.OnChange_Skin(m_id);
			break;
			
		case EDITOR_PART.BREAST:
			m_CSEditorCharacter.OnChange_Breast(m_id);
			break;
			
		// The Old editor version drives the face action by display name. Other versions parse the
		// animator parameter as an integer, so a non-numeric value throws FormatException.
		case EDITOR_PART.ACTION_FACE:
			if(CSEditorManager.s_instance.m_Editor_Version == Editor_Ver.Old)
			{
				m_CSEditorCharacter.OnChangeAction_Face(m_name);
				
			}else
			{
				m_CSEditorCharacter.OnChangeAction_Face(int.Parse(m_animatorParm));
			}
			break;
			
		case EDITOR_PART.EMOTICONS:
			if(CSEditorManager.s_instance.m_Editor_Version == Editor_Ver.Old)
			{
				m_CSEditorCharacter.OnChangeEmoticons(m_name);
				
			}else
			{
				m_CSEditorCharacter.OnChangeEmoticons(int.Parse(m_animatorParm));
			}
			break;
			
		// Unlike face and emoticon items, this branch depends on the character's action type
		// rather than the manager's editor version, and the parameter is passed as a string.
		case EDITOR_PART.ACTION_BODY:
			if(m_CSEditorCharacter.m_ActionType == Editor_ActionType.Old)
			{
				m_CSEditorCharacter.OnChangeAction_Body(m_name);
				
			}else
			{
				m_CSEditorCharacter.OnChangeAction_Body(m_animatorParm);
			}
			break;
		}
		
		
		m_CSEditorContainer.m_ChooseTarget = this;
		m_CSEditorContainer.SetModelState(0);
		m_CSEditorUIInfo.SetPopupListValue(m_type,m_id);
	}

	public void SetBackgroundSprite(bool choose)
	{
		if(choose)
		{
			m_background.spriteName = "pillbutton_yellow";
		}else
		{
			m_background.spriteName = "pillbutton_grey";
		}
	}




	public void ChangeShowViewType(Editor_View type)
	{
		switch(type)
		{
		case Editor_View.ID:
			m_vale.text = m_id;break;
		case Editor_View.MODEL:
			m_vale.text = m_modelId;break;
		case Editor_View.ICON:
			m_vale.text = m_icon;break;
		case Editor_View.NAME:
			m_vale.text = m_name;break;
		}
	}
}
