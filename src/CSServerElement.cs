/*
 * Shows one server entry and applies it on click. Init sets the ribbon, number sprites and name
 * from a network, and OnServerPortClick makes that network current for the network manager and the
 * login screen, then runs the close callback.
 */
using UnityEngine;
using System;

public class CSServerElement : MonoBehaviour {
	[SerializeField]
	private UISprite	m_ID;
	[SerializeField]
	private UISprite	[]m_ID1;
	[SerializeField]
	private UILabel		m_name;
	[SerializeField]
	private UIButton	m_Button;
    [SerializeField]
    private UIButton    m_ButtonId;
	[SerializeField]
	private UILabel		m_State;
	[SerializeField]
	private GameObject	m_Ribbon;
	
	private CSNetwork	m_Data;
	private Action m_CloseCallback;
	public void Init(CSNetwork _Data,Action _CloseCallback,int MaxOrder)
	{
		m_Data = _Data;
		m_CloseCallback = _CloseCallback;

        if (m_Ribbon != null)
        {
            // The ribbon marks the network whose order equals the MaxOrder passed in.
            if (_Data != null && _Data.m_Order == MaxOrder)
            {
                m_Ribbon.SetActive(true);
            }
            else
            {
                m_Ribbon.SetActive(false);
            }
        }
		
		// With no network, the number sprites are hidden and the name cleared; m_ID1 needs at
		// least two entries here.
		if(m_Data == null)
		{
			m_ID.gameObject.SetActive(false);
			m_ID1[0].gameObject.SetActive(false);
			m_ID1[1].gameObject.SetActive(false);
			m_name.text = string.Empty;
		}
		else if(m_Data.m_ID <=9)
		{
			// IDs up to 9 use one red sprite picked by the number, with m_ID1 set to show 0.
			// Larger IDs hide that sprite and spread the number over m_ID1.
			m_ID.gameObject.SetActive(true);
            m_ID.spriteName = CSGlobalScript.s_GetFText_Red(m_Data.m_ID);
			m_ID.MakePixelPerfect();
            CSCommonFunctionScript.SetNumber(m_ID1, 0, "UI00_NumT2_", false);
            m_name.text = m_Data.m_Name;
		}
        else
        {
            m_ID.gameObject.SetActive(false);
            CSCommonFunctionScript.SetNumber(m_ID1, m_Data.m_ID, "UI_FText_Hit", true);
            m_name.text = m_Data.m_Name;
        }
	}
	
	public void OnServerPortClick()
	{
		CSNetworkManager.s_instance.SetNetwork(m_Data);
        CSInterfaceLogin.s_instance.SetNowNetworkData(m_Data);
		if(m_CloseCallback != null) m_CloseCallback();
	}
}
