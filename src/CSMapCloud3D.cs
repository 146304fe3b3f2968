/*
 * Drifts a decorative cloud and its shadow leftward across a rectangle bounded by the four
 * serialized edges, in an endless loop. Start places the cloud at a random point and applies both
 * textures. StartMove picks a random scale and tweens linearly to the left edge at the current
 * height. MoveEnd waits up to half a second, and MoveInit then jumps back to the right edge at a
 * new random height and calls StartMove again.
 */
using UnityEngine;

public class CSMapCloud3D : MonoBehaviour
{
    [SerializeField]
    private float m_PosTop = 250;
    [SerializeField]
    private float m_PosDown = -200;
    [SerializeField]
    private float m_PosLeft = -1000;
    [SerializeField]
    private float m_PosRight = 1000;
    [SerializeField]
    private float m_MoveSpeed;

    [SerializeField]
    private float m_InitPosY;

    [SerializeField]
    private Renderer m_Cloud;
    [SerializeField]
    private Renderer m_Shadow;
    [SerializeField]
    private Texture2D m_TextureCloud;
    [SerializeField]
    private Texture2D m_TextureShadow;

    private void Start()
    {
        Vector3 _LocalPos = new Vector3(UnityEngine.Random.Range(m_PosLeft, m_PosRight), UnityEngine.Random.Range(m_PosDown, m_PosTop), 0);
        transform.localPosition = _LocalPos;
        m_Cloud.material.mainTexture = m_TextureCloud;
        m_Shadow.material.mainTexture = m_TextureShadow;
        StartMove();
    }

    private void StartMove()
    {
        // One scale value is shared by cloud and shadow, so the shadow always matches the cloud's
        // size on each pass.
        float _Scale = UnityEngine.Random.Range(0.7f, 1.2f);
        m_Cloud.transform.localScale = new Vector3(_Scale, _Scale, _Scale);
        m_Shadow.transform.localScale = new Vector3(_Scale, _Scale, _Scale);

        Vector3 _NewLocalPos = new Vector3(m_PosLeft, transform.localPosition.y, 0);
        // The duration is distance multiplied by m_MoveSpeed, so a larger value gives a slower
        // cloud. For example, from x 1000 to x -1000 with m_MoveSpeed 0.05, the duration is 2000 *
        // 0.05 = 100.
        float _Time = Vector3.Distance(transform.localPosition, _NewLocalPos) * m_MoveSpeed;
        CSCommonFunctionScript.LocalMoveTo(transform, _NewLocalPos, _Time,
            Holoville.HOTween.EaseType.Linear, MoveEnd);
    }

    private void MoveEnd()
    {
        // Invoke looks the method up by its name string, so renaming MoveInit would break the loop
        // without a compile error.
        Invoke("MoveInit", Random.Range(0f, 0.5f));
    }

    private void MoveInit()
    {
        Vector3 _LocalPos = new Vector3(m_PosRight, UnityEngine.Random.Range(m_PosDown, m_PosTop), 0);
        transform.localPosition = _LocalPos;
        StartMove();
    }
}
