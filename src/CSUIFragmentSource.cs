/*
 * Pop-up list of fragment sources that grows out of its container and shrinks back into it.
 * BringPanel rebuilds the list, activates the object and scales the container up; OnCloseClick
 * scales it down and then deactivates the object.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSUIFragmentSource : MonoBehaviour
{
	public static CSUIFragmentSource instance{get; private set;}

	public GameObject m_itemPrefab;
	public UIPanel m_listPanel;
	public Transform m_container;

	public Vector3 m_basePos = new Vector3(0,0,0);
	public Vector2 m_offset = new Vector2(0,0);

	List<GameObject> m_items = new List<GameObject>();

	void Awake()
	{
		instance = this;
		// Starts at 1% scale, so the first BringPanel grows it to full size.
		m_container.localScale = new Vector3(0.01f, 0.01f, 0.01f);
		gameObject.SetActive(false);
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	void RefreshList()
	{
		foreach(var item in m_items)
			Destroy(item);
		m_items.Clear();

		// Builds ten items at m_basePos plus (m_offset.x, i * m_offset.y). Example: with base
		// (0,0,0) and offset (10,-80), item 2 sits at (10,-160,0).
		for(int i = 0;i<10;++i)
		{
			var item = (GameObject)UnityEngine.Object.Instantiate(m_itemPrefab);
			item.transform.parent = m_listPanel.transform;
			item.transform.localPosition = m_basePos + new Vector3(m_offset.x, i * m_offset.y, 0);
			item.transform.localScale = Vector3.one;
			item.name = "Item_" + i;

			m_items.Add(item);
		}

		// The scroll view is reset after the new items are placed.
		m_listPanel.GetComponent<UIScrollView>().ResetPosition();
	}

	public void BringPanel()
	{
		RefreshList();
		gameObject.SetActive(true);
		HOTween.To(m_container, 0.5f, new TweenParms().Prop("localScale", Vector3.one).Ease(EaseType.EaseOutBack).AutoKill(true));
	}
	
	public void OnCloseClick()
	{
		// The object is deactivated only after the shrink completes.
		HOTween.To(m_container, 0.5f, new TweenParms().Prop("localScale", new Vector3(0.01f, 0.01f, 0.01f)).Ease(EaseType.EaseInOutBack).OnComplete(()=>
			{
				gameObject.SetActive(false);
			}).AutoKill(true));
	}
}
