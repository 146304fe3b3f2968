/*
 * Animates one step of a combine sequence: a fist-type icon and label inside a frame, plus an
 * effect sprite that reacts on success or error. Init must run first to store the colors, scales
 * and state-effect duration, because Show, ShowSuccess and ShowError read only those fields. Show
 * lays out the step and, given a nonzero time, animates the object and frame in. ShowSuccess and
 * ShowError then hide the frame and play their result animation.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class CSInterfaceGamecombineItem : MonoBehaviour {

	[SerializeField] private UISprite m_Object;
	[SerializeField] private UISprite m_Frame;
	[SerializeField] private UISprite m_Effect;
	[SerializeField] private UISprite m_Icon;
	[SerializeField] private UILabel m_Text;

	private Color m_ShowColor;
	private Color m_SuccessColor;
	private Color m_ErrorColor;
	private float m_StateEffectTime;
	private float m_NornalScale;
	private float m_LastScale;
	private Vector3 m_SuccessScale;
	private Vector3 m_ErrorScale;
	
	public void Init(Color ShowColor, Color ErrorColor, Color SuccessColor, float NornalScale, float LastScale, float StateEffectTime, float SuccessScale, float ErrorScale)
	{
		m_ShowColor = ShowColor;
		m_SuccessColor = SuccessColor;
		m_ErrorColor = ErrorColor;
		m_StateEffectTime = StateEffectTime;
		m_NornalScale = NornalScale;
		m_LastScale = LastScale;
		// Scalar scales are expanded to uniform Vector3 values so the scale tweens can use them
		// directly.
		m_SuccessScale = new Vector3(SuccessScale,SuccessScale,SuccessScale);
		m_ErrorScale = new Vector3(ErrorScale,ErrorScale,ErrorScale);
	}

	public void Show(CSDatabase.FISTTYPE Type, float EffectTime, bool IsLast)
	{
		
		gameObject.SetActive(true);
		
		m_Icon.spriteName = CSGlobalScript.s_FightFistIcon(Type);
		m_Text.text = CSGlobalScript.s_FightFistText(Type);
		
		
		m_Frame.gameObject.SetActive(true);
		m_Frame.transform.localScale = Vector3.one;
		
		m_Effect.gameObject.SetActive(false);
		
		// A zero EffectTime leaves the step shown at once, with no alpha or frame animation.
		if(EffectTime == 0.0f)
		{
			return;
		}				
		
		m_Object.alpha = 0.0f;

		// Existing tweens are killed before new ones start, so a repeated Show does not leave
		// older tweens running on the same sprites.
		HOTween.Kill(m_Object);		
		CSCommonFunctionScript.AlphaBlending(m_Object, 0.4f, 1.0f, null, 0.0f, EaseType.EaseOutSine, UpdateType.Update);
				
		HOTween.Kill(m_Frame);
				
		// The last step of a sequence scales to m_LastScale; every other step scales to
		// m_NornalScale.
		if( !IsLast )
		{
			CSCommonFunctionScript.AlphaAndScale((UIRect)m_Frame, 0.5f, m_NornalScale, EffectTime, EaseType.Linear);			
		}
		else
		{
			CSCommonFunctionScript.AlphaAndScale((UIRect)m_Frame, 0.5f, m_LastScale, EffectTime, EaseType.Linear);			
		}
		
		
		// The color change takes half of EffectTime, and the other half is passed as the final
		// argument: an EffectTime of 1.0 gives 0.5 and 0.5.
		CSCommonFunctionScript.ColorTo(m_Frame, m_ShowColor, EffectTime * 0.5f, EaseType.Linear, null, EffectTime * 0.5f);

	}

	/// <summary>
	/// Resets the effect sprite to white, unit scale and full alpha so each result animation starts
	/// from the same state.
	/// </summary>
	private void InitEffect()
	{
		HOTween.Kill(m_Effect);
		m_Effect.gameObject.SetActive(true);
		
		m_Effect.color = Color.white;
		m_Effect.transform.localScale = Vector3.one;
		m_Effect.alpha = 1.0f;
	}
	
	/// <summary>
	/// Plays a two-phase pulse. First, the object and effect grow to the success scale in 30% of
	/// m_StateEffectTime. Then ShowSuccess_1, passed as the completion callback, returns them to
	/// unit scale and the effect to white in the other 70%. A time of 1.0 splits into 0.3 and 0.7.
	/// </summary>
	public void ShowSuccess()
	{		
		m_Frame.gameObject.SetActive(false);
		
		float times = m_StateEffectTime * 0.3f;

		CSCommonFunctionScript.LocalScaleTo(m_Object.transform, m_SuccessScale, times, EaseType.EaseInSine, ShowSuccess_1, 0.0f);
		
		InitEffect();
		CSCommonFunctionScript.LocalScaleTo(m_Effect.transform, m_SuccessScale, times, EaseType.EaseInSine);		
		CSCommonFunctionScript.ColorTo(m_Effect, m_SuccessColor, times, EaseType.Linear);				

	}

	public void ShowSuccess_1()
	{		

		float times = m_StateEffectTime * 0.7f;
		CSCommonFunctionScript.LocalScaleTo(m_Object.transform, Vector3.one, times, EaseType.EaseInSine);		
		CSCommonFunctionScript.LocalScaleTo(m_Effect.transform, Vector3.one, times, EaseType.EaseInSine);		
		CSCommonFunctionScript.ColorTo(m_Effect, Color.white, times, EaseType.Linear);				
	}
	
	/// <summary>
	/// The object shakes by 20 on Y while the effect scales and tints toward the error values over
	/// the full m_StateEffectTime, with no phase that returns them.
	/// </summary>
	public void ShowError()
	{		
		m_Frame.gameObject.SetActive(false);
		
		CSCommonFunctionScript.Shake(m_Object.transform, m_StateEffectTime, new Vector3(0.0f, 20.0f, 0.0f),0.0f,0.0f,null,0.1f,EaseType.EaseInSine);

		InitEffect();
		CSCommonFunctionScript.LocalScaleTo(m_Effect.transform, m_ErrorScale, m_StateEffectTime, EaseType.EaseInSine);		
		CSCommonFunctionScript.ColorTo(m_Effect, m_ErrorColor, m_StateEffectTime, EaseType.Linear);				
	}
	
	public void Hide()
	{
		gameObject.SetActive(false);
	}

}
