// Stands in for NGUI's UIInput: an editable text value shown on its label, with a placeholder text and a length limit.
using UnityEngine;

public class UIInput : MonoBehaviour
{
	// Longest value kept; 0 means no limit.
	public int characterLimit = 0;

	string mValue = "";
	string mDefaultText = "";

	public string value
	{
		get { return mValue; }
		set
		{
			string v = value ?? "";
			if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
			mValue = v;
			UpdateLabel();
		}
	}

	// Shown on the label while the value is empty.
	public string defaultText
	{
		get { return mDefaultText; }
		set
		{
			mDefaultText = value ?? "";
			UpdateLabel();
		}
	}

	void UpdateLabel()
	{
		UILabel label = GetComponentInChildren<UILabel>();
		if (label != null) label.text = string.IsNullOrEmpty(mValue) ? mDefaultText : mValue;
	}
}
