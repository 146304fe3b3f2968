/*
 * Start and Update have empty bodies, so this component does no work.
 */
using UnityEngine;

public class CSScrollDragCycle : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
}
