/*
 * Server list window. Init builds the list once and shows the current network in the top element;
 * picking an entry closes the window through ClickClose.
 */
using UnityEngine;
using System;
using System.Collections;

public class CSServerController : MonoBehaviour {
	
	public GameObject m_ItemPerfab;
	public GameObject m_Attach;
	public CSServerElement m_NowServer;
	public int m_MapSpacing;
	
    private ArrayList m_ServerElement = new ArrayList();
	
	public void Init()
	{
		CreateElement();
        string _Region = Localization.Get("Region");
		_Region = _Region.Replace("##", CSNetworkManager.serverId);
        // Passing int.MaxValue as MaxOrder keeps the ribbon off unless a network's order equals
        // it.
        m_NowServer.Init(CSNetworkManager.s_NowNetwork, null, int.MaxValue);
	}
	
	private void CreateElement()
	{
		// Entries are built only on the first Init; later calls reuse them.
		if(m_ServerElement.Count > 0)
			return;
        int MaxOrder = CSDatabase.instance.GetMaxOrder();
        int i = 0;
        foreach (CSNetwork _EleData in CSDatabase.instance.GetNetworkList(true))
        {
            // Networks with order 0 are skipped and take no slot, since i only advances for placed
            // entries.
            if (_EleData.m_Order == 0)
                continue; 
            // Two entries per row: i % 2 picks x as 0 or 280, and i / 2 picks the row at -80 each,
            // so i = 3 sits at (280, -80).
            int RowNum = i % 2;
            int ColumnNum = i / 2;

		    GameObject _ele = (GameObject)Instantiate(m_ItemPerfab, Vector3.zero, Quaternion.identity);
		    _ele.transform.parent = m_Attach.transform;
		    _ele.transform.localPosition = Vector3.zero + new Vector3(280 * RowNum, -80 * ColumnNum, 0);
		    _ele.transform.localScale = Vector3.one * 0.85f;


            _ele.GetComponent<CSServerElement>().Init(_EleData, ClickClose, MaxOrder);
            m_ServerElement.Add(_ele);
            i++;
        }
    }
	
	public void ClickClose()
	{
		this.gameObject.SetActive(false);
	}
}
