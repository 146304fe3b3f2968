/*
 * Popup that lists reward items in a fixed grid under a title and note. Each call to
 * OnMessageDisplay destroys the item objects from the previous call, then instantiates one prefab
 * per reward, up to ten, and sets its item id. OnMessageHide only deactivates the panel.
 */
using System;
using System.Collections;
using UnityEngine;

public class CSMessageMultiItem : MonoBehaviour
{
	public static CSMessageMultiItem s_instance;

	[SerializeField]
	private UIPanel m_Panel;

	[SerializeField]
	private UILabel m_InfoTitle;

	[SerializeField]
	private UILabel m_InfoNote;

	[SerializeField]
	private GameObject m_ItemPrefab;

	[SerializeField]
	private GameObject m_ItemScrollView;

	private ArrayList m_ItemArray = new ArrayList();

	private void Awake()
	{
		CSMessageMultiItem.s_instance = this;
	}

	private void Start()
	{
		this.OnMessageHide();
	}

	private void Clear()
	{
		// Destroys every item object created by the previous display so the grid starts empty.
		if (this.m_ItemArray != null)
		{
			foreach (GameObject gameObject in this.m_ItemArray)
			{
				UnityEngine.Object.Destroy(gameObject);
			}
			this.m_ItemArray.Clear();
		}
	}

	public void OnMessageDisplay(string Title, string Note, ArrayList Data)
	{
		this.m_Panel.gameObject.SetActive(true);
		this.m_InfoTitle.text = Title;
		this.m_InfoNote.text = Note;
		this.Clear();
		foreach (CSDatabase.RewardInfo current in Data)
		{
			// Five columns spaced 105 units apart, with rows going downward. For example, the
			// seventh item has Count 6, giving column 1 and row 1, so it sits at (105, -105). Row
			// 2 is reached at Count 10, so at most ten items are placed.
			int column = this.m_ItemArray.Count % 5;
			int row = this.m_ItemArray.Count / 5;
			if (row >= 2)
			{
				break;
			}
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.m_ItemPrefab, Vector3.zero, Quaternion.identity);
			gameObject.transform.parent = this.m_ItemScrollView.transform;
			gameObject.transform.localScale = Vector3.one;
			gameObject.transform.localPosition = new Vector3((float)(105 * column), (float)(105 * -row), 0f);
			this.m_ItemArray.Add(gameObject);
			CSItemObject componentInChildren = gameObject.gameObject.GetComponentInChildren<CSItemObject>();
			// Only the id is passed, with amount 0, so the grid shows which items are included but
			// not how many.
			componentInChildren.SetData(current.m_ID, 0, null, null, false, false, false);
		}
	}

	public void OnMessageHide()
	{
		this.m_Panel.gameObject.SetActive(false);
	}
}
