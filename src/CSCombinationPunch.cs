/*
 * Checks punch input against combo sequences loaded for the player's role. The first punch selects
 * the first combo whose opening command matches it. Each later punch must match the next command
 * before a timer, read from CSDataCenter.m_CombineIntervalTime, runs out. A wrong punch or a
 * timeout resets the combo. Completing it sets m_IsSuccess, which callers poll with IsSuccess and
 * clear with ClearSuccess. Progress, errors and success are shown through m_InterfaceGameCombine.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class CSCombinationPunch : MonoBehaviour
{
    [SerializeField]
    public static CSCombinationPunch s_instance = null;
    public CSInterfaceGameCombine m_InterfaceGameCombine;
    private bool m_IsSuccess = false;
    private List<CSDatabase.CSCombineData> m_AllCSCommandData = new List<CSDatabase.CSCombineData>();
    
	private CSDatabase.CSCombineData m_CurrentData = null;
	private int m_CurrentIndex = 0;
	private CSDatabase.FISTTYPE m_CurrentInput = CSDatabase.FISTTYPE.NONE;

	private bool m_IsInSuccess = false;

    void Awake()
    {
        s_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        m_AllCSCommandData = CSDatabase.instance.GetCombineDataByRoleID(CSDataCenter.m_PKRoleInfo.RoleID);
    }

    void OnDestroy()
    {
        s_instance = null;
    }

    void InitTest()
    {
		//測試用
		CSDatabase.CSCombineData data = new CSDatabase.CSCombineData ();
		data.m_Command.Add (CSDatabase.FISTTYPE.JAB);
		data.m_Command.Add (CSDatabase.FISTTYPE.JAB);
		data.m_Command.Add (CSDatabase.FISTTYPE.JAB);
		m_AllCSCommandData.Add (data);

		data = new CSDatabase.CSCombineData ();
		data.m_Command.Add (CSDatabase.FISTTYPE.HOOK);
		data.m_Command.Add (CSDatabase.FISTTYPE.HOOK);
		data.m_Command.Add (CSDatabase.FISTTYPE.HOOK);
		m_AllCSCommandData.Add (data);

		data = new CSDatabase.CSCombineData ();
		data.m_Command.Add (CSDatabase.FISTTYPE.UPPER);
		data.m_Command.Add (CSDatabase.FISTTYPE.UPPER);
		data.m_Command.Add (CSDatabase.FISTTYPE.UPPER);
		data.m_Command.Add (CSDatabase.FISTTYPE.UPPER);
		m_AllCSCommandData.Add (data);
    }

	/// <summary>
	/// Codes 2, 3 and 4 map to JAB, HOOK and UPPER; 0 and 1 are ignored; any other code resets the
	/// combo.
	/// </summary>
	public void Command(int Type){
		if (Type == 2) {
			Command (CSDatabase.FISTTYPE.JAB);
		} else if (Type == 3) {
			Command (CSDatabase.FISTTYPE.HOOK);
		} else if (Type == 4) {
			Command (CSDatabase.FISTTYPE.UPPER);
		} else if (Type == 1) {
			//左右都沒按到 未作任何事
			return;
		} else if (Type == 0) {
			//左右都按到了 未作任何事
			return;
		} else {
			ClearCommand ();
		}
	}

	/// <summary>
	/// With no combo selected, m_CurrentIndex is 0, so the search compares opening commands in list
	/// order and the first match wins. With no match, nothing happens.
	/// </summary>
	private void Command(CSDatabase.FISTTYPE Type){
		m_CurrentInput = Type;
		if (m_CurrentData == null) {
			foreach (CSDatabase.CSCombineData data in m_AllCSCommandData) {
				if (data.m_Command[m_CurrentIndex] == Type) {
					m_CurrentData = data;
					m_InterfaceGameCombine.Show (m_CurrentIndex, m_CurrentData.m_Command [m_CurrentIndex], 0, false);
					m_InterfaceGameCombine.ShowSuccess (m_CurrentIndex);
					ShowNext ();
					return;
				}
			}
		} else {
			DoCommand (Type);
		}
	}

	void ShowNext(){
		// The interval is indexed by the enum value minus one, so the punch type with value 1
		// reads element 0.
		float timer = CSDataCenter.s_instance.m_CombineIntervalTime [(int)m_CurrentInput - 1];
		m_CurrentInput = CSDatabase.FISTTYPE.NONE;
		m_CurrentIndex++;
		bool isLast = false;
		if(m_CurrentIndex + 1 == m_CurrentData.m_Command.Count){
			isLast = true;
		}
		m_InterfaceGameCombine.Show (m_CurrentIndex, m_CurrentData.m_Command [m_CurrentIndex], timer, isLast);
		// If no matching punch arrives within timer seconds, TimeOutCommand resets the combo.
		Invoke ("TimeOutCommand", timer);
	}

	void DoCommand(CSDatabase.FISTTYPE Type){
		// Blocks input during the pause after a success or error until ClearCommand runs.
		if (m_IsInSuccess)
			return;
		
		if (m_CurrentData.m_Command [m_CurrentIndex] == Type) {
			// Cancels the pending TimeOutCommand before advancing.
			CancelInvoke ();
			m_InterfaceGameCombine.ShowSuccess (m_CurrentIndex);
			if(m_CurrentIndex + 1 == m_CurrentData.m_Command.Count){
				m_IsSuccess = true;
				m_IsInSuccess = true;
				m_InterfaceGameCombine.CombineSuccess ();
				// ClearCommand also clears m_IsSuccess, so callers have 0.8 s to see the success
				// unless ClearSuccess clears it first.
				Invoke ("ClearCommand", 0.8f);
				return;
			}
		} else {
			m_IsInSuccess = true;
			m_InterfaceGameCombine.ShowError (m_CurrentIndex);
			Invoke ("ClearCommand", 0.5f);
			return;
		}
		ShowNext ();
	}

	void TimeOut(){
		DoCommand (m_CurrentInput);
	}

	void TimeOutCommand(){
		ClearCommand ();
	}

	public void ClearCommand(){
		CancelInvoke ();
		m_InterfaceGameCombine.Clear ();
		m_IsInSuccess = false;
		m_CurrentData = null;
		m_IsSuccess = false;
		m_CurrentIndex = 0;
		m_CurrentInput = CSDatabase.FISTTYPE.NONE;
	}

	public void ClearSuccess(){
		m_InterfaceGameCombine.PlayEffect ();
		m_IsSuccess = false;
	}

	public bool IsSuccess(){
		return m_IsSuccess;
	}
}
