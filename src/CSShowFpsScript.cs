/*
 * Holds only a label reference and has no behaviour of its own.
 */
using UnityEngine;

public class CSShowFpsScript : MonoBehaviour {


    public UILabel m_Label;
    
}
