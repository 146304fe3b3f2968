using UnityEngine;

public class AutoOpenPopup : MonoBehaviour 
{
    public GameObject WebView;

	// Use this for initialization
	void Awake () 
    {
        GameObject tmp;

        // Clone joins the template's parent and is activated; template untouched.
        tmp = Instantiate(WebView) as GameObject;
        tmp.transform.parent = WebView.transform.parent;
        tmp.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () 
    {
	
	}
}
