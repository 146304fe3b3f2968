/*
 * Keeps the object carrying this component alive across scene loads.
 */
using UnityEngine;

public class CSDontDestroyOnLoad : MonoBehaviour {

    void Awake()
    {
        DontDestroyOnLoad(this);
    }
}
