// Stands in for NGUI's UIButtonColor: a button state (normal, hover, pressed, disabled) that colours the widget on its object.
using UnityEngine;

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled,
	}

	[SerializeField] Color mHover = new Color(0.88f, 0.78f, 0.59f, 1f);
	[SerializeField] Color mPressed = new Color(0.72f, 0.64f, 0.48f, 1f);
	[SerializeField] Color mDisabledColor = new Color(0.5f, 0.5f, 0.5f, 1f);

	protected State mState = State.Normal;
	Color mDefaultColor = Color.white;
	bool mInitDone;
	UIWidget mWidget;

	// The normal colour is the widget's own colour until set.
	void Init()
	{
		if (mInitDone) return;
		mInitDone = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget == null) mWidget = GetComponentInChildren<UIWidget>();
		if (mWidget != null) mDefaultColor = mWidget.color;
	}

	protected virtual void Awake()
	{
		Init();
	}

	public Color defaultColor
	{
		get { Init(); return mDefaultColor; }
		set { Init(); mDefaultColor = value; ApplyColor(); }
	}

	public Color hover
	{
		get { return mHover; }
		set { mHover = value; ApplyColor(); }
	}

	public Color pressed
	{
		get { return mPressed; }
		set { mPressed = value; ApplyColor(); }
	}

	public Color disabledColor
	{
		get { return mDisabledColor; }
		set { mDisabledColor = value; ApplyColor(); }
	}

	public State state
	{
		get { return mState; }
		set { SetState(value, false); }
	}

	// Sets the state and gives the widget that state's colour (at once either way: no colour
	// fade is played).
	public virtual void SetState(State state, bool instant)
	{
		Init();
		mState = state;
		ApplyColor();
	}

	void ApplyColor()
	{
		Init();
		if (mWidget == null) return;
		switch (mState)
		{
			case State.Hover: mWidget.color = mHover; break;
			case State.Pressed: mWidget.color = mPressed; break;
			case State.Disabled: mWidget.color = mDisabledColor; break;
			default: mWidget.color = mDefaultColor; break;
		}
	}
}
