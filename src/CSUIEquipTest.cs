using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// Root of the equipment popup group, with a dimming mask behind it. It opens the illustration
/// panel and closes every panel in the group.
/// </summary>
public class CSUIEquipTest : MonoBehaviour
{
	public UISprite m_clickMask;
	public Transform m_contents;
	private bool m_dropping;

	public static CSUIEquipTest instance{ get; private set; }
	void Awake()
	{
		instance = this;
		gameObject.SetActive(false);
	}
	void OnDestroy()
	{
		if(instance == this) instance = null;
	}
	public bool isBring()
	{
		return gameObject.activeSelf;
	}
	public void BringPanel(CSDatabase.InventoryInfo info)
	{
		// Guards against reopening while open, which would restart the mask fade and bring the
		// illustration in again; a reopen during the closing fade goes ahead.
		if(isBring() && !m_dropping) return;
		m_dropping = false;
		gameObject.SetActive(true);

		CSUIEquipIllustration.instance.BringPanel(info);

		m_clickMask.alpha = 0;
		// Any running mask tween is killed so that an unfinished close cannot hide the object
		// after a reopen.
		HOTween.Kill(m_clickMask);
		// Mask target is 120 of 255, about 0.47 alpha.
		HOTween.To(m_clickMask, .5f, new TweenParms().Prop("alpha", 1.0f * 120 / 255).Ease(EaseType.Linear).AutoKill(true));
	}
	public void DropPanel()
	{
		if(!isBring()) return;

		CSUIEquipSummary.instance.DropPanel();
		CSUIEquipIllustration.instance.DropPanel();
		CSUIEquipComponent.instance.DropPanel();

		HOTween.Kill(m_clickMask);
		m_dropping = true;
		HOTween.To(m_clickMask, .5f, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).OnComplete(()=>{m_dropping = false; gameObject.SetActive(false);}).AutoKill(true));
	}
}
