/*
 * Builds the grid of owned fragments of one type and tracks which entry is selected. BringPanel
 * rebuilds the entries through CreateEntries and slides the contents in from the right. Each
 * rebuild destroys the previous entries, creates one per owned fragment of that type in rows of
 * three, and selects the first and shows it in CSUIDebrisInfo. Entries report clicks back through
 * ChangeSelectedEntry, which moves the highlight and refreshes the info panel.
 * CSUIDebrisInfo.instance must already exist when a list with owned fragments is built.
 */
using System.Collections.Generic;
using Debug = CSDebug;
using UnityEngine;

public class CSUIDebrisList : MonoBehaviour
{
	public static CSUIDebrisList instance
	{
		get; private set;
	}

	[SerializeField]
	private GameObject	m_debrisListEntry;
	[SerializeField]
	private Transform	m_contents;
	
	[SerializeField]
	private UIScrollView	m_listPanel;
	
	/// <summary>
	/// Local position of the first cell; m_offset gives the step per column (x) and per row (y,
	/// negative so rows go down).
	/// </summary>
	[SerializeField]
	private Vector3		m_basePos = new Vector3(-112, 0, 0);
	[SerializeField]
	private Vector2		m_offset = new Vector2(105, -105);

	private List<CSUIDebrisListEntry>	m_entries = new List<CSUIDebrisListEntry>();

	private CSUIDebrisListEntry m_selectedEntry;

	// Resting local position of the contents, taken before any slide.
	private Vector3 m_contentsRestPos;

	private void Awake()
	{
		instance = this;

		m_contentsRestPos = m_contents.localPosition;

		gameObject.SetActive(false);
	}
	private void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	private void DestroyEntries()
	{
		foreach (CSUIDebrisListEntry entry in m_entries)
		{
			Destroy(entry.gameObject);
		}
		// Clearing keeps the index used in CreateEntries in step with the new entries, starting
		// from 0.
		m_entries.Clear();
		Resources.UnloadUnusedAssets();
	}
	
	// Create all debris entries with a given debris type.
	private void CreateEntries(CSDatabase.FragmentType fragmenttype)
	{
		DestroyEntries();

		// amount counts the entries created and doubles as the index into m_entries; x and y are
		// the grid column and row.
		int amount = 0;
		int x = 0;
		int y = 0;

		var fragmentTable = CSDatabase.instance.GetFragmentTable();
		foreach (var temp in fragmentTable)
		{
			// An entry is made only for table rows whose id resolves to the Fragment data type,
			// whose type matches the request and whose Amount is above zero.
			var type = CSDatabase.instance.GetDataTypeById(temp.Value.m_id);
			if (type != CSDatabase.DataType.Fragment)
				continue;

			if (temp.Value.m_fragmentType != fragmenttype)
				continue;

			// if you don't possess, you can't see fragment items.
			if (temp.Value.Amount <= 0)
				continue;

			GameObject gobj = Instantiate(m_debrisListEntry) as GameObject;
			gobj.SetActive(true);
			gobj.transform.parent = m_listPanel.transform;
			gobj.transform.localScale = Vector3.one;

			// With the defaults, the fifth entry has x 1 and y 1, so it sits at (-112 + 105, -105)
			// = (-7, -105).
			gobj.transform.localPosition = m_basePos + new Vector3(x * m_offset.x, y * m_offset.y);
			gobj.name = m_debrisListEntry.name + amount;

			m_entries.Add(gobj.GetComponent<CSUIDebrisListEntry>());
			// Only the first entry is created highlighted, and it becomes the selection shown in
			// the info panel.
			m_entries[amount].Init(temp.Value, amount == 0);
			if (amount == 0)
			{
				m_selectedEntry = m_entries[amount];

				CSUIDebrisInfo.instance.BringPanel(m_selectedEntry.fragmentInfo);
			}

			++x;
			if (x >= 3)
			{
				x = 0;
				++y;
			}

			++amount;
		}

		// Nothing of this type is owned, so the info panel slides out instead of showing a
		// fragment.
		if (amount <= 0)
		{
			CSUIDebrisInfo.instance.DropPanel();
		}

		m_listPanel.ResetPosition();

	}

	public void ChangeSelectedEntry(CSUIDebrisListEntry entry)
	{
		// Clicking the current entry does nothing. Otherwise the old highlight is cleared only if
		// the new entry accepts the selection.
		if (entry == m_selectedEntry)
			return;

		if (entry.Select())
		{
			if (m_selectedEntry != null)
			{
				m_selectedEntry.Unselect();
			}
			m_selectedEntry = entry;

			CSUIDebrisInfo.instance.BringPanel(entry.fragmentInfo);
		}
	}

	// public funcs
	public void BringPanel(CSDatabase.FragmentType fragmenttype)
	{
		gameObject.SetActive(true);

		CreateEntries(fragmenttype);

		// slide
		Holoville.HOTween.HOTween.Kill(m_contents);
		Vector3 dest = m_contentsRestPos;
		// Starts 420 units right of the resting position and slides back to it.
		m_contents.localPosition = new Vector3(dest.x + 420.0f, dest.y, dest.z);
		Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", dest)
			.Ease(Holoville.HOTween.EaseType.Linear)
			.OnComplete(()=> {
				m_listPanel.MoveRelative(Vector3.up);
			})
			.AutoKill(true));
	}
	public void DropPanel()
	{
		Holoville.HOTween.HOTween.Kill(m_contents);
		Vector3 dest = m_contentsRestPos;
		Holoville.HOTween.HOTween.To(m_contents, 0.3f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", new Vector3(dest.x + 420.0f, dest.y, dest.z))
			.Ease(Holoville.HOTween.EaseType.Linear)
			.OnComplete(()=> {
				// Unlike CSUIDebrisInfo.DropPanel, this deactivates the object once the slide-out
				// finishes.
				gameObject.SetActive(false);
			})
			.AutoKill(true));
	}

}
