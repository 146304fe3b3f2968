/*
 * Destroys its own GameObject once it has no children left, checked on every physics step.
 */
using UnityEngine;

public class CSEffectFighting : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}

    void FixedUpdate()
    {
        if (this.transform.childCount == 0)
        {
            Destroy(this.gameObject);
        }
    }
}
