// Stands in for NGUI's UIButton: a clickable button whose onClick delegates run when NGUI sends it OnClick.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : UIButtonColor
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	bool mEnabled = true;
	UISprite mSprite;
	string mNormalSprite;

	// Clickable: the component is on and its collider (when it has one) is on.
	public bool isEnabled
	{
		get
		{
			if (!enabled) return false;
			Collider col = GetComponent<Collider>();
			return (col != null) ? col.enabled : mEnabled;
		}
		set
		{
			Collider col = GetComponent<Collider>();
			if (col != null) col.enabled = value;
			mEnabled = value;
			SetState(value ? State.Normal : State.Disabled, false);
		}
	}

	// The sprite shown in the normal state; setting it shows it on the button's sprite.
	public string normalSprite
	{
		get
		{
			if (mNormalSprite == null && FindSprite() != null) mNormalSprite = mSprite.spriteName;
			return mNormalSprite;
		}
		set
		{
			mNormalSprite = value;
			if (FindSprite() != null && mState == State.Normal) mSprite.spriteName = value;
		}
	}

	UISprite FindSprite()
	{
		if (mSprite == null)
		{
			mSprite = GetComponent<UISprite>();
			if (mSprite == null) mSprite = GetComponentInChildren<UISprite>();
		}
		return mSprite;
	}

	public override void SetState(State state, bool instant)
	{
		base.SetState(state, instant);
		if (state == State.Normal && mNormalSprite != null && FindSprite() != null) mSprite.spriteName = mNormalSprite;
	}

	// NGUI sends OnClick to the clicked object; an enabled button runs its onClick list.
	public void OnClick()
	{
		if (isEnabled) EventDelegate.Execute(onClick);
	}
}
