/*
 * Draws one equipment attribute row. ShowIcon writes the value label, colours it against a
 * reference value and picks the property icon. CSUIEquipDetailAttributeContent2 is a bare name and
 * value label pair that CSUIEquipAccessoryInsertPanel fills in.
 */
using UnityEngine;

public class CSUIEquipDetailAttributeContent : MonoBehaviour
{
	public UISprite m_Icon;
	public UILabel m_PropertyValue;
	public UILabel m_PropertyName;

	/// <summary>
	/// The value is truncated to int. With showsymbol, a non-negative value reads " + 7";
	/// negatives, or no symbol, give the plain number, such as "-3". The colour is positive when
	/// value &gt;= standardvalue, so the defaults 0 and 0 count as positive.
	/// </summary>
	public void ShowIcon(CSDatabase.PropertyCode property, float value = 0, float standardvalue = 0, bool showsymbol = true)
	{
		m_Icon.gameObject.SetActive(true);
		if (null != m_PropertyValue)
		{
			if (showsymbol && value >= 0)
			{
				m_PropertyValue.text = " + " + (int)value;
			}
			else
			{
				m_PropertyValue.text = ((int)value).ToString();
			}

			if (value >= standardvalue)
			{
				m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
			}
			else
			{
				m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
			}
		}

		switch (property)
		{
		case CSDatabase.PropertyCode.Jab:
			m_Icon.spriteName = "UI_Value_Icon_01";
			break;
		case CSDatabase.PropertyCode.Hook:
			m_Icon.spriteName = "UI_Value_Icon_02";
			break;
		case CSDatabase.PropertyCode.Upper:
			m_Icon.spriteName = "UI_Value_Icon_03";
			break;
		case CSDatabase.PropertyCode.Spirit:
			m_Icon.spriteName = "UI_Value_Icon_04";
			break;
		case CSDatabase.PropertyCode.Vigor:
			m_Icon.spriteName = "UI_Value_Icon_05";
			break;
		case CSDatabase.PropertyCode.Defense_Jab:
			// Defense icons switch between D_ and A_ sprites using the same comparison as the
			// colour.
			m_Icon.spriteName = (value >= standardvalue) ? "D_001" : "A_001";
			break;
		case CSDatabase.PropertyCode.Defense_Hook:
			m_Icon.spriteName = (value >= standardvalue) ? "D_003" : "A_003";
			break;
		case CSDatabase.PropertyCode.Defense_Upper:
			m_Icon.spriteName = (value >= standardvalue) ? "D_002" : "A_002";
			break;
		default:
			// Any other property hides the icon.
			m_Icon.gameObject.SetActive(false);
			break;
		}
	}
}

public class CSUIEquipDetailAttributeContent2 : MonoBehaviour
{
    public UILabel m_PropertyName;
	public UILabel m_PropertyValue;
}
