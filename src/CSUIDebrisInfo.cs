/*
 * Shows the details of one fragment in a side panel driven by CSUIDebrisList. BringPanel activates
 * the object, fills the labels from the given FragmentInfo and slides the contents in from 380
 * units left of their rest position. DropPanel slides them back out but leaves the object active.
 * Awake registers the static instance, records the rest position and hides the object, so the
 * instance must exist before the list calls it. The use and sell buttons only show a message built
 * from the last info passed in.
 */
using UnityEngine;
using Debug = CSDebug;

public class CSUIDebrisInfo : MonoBehaviour
{
	public static CSUIDebrisInfo instance
	{
		get;
		private set;
	}

	[SerializeField]
	private Transform	m_contents;

	[SerializeField]
	private UILabel		m_name;
	[SerializeField]
	private UILabel		m_amount;
	[SerializeField]
	private UILabel		m_price;
	[SerializeField]
	private UILabel		m_description;
	[SerializeField]
	private UILabel		m_Requirement;

	/// <summary>
	/// Set by RefreshDebrisInfo and read by NotifyNoItem for the message title.
	/// </summary>
	private CSDatabase.FragmentInfo	m_fragmentInfo;

	private Vector3		m_orgPos;

	/// <summary>
	/// Vertical gap, in local units, placed between the amount label and the requirement label.
	/// </summary>
	private float m_lineDistance = 30.0f;

	private void Awake()
	{
		instance = this;

		m_amount.color = Color.white;

		m_orgPos = m_contents.localPosition;

		gameObject.SetActive(false);
	}

	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void NotifyNoItem()
	{
        string temp = Localization.Get("UseNotOwner");
        // NGUI colour tags colour the fragment name on the first line and the localized text on
        // the second.
        string message = string.Format("[8F3F1F]{0}\n[464646]{1}!", m_fragmentInfo.m_name, temp);
        
		CSMessageClick.s_instance.OnMessageDisplay(message);
	}

	private void RefreshDebrisInfo(CSDatabase.FragmentInfo info)
	{
		m_fragmentInfo = info;

		m_name.text = info.m_name;

		string temp = Localization.Get("Store_OwnDescription");
        // The localized template holds a ## placeholder, which is replaced by the owned amount
        // wrapped in colour tags; an Amount of 4 becomes [8060FF]4[464646].
        temp = temp.Replace("##", "[8060FF]" + info.Amount.ToString() + "[464646]");
		m_amount.text = string.Format("[464646]" + temp);
		m_price.text = info.m_sellPrice.ToString();
		m_description.text = info.m_description;

		temp = Localization.Get("CombineDebrisRequire");
		temp = temp.Replace("##", "[464646]" + info.Amount.ToString() + "[464646]");
		// Appends the owned amount over the first entry of m_condition, e.g. 4/10 when Amount is 4
		// and that entry is 10.
		m_Requirement.text = temp + " " + info.Amount.ToString() + "/" + info.m_condition[0];
		
		// Places the requirement label one line below the amount label. The amount label's world
		// position is converted into the requirement label's parent space, m_lineDistance is
		// subtracted from its y and x is kept.
		m_Requirement.transform.localPosition = new Vector3(m_Requirement.transform.localPosition.x, m_Requirement.transform.parent.InverseTransformPoint(m_amount.transform.position).y - m_lineDistance);
	}

	public void BringPanel(CSDatabase.FragmentInfo info)
	{
		gameObject.SetActive(true);

		RefreshDebrisInfo(info);

		// Jumps to the hidden spot first, so every call replays the slide from the left.
		m_contents.localPosition = new Vector3(m_orgPos.x - 380.0f, m_orgPos.y, m_orgPos.z);
		// Kills any running tween so an earlier DropPanel cannot fight this slide.
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", m_orgPos)
			.Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill(true));
	}
	public void DropPanel()
	{
		Holoville.HOTween.HOTween.Kill(m_contents);
		Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", new Vector3(m_orgPos.x - 380.0f, m_orgPos.y, m_orgPos.z))
			.Ease(Holoville.HOTween.EaseType.Linear)
			.AutoKill(true));
	}

	public void OnUseClick()
	{
		NotifyNoItem();
	}

	public void OnSellClick()
	{
		NotifyNoItem();
	}
}
