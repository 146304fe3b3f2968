/*
 * Sends hue, saturation, value and blur settings from its public fields to the material of a
 * UITexture on the same object. Start finds the texture, assigns the render texture stored by
 * SetTarget and reassigns the shader found by name. SetTarget must therefore run before Start, or
 * the texture gets a null render texture. FixedUpdate copies the values into the draw call's
 * dynamic material on every physics step.
 */
using UnityEngine;

public class CSFilterScript : MonoBehaviour
{
    public float m_Hue;
    public float m_Saturation;
    public float m_Value;
    /// <summary>
    /// 模糊度
    /// 0 - 1 gaussian blur
    ///   1 - 100 nonlinear blur, 0 = center, 100 = edge
    /// </summary>
    public float m_Amount = 0;
    public Vector2 m_Center = new Vector2(0.5f, 0.5f);

    public float Hue { get { return m_Hue; } set { m_Hue = value; } }
    public float Saturation { get { return m_Saturation; } set { m_Saturation = value; } }
    public float Value { get { return m_Value; } set { m_Value = value; } }
    public float Amount { get { return m_Amount; } set { m_Amount = value; } }
    protected UITexture m_Texture;

    Camera m_NowCamera;
    GameObject m_Target;
    float m_AccAmount = 0;
    RenderTexture m_RenderTexture;

    void Start()
    {
        m_Texture = GetComponent<UITexture>();
        if (m_Texture == null)
        {
            Debug.Log("Not found texture");
            return;
        }
        m_Texture.mainTexture = m_RenderTexture;
        m_Texture.hideFlags = HideFlags.DontSave;

        // Looks the material's own shader up again by name and reassigns it only when found;
        // otherwise the current shader is kept.
        Shader sharder = Shader.Find(m_Texture.material.shader.name);
        if (sharder != null)
        {
            m_Texture.material.shader = sharder;
        }
        else
        {
            Debug.Log("Not found shader " + "Childhood/CSFilterBlur");
        }
    }

    void FixedUpdate()
    {
        if (m_Texture == null) return;

        // Values are skipped on steps where no draw call exists, so the changes appear only once
        // the texture is being drawn.
        if (m_Texture.drawCall != null)
        {
            // Hue is in degrees and saturation and value in percent: hue 180 becomes 0.5, and
            // saturation 50 becomes 0.5.
            m_Texture.drawCall.dynamicMaterial.SetFloat("_hue", m_Hue / 360.0f);
            m_Texture.drawCall.dynamicMaterial.SetFloat("_saturation", m_Saturation * 0.01f);
            m_Texture.drawCall.dynamicMaterial.SetFloat("_value", m_Value * 0.01f);
            m_Texture.drawCall.dynamicMaterial.SetFloat("_amount", m_Amount);
            m_Texture.drawCall.dynamicMaterial.SetVector("_center", m_Center);
        }
    }

    public void SetTarget(Camera NowCamera, GameObject Target, RenderTexture texture)
    {
        // Resets the accumulated amount and stores the new camera, target and render texture.
        m_AccAmount = 0;
        m_NowCamera = NowCamera;
        m_Target = Target;
        m_RenderTexture = texture;
    }
}
