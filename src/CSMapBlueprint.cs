/*
 * Opens and closes a panel by toggling its own GameObject through Show and Click_Close.
 */
using UnityEngine;
using System.Collections.Generic;

public class CSMapBlueprint : MonoBehaviour {

	public GameObject m_ScrollView;
	List<CSDatabase.RewardInfo> m_Info; 							//資料

	//=====================
	public void Show() {
		gameObject.SetActive(true);
	}
	
	public void Click_Close() {
		gameObject.SetActive(false);
	}
}
