/*
 * Moves the editor camera with the mouse. The scroll wheel zooms by changing the field of view,
 * but only while the pointer is over the NGUI CameraController widget. Dragging with the middle
 * button moves this transform up and down, and dragging with the right button rotates it from the
 * angles recorded at the press. Awake registers the instance as s_instance.
 */
using UnityEngine;

public class CSEditorCamera : MonoBehaviour
{
    public static CSEditorCamera s_instance;
    //--------------------------------------------------
    public Camera m_Camera;
    public Transform m_Target;
    public Transform m_Character;

    //--------------------------------------------------
    private float m_NewFOV;

    //--------------------------------------------------
    private Vector3 m_RecordPositionRot;
    private Vector3 m_RecordPositionMov;
    private Vector3 m_RecordCameraPos;
    private Vector3 m_RecordCameraRot;
    private bool m_InRotate;

    //--------------------------------------------------
    void Awake()
    {
        s_instance = this;
    }

    //--------------------------------------------------
    void Start()
    {
    }

    void Update()
    {
        // The hovered widget's NGUI hierarchy path, with quotes stripped, is compared against a
        // fixed path.
        string name = NGUITools.GetHierarchy(UICamera.hoveredObject).Replace("\"", string.Empty);
        if (name == @"UI Root\Anchor_Center\CameraController")
        {
            // For example, at FOV 12 a scroll of +0.1 targets 12 - 1 = 11, clamped to the range 1
            // to 15, and the FOV eases toward it at up to 100 degrees per second.
            m_NewFOV = m_Camera.fieldOfView - (Input.GetAxis("Mouse ScrollWheel")) * 10f;
            if (m_NewFOV < 1f)
            {
                m_NewFOV = 1f;
            }
            if (m_NewFOV > 15f)
            {
                m_NewFOV = 15f;
            }

            m_Camera.fieldOfView = Mathf.MoveTowards(m_Camera.fieldOfView, m_NewFOV, Time.deltaTime * 100);
        }

        if ((Input.GetMouseButtonDown(2)))
        {
            // A middle press stops any right-button rotation until the right button is pressed
            // again.
            m_InRotate = false;
            m_RecordPositionMov = Input.mousePosition;
            m_RecordCameraPos = this.transform.position;
        }
        else if (Input.GetMouseButton(2))
        {
            // The offset is taken from the press point and scaled by the FOV: dragging the mouse
            // up 100 pixels at FOV 10 lowers the camera by 100 * 10 / 2000 = 0.5.
            this.transform.position = new Vector3(this.transform.position.x, (m_RecordCameraPos.y + ((m_RecordPositionMov.y - Input.mousePosition.y) * m_Camera.fieldOfView) / 2000), this.transform.position.z);
        }

        if ((Input.GetMouseButtonDown(1)))
        {
            m_InRotate = true;
            m_RecordPositionRot = Input.mousePosition;
            m_RecordCameraRot = this.transform.eulerAngles;
        }
        else if (Input.GetMouseButton(1) && m_InRotate)
        {
            // Turns 0.2 degrees per pixel of drag, so 50 pixels to the right adds 10 degrees of
            // yaw.
            this.transform.eulerAngles = new Vector3((m_RecordCameraRot.x + ((Input.mousePosition.y - m_RecordPositionRot.y) * 0.2f)), (m_RecordCameraRot.y + ((Input.mousePosition.x - m_RecordPositionRot.x) * 0.2f)), m_RecordCameraRot.z);
        }
    }

    public void OnChangeMode(int mode)
    {
        m_Camera.transform.localPosition = new Vector3(0f, 0f, 10f);
        m_Target.position = new Vector3(0f, -0.1f, 0f);
        m_Camera.fieldOfView = 12f;
        // A viewport starting at x = 0.5 puts the view on the right half of the screen.
        m_Camera.rect = new Rect(0.5f, 0f, 1f, 1f);
    }
}
