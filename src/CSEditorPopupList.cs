/*
 * Backs one part's drop-down list. It holds the sorted item list that ShowContainer hands to the
 * shared container, plus a model state kept in 0 to 2. Its own front and next buttons and the
 * container's matching buttons all call the same callbacks. Those callbacks store the wrapped
 * state, write it back into the buttons, and re-equip the NPC's current item for this part with
 * that state.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
public class CSEditorPopupList : MonoBehaviour {

	[SerializeField]
	private UILabel m_Value;
	[SerializeField]
	private UILabel m_State;
	[SerializeField]
	private CSEditorModelState m_ModelStateFront;
	[SerializeField]
	private CSEditorModelState m_ModelStateNext;

	private CSEditorUIInfo m_CSEditorUIInfo;
	private CSEditorCharacter m_CSEditorCharacter;
	private CSEditorData    m_CSEditorData;

	public List<string> m_items = new List<string>();
	public EDITOR_PART m_Type;
	private int state;
	public string m_value
	{
		get
		{
			return m_Value.text;
		}
		set
		{
			m_Value.text = value;
		}
	}
	public int State
	{
		get
		{
			return state;
		}
		set
		{
			// Wrapping here turns a button counter of 3 or -1 into 0 or 2 before it is shown or
			// used.
			state = CSEditorModelState.ComputeState(value);
			if(m_State != null)
			{
				m_State.text = state.ToString();
			}
		}
	}
	void Start () 
	{
		m_CSEditorUIInfo     = CSEditorUIInfo.s_instance;
		m_CSEditorCharacter  = CSEditorCharacter.s_instance;
		m_CSEditorData       = CSEditorData.s_instance;

		if(m_ModelStateFront != null)
		{
			m_ModelStateFront.SetCallback(CallBack_ModelStateFront);
		}
		if(m_ModelStateNext != null)
		{
			m_ModelStateNext.SetCallback(CallBack_ModelStateNext);
		}
	}

	/// <summary>
	/// The "take off" entry is inserted after sorting, so it stays first for the parts that can be
	/// removed.
	/// </summary>
	public void SortItemList()
	{
		m_items.Sort ();

		if(m_Type == EDITOR_PART.WAIST)
		{
			m_items.Insert(0,"take off");
		}
		if(m_Type == EDITOR_PART.DECORATION)
		{
			m_items.Insert(0,"take off");
		}
		if(m_Type == EDITOR_PART.HEADGEAR)
		{
			m_items.Insert(0,"take off");
		}
	}


	public void ShowContainer()
	{
		m_CSEditorUIInfo.m_Container.ShowContainer (m_Type, m_items,false);

		if(m_ModelStateFront != null)
		{
			m_CSEditorUIInfo.m_Container.SetModelState_Front(State,CallBack_ModelStateFront);
		}
		if(m_ModelStateNext != null)
		{
			m_CSEditorUIInfo.m_Container.SetModelState_Next(State,CallBack_ModelStateNext);
		}
	}


	/// <summary>
	/// Uses the item currently stored in the NPC info for this part; parts without a case, such as
	/// HEADGEAR, do nothing.
	/// </summary>
	public void ChangeModelState()
	{
		switch(m_Type)
		{
		case EDITOR_PART.HAIR:
			m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.HAIR,m_CSEditorData.m_NpcInfo.m_EquipHair,State);
			break;
		case EDITOR_PART.BIKINI:
			m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.BIKINI,m_CSEditorData.m_NpcInfo.m_EquipBikini,State);
			break;
		case EDITOR_PART.GLOVE:
			m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.GLOVE,m_CSEditorData.m_NpcInfo.m_EquipGlove,State);
			break;
		case EDITOR_PART.SHOES:
			m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.SHOES,m_CSEditorData.m_NpcInfo.m_EquipShose,State);
			break;
		case EDITOR_PART.DECORATION:
			m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.DECORATION,m_CSEditorData.m_NpcInfo.m_EquipDecoraction,State);
			break;
		case EDITOR_PART.WAIST:
			m_CSEditorCharacter.OnChange_Equip(EDITOR_PART.WAIST,m_CSEditorData.m_NpcInfo.m_EquipWaist,State);
			break;
		}
	}


	/// <summary>
	/// Writing the wrapped value back keeps both buttons' counters in step and within 0 to 2, so
	/// the next click continues from the displayed state.
	/// </summary>
	public void CallBack_ModelStateFront(int result)
	{
		State = result;
		m_ModelStateFront.SetState(State);
		if(m_ModelStateNext != null)
		{
			m_ModelStateNext.SetState(State);
		}
		ChangeModelState();
	}

	public void CallBack_ModelStateNext(int result)
	{

		State = result;
		m_ModelStateNext.SetState(State);
		if(m_ModelStateFront != null)
		{
			m_ModelStateFront.SetState(State);
		}
		ChangeModelState();
	}
}
