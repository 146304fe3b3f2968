/*
 * Animates the same combine step in two stages. InitData stores the fist type, effect time and
 * last-step flag and hides the frame and effect. Begin later starts the frame animation from those
 * stored values. The expected order is Init, then InitData, then Begin, then ShowSuccess or
 * ShowError. Result animations run on the effect sprite, and m_Object is used only by the error
 * shake.
 */
using UnityEngine;
using System;
using Holoville.HOTween;

public class CSInterfaceGamecombineItemNew : MonoBehaviour {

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

	/// <summary>
	/// Set by InitData and read by Begin, so Begin needs InitData to have run first.
	/// </summary>
	private float m_EffectTime;
	private bool m_IsLast;

	public void Init(Color ShowColor, Color ErrorColor, Color SuccessColor, float NornalScale, float LastScale, float StateEffectTime, float SuccessScale, float ErrorScale)
	{
		m_ShowColor = ShowColor;
		m_SuccessColor = SuccessColor;
		m_ErrorColor = ErrorColor;
		m_StateEffectTime = StateEffectTime;
		m_NornalScale = NornalScale;
		m_LastScale = LastScale;
		m_SuccessScale = new Vector3(SuccessScale,SuccessScale,SuccessScale);
		m_ErrorScale = new Vector3(ErrorScale,ErrorScale,ErrorScale);
	}
	
	public void InitData(CSDatabase.FISTTYPE Type, float EffectTime, bool IsLast)
	{		
		gameObject.SetActive(true);

		m_EffectTime = EffectTime;
		m_IsLast = IsLast;
		
		m_Icon.spriteName = CSGlobalScript.s_FightFistIcon(Type);
		m_Text.text = CSGlobalScript.s_FightFistText(Type);
		
		Clear();
	}

	public void Clear()
	{
		m_Frame.gameObject.SetActive(false);
		m_Effect.gameObject.SetActive(false);		
	}
	
	/// <summary>
	/// Kills tweens on both the frame and its transform before starting new ones, so calling Begin
	/// again restarts cleanly. The color change takes half of m_EffectTime, with the other half
	/// passed as its last argument.
	/// </summary>
	public void Begin()
	{
		m_Frame.gameObject.SetActive(true);		
		HOTween.Kill(m_Frame);		
		HOTween.Kill(m_Frame.transform);
		
		if( !m_IsLast )
		{
			CSCommonFunctionScript.AlphaAndScale((UIRect)m_Frame, 0.5f, m_NornalScale, m_EffectTime, EaseType.Linear);			
		}
		else
		{
			CSCommonFunctionScript.AlphaAndScale((UIRect)m_Frame, 0.5f, m_LastScale, m_EffectTime, EaseType.Linear);			
		}
		
		
		CSCommonFunctionScript.ColorTo(m_Frame, m_ShowColor, m_EffectTime * 0.5f, EaseType.Linear, null, m_EffectTime * 0.5f);		
	}
	
	/// <summary>
	/// Also kills tweens on the effect's transform, so a scale tween from an earlier result cannot
	/// keep running over the new one.
	/// </summary>
	private void InitEffect()
	{
		HOTween.Kill(m_Effect);
		HOTween.Kill(m_Effect.transform);
		
		m_Effect.gameObject.SetActive(true);
		
		m_Effect.color = Color.white;
		m_Effect.transform.localScale = Vector3.one;
		m_Effect.alpha = 1.0f;
	}
	
	/// <summary>
	/// Scales the effect up in 30% of m_StateEffectTime, and ShowSuccess_1, the completion
	/// callback, scales it back in the remaining 70%.
	/// </summary>
	public void ShowSuccess()
	{		
		m_Frame.gameObject.SetActive(false);		
		float times = m_StateEffectTime * 0.3f;
		
		InitEffect();
		CSCommonFunctionScript.LocalScaleTo(m_Effect.transform, m_SuccessScale, times, EaseType.EaseInSine, ShowSuccess_1, 0.0f);		
		CSCommonFunctionScript.ColorTo(m_Effect, m_SuccessColor, times, EaseType.Linear);
		
	}
	
	/// <summary>
	/// Only the scale returns to one; the effect keeps the success color it was tinted to.
	/// </summary>
	public void ShowSuccess_1()
	{		
		
		float times = m_StateEffectTime * 0.7f;
		CSCommonFunctionScript.LocalScaleTo(m_Effect.transform, Vector3.one, times, EaseType.EaseInSine);
	}
	
	/// <summary>
	/// The object shakes by 20 on Y while the effect moves to the error scale and color over the
	/// full m_StateEffectTime, and it stays there.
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
