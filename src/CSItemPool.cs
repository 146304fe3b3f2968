/*
 * Recycles instances of one prefab. GetFreeItem takes the last pooled object or instantiates a new
 * one, and records it as in use when the use-list flag is set. Clear moves every in-use object
 * under a hidden child and back into the pool, and AddToFree does the same for a single object.
 * SetItemPrefab must run before GetFreeItem finds the pool empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSItemPool : MonoBehaviour
{
	private GameObject m_ItemPrefab;

	private GameObject m_PoolObject;

	private bool m_IsAddToUseList;

	private List<GameObject> m_ItemPool = new List<GameObject>();

	private List<GameObject> m_ItemArray = new List<GameObject>();

	private void InitPoolObject()
	{
		this.m_PoolObject = new GameObject();
		this.m_PoolObject.name = "PoolObject";
		this.m_PoolObject.transform.parent = base.gameObject.transform;
		this.m_PoolObject.transform.localScale = Vector3.one;
		this.m_PoolObject.transform.localPosition = Vector3.zero;
		// Inactive, so objects parented under it are hidden without being deactivated themselves.
		this.m_PoolObject.SetActive(false);
	}

	public void SetItemPrefab(GameObject ItemPrefab, bool IsAddToUseList = true)
	{
		this.m_ItemPrefab = ItemPrefab;
		this.m_IsAddToUseList = IsAddToUseList;
	}

	public GameObject GetFreeItem()
	{
		GameObject gameObject;
		if (this.m_ItemPool.Count == 0)
		{
			// New instances are not parented here; the caller places them.
			gameObject = (UnityEngine.Object.Instantiate(this.m_ItemPrefab, Vector3.zero, Quaternion.identity) as GameObject);
		}
		else
		{
			gameObject = this.m_ItemPool[this.m_ItemPool.Count - 1];
			this.m_ItemPool.RemoveAt(this.m_ItemPool.Count - 1);
		}
		// With the flag off, items are not tracked, so Clear cannot return them and only AddToFree
		// can.
		if (this.m_IsAddToUseList)
		{
			this.m_ItemArray.Add(gameObject);
		}
		return gameObject;
	}

	public void Clear()
	{
		if (this.m_PoolObject == null)
		{
			this.InitPoolObject();
		}
		if (this.m_ItemArray != null)
		{
			foreach (GameObject gameObject in this.m_ItemArray)
			{
				gameObject.transform.parent = this.m_PoolObject.transform;
				this.m_ItemPool.Add(gameObject);
			}
			this.m_ItemArray.Clear();
		}
	}

	public void AddToFree(GameObject GO)
	{
		if (this.m_PoolObject == null)
		{
			this.InitPoolObject();
		}
		GO.transform.parent = this.m_PoolObject.transform;
		this.m_ItemPool.Add(GO);
	}
}
