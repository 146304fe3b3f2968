using UnityEngine;

public class CSLookAtCamera : MonoBehaviour {
	public static CSLookAtCamera s_instance;
	
	void Awake()
	{
		// The latest instance to wake wins, and the field is never cleared.
		s_instance = this;
	}
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
