/*
 * Holds one tutorial stage's step list and whether finishing it saves the completion flag.
 */
using UnityEngine;

public class CSTutorialStage : MonoBehaviour
{
    public CSTutorial[] m_AllTutorial;
    public bool m_IsSaveInEnd = true;
}
