// Stands in for NGUI's UILocalize: shows Localization.Get(key) on the label of its object when enabled and when the language changes.
using System.Collections.Generic;
using UnityEngine;

public class UILocalize : MonoBehaviour
{
	public string key;

	static readonly List<UILocalize> sActive = new List<UILocalize>();

	protected void OnEnable()
	{
		if (!sActive.Contains(this)) sActive.Add(this);
		Apply();
	}

	protected void OnDisable()
	{
		sActive.Remove(this);
	}

	void Apply()
	{
		if (string.IsNullOrEmpty(key)) return;
		UILabel label = GetComponent<UILabel>();
		if (label != null) label.text = Localization.Get(key);
	}

	// Called by Localization when the language changes.
	internal static void ApplyAll()
	{
		UILocalize[] copy = sActive.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			if (copy[i] != null) copy[i].Apply();
		}
	}
}
