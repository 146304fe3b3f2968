/*
 * Animates a five-frame horizontal sprite strip by moving a UV window one fifth of the texture
 * wide. A coroutine started in Start moves the offset on at a rate tied to the actor's speed.
 * Update applies the offset each frame to the Renderer's material or the UITexture, whichever is
 * present.
 */
using System.Collections;
using UnityEngine;

public class CSSpriteAnimation : MonoBehaviour
{
    public CSActor m_Actor;

    private float m_OffsetX;
    private Vector2 m_Offset;

    [SerializeField]
    private UITexture m_UITexture;

    /// <summary>
    /// Base seconds per frame at actor speed 1; divided by MoveSpeed, so a faster actor also
    /// animates faster.
    /// </summary>
    private float m_Speed = 0.15f;

    private int RunCoroutine;

    private void Start()
    {
        StartCoroutine(Run());
    }

    private void Update()
    {
        if (GetComponent<Renderer>() != null)
        {
            m_Offset = new Vector2(m_OffsetX, 0);
            // A scale of 0.2 shows one fifth of the texture, one frame of the strip.
            GetComponent<Renderer>().material.SetTextureScale("_MainTex", new Vector2(0.2f, 1));
            GetComponent<Renderer>().material.SetTextureOffset("_MainTex", m_Offset);
        }

        if (m_UITexture != null)
        {
            m_UITexture.uvRect = new Rect(m_OffsetX, 0, 0.2f, 1);
        }
    }

    private IEnumerator Run()
    {
        // The loop never ends, because i is reset to 0 whenever it reaches 3; the frame itself
        // wraps through m_OffsetX, not through i.
        for (int i = 0; i <= 3; ++i)
        {
            m_OffsetX += 0.2f;

            // The offset steps 0.2, 0.4, 0.6, 0.8, and once it reaches 1 it wraps to 0, cycling
            // through all five frames.
            if (m_OffsetX >= 1)
            {
                m_OffsetX = 0;
            }

            if (i == 3)
            {
                i = 0;
            }

            // Example: MoveSpeed 2 gives 0.15 / 2 = 0.075 seconds per frame. m_Actor must be
            // assigned.
            yield return new WaitForSeconds(m_Speed / m_Actor.MoveSpeed);
        }
    }

    public void ChangeTexture(Texture2D texture)
    {
        if (GetComponent<Renderer>() != null)
        {
            GetComponent<Renderer>().material.mainTexture = texture;
        }

        if (m_UITexture != null)
        {
            m_UITexture.mainTexture = texture;
        }
    }
}
