using UnityEngine;

/// <summary>
/// One result row of the plus-buff panel: the stat's icon and its value, counting up from the old
/// total to the new one.
/// </summary>
public class CSPlusBuffResultItem : MonoBehaviour
{
	[SerializeField]
	private CSUIAttributeValueItem m_AttributeValue;
	[SerializeField]
	private float m_CountTime = 0.5f;

	public CSDatabase.PropertyCode m_Code;

	private float m_From;
	private float m_To;
	private float m_Timer;

	public void Initialization(int Index, CSDatabase.PropertyCode Code, float From, float To)
	{
		m_Code = Code;
		m_From = From;
		m_To = To;
		m_Timer = 0f;

		gameObject.SetActive(true);
		ShowValue(m_CountTime > 0f ? From : To);
	}

	private void Update()
	{
		if (m_Timer >= m_CountTime)
		{
			return;
		}
		m_Timer += Time.deltaTime;
		ShowValue(Mathf.Lerp(m_From, m_To, m_CountTime > 0f ? m_Timer / m_CountTime : 1f));
	}

	private void ShowValue(float Value)
	{
		if (m_AttributeValue != null)
		{
			m_AttributeValue.ShowIcon(m_Code, Value, m_From, true);
		}
	}
}
