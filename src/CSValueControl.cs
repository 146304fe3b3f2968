using System;
using UnityEngine;

/// <summary>
/// A 0 to 100 setting shown on a slider (for example a volume). Init sets the value without
/// reporting it; every later change of the slider reports the new value once.
/// </summary>
public class CSValueControl : MonoBehaviour
{
	[SerializeField]
	private UISlider m_Slider;
	[SerializeField]
	private UILabel m_ValueLabel;

	private const int MaxValue = 100;

	private int m_Value;
	private Action<int> m_OnChange;

	public void Init(int Value, Action<int> OnChange)
	{
		m_OnChange = OnChange;
		Show(Mathf.Clamp(Value, 0, MaxValue));
	}

	private void Update()
	{
		if (m_Slider == null)
		{
			return;
		}
		int value = Mathf.RoundToInt(m_Slider.value * MaxValue);
		if (value != m_Value)
		{
			Show(value);
			if (m_OnChange != null)
			{
				m_OnChange(m_Value);
			}
		}
	}

	private void Show(int Value)
	{
		m_Value = Value;
		if (m_Slider != null)
		{
			m_Slider.value = (float)Value / MaxValue;
		}
		if (m_ValueLabel != null)
		{
			m_ValueLabel.text = Value.ToString();
		}
	}
}
