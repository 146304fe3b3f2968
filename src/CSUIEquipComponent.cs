/*
 * Equipment detail side panel, hidden in Awake and reached through a static instance. BringPanel
 * fades it in over 0.3 s while sliding it from 400 units to the right back to its authored
 * position. DropPanel reverses both tweens and deactivates the object only when the slide
 * finishes.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUIEquipComponent : MonoBehaviour
{
	public UIPanel m_panel;
	public UISprite m_frame;
	public UISprite m_border;
	public UISprite m_icon;
	public UILabel m_name;
	public UILabel m_needLevel;
	public UILabel m_price;
	public UILabel m_fragmentAmount;
	public UILabel m_introduction;
	public UILabel m_attribution;

	/// <summary>
	/// The authored position, captured in Awake before any tween moves the panel; both slides use
	/// it as the resting point.
	/// </summary>
	private Vector3 m_orgPos;

	public static CSUIEquipComponent instance{ get; private set; }
	void Awake()
	{
		instance = this;
		m_orgPos = transform.localPosition;
		gameObject.SetActive(false);
	}
	void OnDestroy()
	{
		// Cleared only if this object is still the registered instance, so a newer panel's
		// registration is kept.
		if(instance == this) instance = null;
	}
	public bool isBring()
	{
		return gameObject.activeSelf;
	}
	public void BringPanel(CSDatabase.InventoryInfo inventoryInfo)
	{
		gameObject.SetActive(true);

		// Killing running tweens stops a pending DropPanel completion from deactivating the panel
		// that is being reopened.
		HOTween.Kill(m_panel);
		HOTween.Kill(transform);

		m_panel.alpha = 0;
		HOTween.To(m_panel, .3f, new TweenParms().Prop("alpha",1).Ease(EaseType.Linear).AutoKill(true));
		
		transform.localPosition = new Vector3(m_orgPos.x + 400, m_orgPos.y, m_orgPos.z);
		HOTween.To(transform, .5f, new TweenParms().Prop("localPosition", m_orgPos).Ease(EaseType.EaseInOutBack).AutoKill(true));
	}
	public void DropPanel()
	{
		HOTween.To(m_panel, .3f, new TweenParms().Prop("alpha",0).Ease(EaseType.Linear).AutoKill(true));

		// isBring stays true until this half-second slide completes.
		HOTween.To(transform, .5f, new TweenParms().Prop("localPosition", new Vector3(m_orgPos.x + 400, m_orgPos.y, m_orgPos.z)).Ease(EaseType.EaseInOutBack).OnComplete(()=>{gameObject.SetActive(false);}).AutoKill(true));
	}
	public void OnSellClick()
	{

	}
	public void OnMakeClick()
	{

	}
	public void OnFragmentSourceClick()
	{

	}
}
