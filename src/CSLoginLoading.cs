/*
 * Start and Update have empty bodies, so this behaviour does nothing.
 */
using UnityEngine;

public class CSLoginLoading : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
	
	}
}
