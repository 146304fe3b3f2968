using UnityEngine;
using UnityEngine.UI;

public class InviteControl : MonoBehaviour {
	public GameObject FBButton;
	// Use this for initialization
	void Start () {
		// Clear any flag left from an earlier run so invites start closed.
		PlayerPrefs.DeleteKey("OpenInvite");
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void OpenInvite(){
		PlayerPrefs.SetInt("OpenInvite",1);
	}

	public void CloseInvite(){
		PlayerPrefs.DeleteKey("OpenInvite");
	}

	void FBCheck(){
		// The button shows only when "name_" is stored.
		if(!PlayerPrefs.HasKey("name_")){
			FBButton.SetActive(false);		
		}else{
			FBButton.SetActive(true);		
		}
	}




}
