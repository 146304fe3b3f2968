using UnityEngine;

public class AutoCheckFBLogin : MonoBehaviour
{
    public UnityEngine.UI.Text Tx;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	// Checked every frame; any text but "HELLO!" loads build index 1.
	if(Tx.text != "HELLO!")
	{
		Application.LoadLevel(1);
	}
	}
}
