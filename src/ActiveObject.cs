using UnityEngine;

public class ActiveObject : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}


	/// <summary>
	/// Public parameterless methods so a UI event or SendMessage can toggle this object's own
	/// GameObject.
	/// </summary>
	public void Active_()
	{
		this.gameObject.SetActive(true);
	}

	public void Close_()
	{
		this.gameObject.SetActive(false);
	}


}
