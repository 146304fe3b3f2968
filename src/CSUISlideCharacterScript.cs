/*
 * Drives a swipeable carousel of character portraits. SetCharactersData takes the portraits, their
 * black overlays and the starting index, then enables the component and lays everything out. A
 * touch press starts a drag, Update feeds the drag's horizontal offset to ChangeCharacterPosition
 * each frame, and release snaps to whole steps through ResetCharacterPosition. Each portrait lands
 * in one of five visible slots or a back row and is shaded, scaled and depth-ordered by its
 * distance from rest. Front changes go to CSUISelectCharacter: temporarily while dragging, finally
 * on snap.
 */
using UnityEngine;

public class CSUISlideCharacterScript : MonoBehaviour 
{
	/// <summary>
	/// Found in Start from the object named Camera; OnPress ignores presses until it is set.
	/// </summary>
	protected Camera m_Camera;
	
	private UITexture[] m_Characters;

	private UITexture[] m_CharactersBlackFronts; 
	private Transform[] m_CharacterTransforms;
	/// <summary>
	/// Spacing between slots and also the drag distance that counts as one step.
	/// </summary>
	private float m_CharacterDistanceDelta = 110;
	/// <summary>
	/// Horizontal offset of the last layout call, read by ResetCharacterPosition.
	/// </summary>
	private float m_CurrentMoveDelta;
	/// <summary>
	/// Committed rotation; at rest, the portrait at array index -m_CurrentLiftIndex, wrapped to the
	/// array length, is in front.
	/// </summary>
	private int m_CurrentLiftIndex;
	private bool m_IsSpin;
	private Vector3 m_TouchStartPosition;
	/// <summary>
	/// Drag step last reported through TempSetSelectedCharacter, so a report is sent only when the
	/// step changes.
	/// </summary>
	private int m_TempLiftIndex;
	/// <summary>
	/// Up to this many portraits, those outside the five slots share one back position; with more,
	/// they are spread across the back row.
	/// </summary>
	private const int MINIMUM_CHARACTER_COUNT = 6;
	

	private const float m_ColorFront = 1f;
	private const float m_Color2ndFront = 0.7f;
	private const float m_Color3rdFront = 0.4f;
	
	private const float m_ScaleFront = 1f;
	private const float m_Scale2ndFront = 0.75f;
	private const float m_Scale3rdFront = 0.5f;
	private const float m_ScaleBack = 0.5f;

	private const float m_BlackColorFront = 0.4f;
	private const float m_BlackColor2ndFront = 0.3f;
	private const float m_BlackColor3rdFront = 0.2f;

    private Color m_ColorBack = new Color(0.15f, 0.15f, 0.15f);

	void Awake() 
	{
		// Stays disabled, so Update does nothing, until SetCharactersData supplies the arrays.
		enabled = false;
	}	
	
	void Start() 
	{
		GameObject gobj = GameObject.Find("Camera");
		m_Camera = gobj.GetComponent<Camera>();
	}	
	
	// Update is called once per frame
	void Update () 
	{
		if(!m_IsSpin)					// if not touched
			return;
		
		Vector3 vTouchPos;
		
		if(Input.touchCount > 0)		// if get touch
			vTouchPos = m_Camera.ScreenToViewportPoint(Input.touches[0].position);
		else
			return;
		
		// Converts the touch to half-screen units measured from the press point. On a
		// 1000-pixel-wide screen, moving from viewport x 0.5 to 0.72 gives 250 to 360, an offset
		// of 110, one full step.
		Vector3 vCurPosition = new Vector3(Screen.width * vTouchPos.x * 0.5f, Screen.height * vTouchPos.y * 0.5f, 0) - m_TouchStartPosition;
		ChangeCharacterPosition(vCurPosition);
		
	}
	
	void OnClick()
	{	
		CSButtonAudioScript.ButtonSound(CSButtonAudioScript.Button_Type.CONFIRM);
		if(CSUISelectCharacter.instance != null)
		{
			CSUISelectCharacter.instance.SetSelectedCharacter(0);
		}
	}
	
	void OnPress(bool isPress)
	{
		if(m_Camera == null)
			return;
		
		// A drag starts only while a touch exists, so presses without touch input never spin.
		if(isPress && !m_IsSpin)
		{
			Vector3 vTouchPos;
			
			if(Input.touchCount > 0)		// if get touch
			{
				vTouchPos = m_Camera.ScreenToViewportPoint(Input.touches[0].position);
				m_TouchStartPosition = new Vector3(Screen.width * vTouchPos.x * 0.5f, Screen.height * vTouchPos.y * 0.5f, 0);
			}
			else
			{
				return;
			}
			
			m_IsSpin = true;
		}
		else
		{
			// reset characters position
			if(m_IsSpin)
				ResetCharacterPosition();
			m_IsSpin = false;
		}
	}
	
	public void SetCharactersData(UITexture[] characters, int characterindex, UITexture[] characterBlackFronts)
	{
		// The overlay array is stored before the null checks, and the component is enabled only
		// when both arrays are given.
		m_CharactersBlackFronts = characterBlackFronts;
		
		if(m_CharactersBlackFronts == null)
			return;
		
		m_Characters = characters;
		
		if(m_Characters == null)
			return;
		
		// Layout moves and scales each texture's parent, so the textures keep their own local
		// placement.
		m_CharacterTransforms = new Transform[m_Characters.Length];
		
		for(int idx=0; idx<m_CharacterTransforms.Length; idx++)
			m_CharacterTransforms[idx] = m_Characters[idx].transform.parent;
		
		// Negated so that at rest curIdx is 0 for characterindex; with index 2, idx 2 maps to the
		// front slot.
		m_CurrentLiftIndex = -characterindex;
		
		enabled = true;
		
		ChangeCharacterPosition(Vector3.zero);
	}
	
	public void ChangeCharacterPosition(Vector3 changedistance)
	{
		m_CurrentMoveDelta = changedistance.x;
		float delta = m_CurrentMoveDelta;
		// Whole steps dragged, truncated toward zero and negated, are wrapped into 0..count-1, and
		// the leftover delta is reduced into -110..110. For example, x -130 gives liftIndex 1 and
		// delta -20.
		int liftIndex = (int)(-(m_CurrentMoveDelta / m_CharacterDistanceDelta));
	
		while(liftIndex < 0)
		{
			liftIndex += m_CharacterTransforms.Length;
		}
		
		for(; liftIndex >= m_CharacterTransforms.Length; liftIndex -= m_CharacterTransforms.Length)
		{ }
		
		for(; delta > m_CharacterDistanceDelta; delta -= m_CharacterDistanceDelta)
		{ }
		
		for(; delta < -m_CharacterDistanceDelta; delta += m_CharacterDistanceDelta)
		{ }
		
		// Reports the provisional front character only when the step count changes during a drag.
		if(m_TempLiftIndex != liftIndex)
		{
			m_TempLiftIndex = liftIndex;
			
			if(CSUISelectCharacter.instance != null)
			{
				CSUISelectCharacter.instance.TempSetSelectedCharacter(-m_TempLiftIndex);
			}
		}

		// The slot cases are tested in order, so with few portraits a slot number matching two
		// cases takes the earlier one; with 3 portraits, slot 2 is placed as the second left, not
		// the right neighbour.
		for(int idx=0; idx<m_CharacterTransforms.Length; idx++)
		{
			// Slot number for this portrait: 0 is front, 1 and 2 are to the left, count-1 and
			// count-2 are to the right, and anything else is back.
			int curIdx = liftIndex + idx + m_CurrentLiftIndex;
			for(; curIdx >= m_CharacterTransforms.Length; curIdx -= m_CharacterTransforms.Length)
			{ }
			
			while(curIdx < 0)
			{
				curIdx += m_CharacterTransforms.Length;
			}
			
			// Goes from 0 to 1 as the leftover offset grows to a full step and drives the blend
			// between neighbouring slots.
			float ratio = Mathf.Abs(delta) / m_CharacterDistanceDelta;
			// update values
			if(curIdx == 0)
			{
				// the first character
				m_CharacterTransforms[idx].localPosition = new Vector3(delta, 0, 0);
				
				m_Characters[idx].depth = -2;
				
				// The front shrinks from 1 toward 0.75 as it moves a full step away; ratio 0.5
				// gives 0.875.
				m_CharacterTransforms[idx].localScale = Vector3.one * (1f - ratio * 0.25f);
				
				// Portraits near black in every channel keep their tint and are shaded through
				// their overlay. No branch writes a tint below 0.05, so each portrait stays on the
				// same path across calls.
				if(m_Characters[idx].color.r < 0.05 && m_Characters[idx].color.g < 0.05 && m_Characters[idx].color.b < 0.05)
				{
					m_CharactersBlackFronts[idx].depth = -1;
					
					float color = m_BlackColorFront - 0.1f * ratio;
					
					m_CharactersBlackFronts[idx].color = new Color(color, color, color);
				}
				else
				{
					float color = 1.0f - m_BlackColor2ndFront * ratio;
					
					m_Characters[idx].color = new Color(color, color, color);
				}
			}
			else if(curIdx == 1)
			{
				// the second character
				// facing right : -,+
				// facing left : +,-
				
				m_CharacterTransforms[idx].localPosition = Vector3.left * m_CharacterDistanceDelta + new Vector3(delta, 0, 0);
				
				m_Characters[idx].depth = -4;

                // Grows toward front size for positive delta and shrinks for negative; delta 55
                // gives ratio 0.5 and scale 0.875 or 0.625.
                if (delta >= 0.0f)
                    m_CharacterTransforms[idx].localScale = Vector3.one * (m_Scale2ndFront + (ratio * 0.25f));
                else
                    m_CharacterTransforms[idx].localScale = Vector3.one * (m_Scale2ndFront + (ratio * -0.25f));

                if (m_Characters[idx].color.r < 0.05 && m_Characters[idx].color.g < 0.05 && m_Characters[idx].color.b < 0.05)
                {
                    m_CharactersBlackFronts[idx].depth = -3;

                    float color = m_BlackColor2ndFront;

                    if (delta >= 0.0f)
                        color += (0.10f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    else
                        color += (-0.10f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));

                    m_CharactersBlackFronts[idx].color = new Color(color, color, color);
                }
                else
                {	
                    // The tint rises from 0.7 toward 1 when moving toward the front and falls
                    // toward 0.4 when moving away.
                    float color = m_Color2ndFront;
                    if (delta >= 0.0f)
                        color += (m_BlackColor2ndFront * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    else
                        color += (-0.30f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    m_Characters[idx].color = new Color(color, color, color);
                }
            }
			else if(curIdx == 2)
			{
				// the third character
				if(delta >= 0)
					m_CharacterTransforms[idx].localPosition = Vector3.left * 2 * m_CharacterDistanceDelta + new Vector3(delta, 0, 0);
				else
					m_CharacterTransforms[idx].localPosition = Vector3.left * 2 * m_CharacterDistanceDelta - new Vector3(delta, 0, 0);
				
                // Whichever way the drag goes, x ends up as -220 plus the absolute delta.
                m_Characters[idx].depth = -6;

                if (delta >= 0.0f)
                    m_CharacterTransforms[idx].localScale = Vector3.one * (m_Scale3rdFront + (ratio * 0.25f));
                else
                    m_CharacterTransforms[idx].localScale = Vector3.one * (m_Scale3rdFront + (ratio * 0f));	

                if (m_Characters[idx].color.r < 0.05 && m_Characters[idx].color.g < 0.05 && m_Characters[idx].color.b < 0.05)
                {
                    m_CharactersBlackFronts[idx].depth = -5;

                    float color = m_BlackColor3rdFront;
                    if (delta >= 0.0f)
                        color += (0.10f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    else
                        color += (m_ColorBack.r - m_BlackColor3rdFront) * (Mathf.Abs(delta) / m_CharacterDistanceDelta);


                    m_CharactersBlackFronts[idx].color = new Color(color, color, color);
                }
                else
                {
                    // Blends from 0.4 toward 0.15, the back colour, as delta nears a full negative
                    // step; ratio 0.5 gives 0.275.
                    float color = m_Color3rdFront;

                    if (delta >= 0.0f)
                        color += (0.3f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    else
                        color += (m_ColorBack.r - m_Color3rdFront) * (Mathf.Abs(delta) / m_CharacterDistanceDelta);

                    m_Characters[idx].color = new Color(color, color, color);
				}
			}
			else if(curIdx == m_CharacterTransforms.Length - 1)
			{
				// the second character ( reverse )
				m_CharacterTransforms[idx].localPosition = Vector3.right * m_CharacterDistanceDelta + new Vector3(delta, 0, 0);
				
				m_Characters[idx].depth = -4;

               // Mirror of slot 1 on the right, with directions swapped: the portrait grows and
               // brightens when delta is zero or negative.
               if (delta <= 0.0f)
                    m_CharacterTransforms[idx].localScale = Vector3.one * (m_Scale2ndFront + (ratio * 0.25f));
               else
                    m_CharacterTransforms[idx].localScale = Vector3.one * (m_Scale2ndFront + (ratio * -0.25f));

               if (m_Characters[idx].color.r < 0.05 && m_Characters[idx].color.g < 0.05 && m_Characters[idx].color.b < 0.05)
                {
                    m_CharactersBlackFronts[idx].depth = -3;

                    float color = m_BlackColor2ndFront;
                    if (delta <= 0.0f)
                        color += (0.10f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    else
                        color += (-0.10f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));

                    m_CharactersBlackFronts[idx].color = new Color(color, color, color);
                }
                else
                {
                    float color = m_Color2ndFront;
                    if (delta <= 0.0f)
                        color += (m_BlackColor2ndFront * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    else
                        color += (-0.30f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));

                    m_Characters[idx].color = new Color(color, color, color);
                }
			}
			else if(curIdx == m_CharacterTransforms.Length - 2)
			{
				// the third character ( reverse )
				
				if(delta >= 0)
					m_CharacterTransforms[idx].localPosition = Vector3.right * 2 * m_CharacterDistanceDelta - new Vector3(delta, 0, 0);
				else
					m_CharacterTransforms[idx].localPosition = Vector3.right * 2 * m_CharacterDistanceDelta + new Vector3(delta, 0, 0);

                // Mirror of slot 2: x is 220 minus the absolute delta, and the portrait grows and
                // brightens only for zero or negative delta.
                m_Characters[idx].depth = -6;

                if (delta <= 0)
                    m_CharacterTransforms[idx].localScale = Vector3.one * (m_Scale3rdFront + (ratio * 0.25f));
                else
                    m_CharacterTransforms[idx].localScale = Vector3.one * (m_Scale3rdFront + (ratio * 0f));		

                if (m_Characters[idx].color.r < 0.05 && m_Characters[idx].color.g < 0.05 && m_Characters[idx].color.b < 0.05)
                {
                    m_CharactersBlackFronts[idx].depth = -5;

                    float color = m_BlackColor3rdFront;
                    if (delta <= 0)
                        color += (0.10f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    else
                        color += (m_ColorBack.r - m_BlackColor3rdFront) * (Mathf.Abs(delta) / m_CharacterDistanceDelta);


                    m_CharactersBlackFronts[idx].color = new Color(color, color, color);
                }
                else
                {
                    float color = m_Color3rdFront;

                    if (delta <= 0)
                        color += (0.3f * (Mathf.Abs(delta) / m_CharacterDistanceDelta));
                    else
                        color += (m_ColorBack.r - m_Color3rdFront) * (Mathf.Abs(delta) / m_CharacterDistanceDelta);

                    m_Characters[idx].color = new Color(color, color, color);
                }
			}
			else
			{
				// no display characters
				if(m_CharacterTransforms.Length <= MINIMUM_CHARACTER_COUNT)
				{
					// With few portraits the hidden ones sit together and move opposite to the
					// drag at twice its speed.
					float localPosX = -delta * 2;
					m_CharacterTransforms[idx].localPosition = Vector3.right * localPosX;
				}
				else
				{
					// Spacing shrinks as the count grows, and these slots are spaced by array
					// index. With 8 portraits it is 110 / (8 - 6 + 2) = 27.5, so at rest idx 4
					// sits at -220 + 2 × 27.5 = -165, and a drag shifts it by the same fraction of
					// that spacing.
					float orginDelta = m_CharacterDistanceDelta / (m_CharacterTransforms.Length - MINIMUM_CHARACTER_COUNT + 2);
					m_CharacterTransforms[idx].localPosition = Vector3.left * 2 * m_CharacterDistanceDelta +
						(idx - 2) * orginDelta * Vector3.right;
					
					// shake character a little bit
					m_CharacterTransforms[idx].localPosition += Vector3.right * (orginDelta * (delta / m_CharacterDistanceDelta));
				}
				
				// The back row draws under every slot, at depth -8 with its overlay at -7.
				m_Characters[idx].depth = -8;
				
				m_CharacterTransforms[idx].localScale = new Vector3(m_ScaleBack, m_ScaleBack);
				
				if(m_Characters[idx].color.r < 0.05 && m_Characters[idx].color.g < 0.05 && m_Characters[idx].color.b < 0.05)
				{
					m_CharactersBlackFronts[idx].depth = -7;
					m_CharactersBlackFronts[idx].color = m_ColorBack;
				}
				else
				{
					m_Characters[idx].color = m_ColorBack;
				}
			}
			
		} // end for
	}
	
	public void ResetCharacterPosition()
	{		
		// Snaps to whole steps by adding the last drag's truncated step count to the committed
		// offset and dropping the leftover. A release at x -130 moves one step; one at -100
		// springs back. This runs before the relayout because ChangeCharacterPosition resets
		// m_CurrentMoveDelta to 0.
		int liftIndex = (int)(-(m_CurrentMoveDelta / m_CharacterDistanceDelta));
		m_CurrentLiftIndex += liftIndex;
		ChangeCharacterPosition(Vector3.zero);
		
		// Only an actual step is reported, negated in the same way as the temporary report.
		if(liftIndex != 0 && CSUISelectCharacter.instance != null)
		{
			CSUISelectCharacter.instance.SetSelectedCharacter(-liftIndex);
		}
	}

    public void NextCharacter()
    {
        // Simulates a drag of exactly one step to the right, giving liftIndex -1. The portrait at
        // the next array index comes to the front, and SetSelectedCharacter receives 1.
        m_CurrentMoveDelta = m_CharacterDistanceDelta;
        ResetCharacterPosition();
    }
    public void PrevCharacter()
    {
        // The opposite step: the previous array index comes to the front, and SetSelectedCharacter
        // receives -1.
        m_CurrentMoveDelta = -m_CharacterDistanceDelta;
        ResetCharacterPosition();
    }
}
