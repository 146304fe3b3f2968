/*
 * One cell of the fragment grid. Init stores the fragment, fills the item icon and count, sizes
 * the count background to the printed text and sets the highlight; clicks go to CSUIDebrisList,
 * which calls Select and Unselect.
 */
using UnityEngine;
using Debug = CSDebug;

public class CSUIDebrisListEntry : MonoBehaviour
{
	public CSDatabase.FragmentInfo	fragmentInfo
	{ get; set; }

	[SerializeField]
	UISprite		m_selected;

	[SerializeField]
	private CSItemObject m_itemObject;
	[SerializeField]
	private UISprite m_countTextBG;
	protected int m_textBGAddtionalDeltaLength = 26;

	private void Awake()
	{
		m_selected.gameObject.SetActive(false);
		m_countTextBG.gameObject.SetActive(false);
	}

	public void Init(CSDatabase.FragmentInfo info, bool isSelected)
	{
		fragmentInfo = info;

		m_itemObject.SetData(fragmentInfo.m_id, fragmentInfo.Amount, null, null, true, false, true);
		// The background width is the count label's printed width plus 26, e.g. 14 + 26 = 40.
		m_countTextBG.width = (int)m_itemObject.m_Amount.printedSize.x + m_textBGAddtionalDeltaLength;

		m_selected.gameObject.SetActive(isSelected);
	}

	public bool Select()
	{
		m_selected.gameObject.SetActive(true);

		// Always accepts, so ChangeSelectedEntry always switches to this entry.
		return true;
	}

	public void Unselect()
	{
		m_selected.gameObject.SetActive(false);
	}

	public void OnEntryClick()
	{
		CSUIDebrisList.instance.ChangeSelectedEntry(this);
	}
}
