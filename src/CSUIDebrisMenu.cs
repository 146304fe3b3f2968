/*
 * Tab bar for the fragment screen. BringPanel slides the bar up from 160 units below its current
 * position and opens the equipment list. Each tab click opens CSUIDebrisList with that tab's
 * fragment type. ChangeButtonStatus disables the chosen tab to mark it current and re-enables the
 * previous one.
 */
using UnityEngine;
using Debug = CSDebug;

public class CSUIDebrisMenu : MonoBehaviour
{
	public static CSUIDebrisMenu instance
	{
		get; private set;
	}

	[SerializeField]
	private Transform	m_contents;

	[SerializeField]
	private UIButton	m_equipDebrisButton;
	[SerializeField]
	private UIButton	m_accessoryDebrisButton;
	[SerializeField]
	private UIButton	m_supplyDebrisButton;

	/// <summary>
	/// The tab currently disabled as the choice; null until the first ChangeButtonStatus.
	/// </summary>
	private UIButton	m_currentButton;

	// Awake
	private void Awake()
	{
		instance = this;
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	// privates
	private void ChangeButtonStatus(UIButton button)
	{
		if (m_currentButton != null)
		{
			m_currentButton.isEnabled = true;
		}
		if (button != null)
		{
			button.isEnabled = false;
		}
		m_currentButton = button;
	}

	// publics
	public void BringPanel()
	{
		// The destination is read from the current position, not a stored rest position, so the
		// bar ends wherever it was when the call began.
		Vector3 dest = m_contents.localPosition;
		m_contents.localPosition = new Vector3(dest.x, dest.y - 160.0f, dest.z);
		Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", dest)
			.Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill(true));

		ChangeButtonStatus(m_equipDebrisButton);
		CSUIDebrisList.instance.BringPanel(CSDatabase.FragmentType.Equipment);
		
	}

	public void DropPanel()
	{
		// Drops 160 units below wherever the bar is now; the object stays active.
		Vector3 dest = m_contents.localPosition;
		Holoville.HOTween.HOTween.To(m_contents, 0.5f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", new Vector3(dest.x, dest.y - 160.0f, dest.z))
			.Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill(true));
	}

	public void OnEquipDebrisClick()
	{
		ChangeButtonStatus(m_equipDebrisButton);
		CSUIDebrisList.instance.BringPanel(CSDatabase.FragmentType.Equipment);
	}

	public void OnAccessoryDebrisClick()
	{
		ChangeButtonStatus(m_accessoryDebrisButton);
		CSUIDebrisList.instance.BringPanel(CSDatabase.FragmentType.Accessory);
	}

	public void OnSupplyDebrisClick()
	{
		ChangeButtonStatus(m_supplyDebrisButton);
		CSUIDebrisList.instance.BringPanel(CSDatabase.FragmentType.Supply);
	}
}
