using UnityEngine;

public class CSResolutionScale : MonoBehaviour {

    /// <summary>
    /// Never assigned or read in this class.
    /// </summary>
    float m_manualHeight;

	// Use this for initialization
	void Start () {
	}
	

}
