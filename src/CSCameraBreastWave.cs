/*
 * Routes this camera's output into a render texture for a blur effect handed to the game
 * interface, and turns left clicks into a physics raycast that triggers a wave reaction on one
 * character when a collider named "Breast" is hit. Awake publishes the instance through a static
 * field, so the last one awakened is the one reachable.
 */
using UnityEngine;

public class CSCameraBreastWave : MonoBehaviour
{
    public static CSCameraBreastWave m_instance;

    #region Editor Adjust

    public ROLE_TYPE m_Target;
    public Camera m_Camera;
    public RenderTexture m_RenderTexture;

    #endregion

    #region Coroutine

    private RaycastHit m_RaycastHit;

    #endregion

    #region MonoBehaviour

    void Awake()
    {
        m_instance = this;
    }

    #endregion

    #region Main

    public void StartBlur( GameObject Target )
    {
        // The camera renders into m_RenderTexture from here on; StopBlur clears the target to send
        // output back to the screen.
        m_Camera.targetTexture = m_RenderTexture;

        if( CSInterfaceGame.s_Instance != null )
        {
            CSInterfaceGame.s_Instance.StartBlur( m_Camera, Target, m_RenderTexture );
        }
    }

    public void StopBlur()
    {
        m_Camera.targetTexture = null;

        if( CSInterfaceGame.s_Instance != null )
        {
            CSInterfaceGame.s_Instance.StopBlur();
        }
    }

    void Update()
    {
        if( Input.GetMouseButtonDown( 0 ) && m_Camera != null )
        {
            Ray ray = m_Camera.ScreenPointToRay(Input.mousePosition);
            if( Physics.Raycast( ray, out m_RaycastHit, 1000 ) )
            {
                // Only an exact name match counts, and m_Target is cast to an index into the
                // character manager's control array.
                if( m_RaycastHit.collider.name == "Breast" )
                {
                    CSCharManager.instance.m_CSCharControl[ (int)m_Target ].OnBreastWave();
                }
            }
        }
    }

    #endregion
}
