/*
 * Spins the object about its local z axis at rotateSpeed degrees per second; a nonzero changetime
 * reverses the spin every changetime seconds.
 */
using UnityEngine;

public class CSRotate : MonoBehaviour {

    public float rotateSpeed;

    //摩天輪專用  轉換方向
    public float changetime;
    float acctime;
	void Update () {

        if (changetime != 0)
        {
            acctime -= Time.deltaTime;
            if (acctime < 0)
            {
                rotateSpeed *= -1f;
                acctime = changetime;
            }
        }

        transform.Rotate(new Vector3(0,0,rotateSpeed)*Time.deltaTime);
    }
}
