/*
 * One before/after row of the quality-up comparison. SetData writes the "before" label, then
 * places the arrow and the "after" label from the measured printed width of that text, so the
 * layout follows text length. In total mode, the row shows a total label with the two values.
 * Otherwise a property code picks a localized growth name and a group name, and the group name and
 * the gain are appended to the "after" value.
 */
using UnityEngine;

public class CSMessageQualityUpItem : MonoBehaviour
{
	public UILabel m_BeforeText;

	public Transform m_Arrow;

	public UILabel m_AfterText;

	/// <summary>
	/// Horizontal gaps in local units: before label to arrow, and arrow to after label.
	/// </summary>
	private float m_DeltaArrowBefore = 30f;

	private float m_DeltaArrowAfter = 30f;

	public void SetData(CSDatabase.PropertyCode type, int beforevalue, int aftervalue, bool istotal = false)
	{
		base.gameObject.SetActive(true);
		if (istotal)
		{
			this.m_BeforeText.text = "[FFF2C3]" + Localization.Get("TotalStrengthen") + "[-]:[FFFFFF]" + beforevalue + "[-]";
			// Layout runs after the text is set because printedSize depends on it. For example, a
			// before label at x 0 with a printed width of 120 puts the arrow at 150 and the after
			// label at 180.
			this.m_Arrow.localPosition = new Vector3(this.m_BeforeText.transform.localPosition.x + this.m_BeforeText.printedSize.x + this.m_DeltaArrowBefore, this.m_Arrow.localPosition.y);
			this.m_AfterText.transform.localPosition = new Vector3(this.m_Arrow.localPosition.x + this.m_DeltaArrowAfter, this.m_AfterText.transform.localPosition.y);
			this.m_AfterText.text = "[70FFA6]" + aftervalue + "[-]";
		}
		else
		{
			// The gain is shown as "+" followed by gain, so a drop would read "+-5".
			int gain = aftervalue - beforevalue;
			string groupKey = string.Empty;
			string growthKey = string.Empty;
			switch (type)
			{
			case CSDatabase.PropertyCode.Jab:
				groupKey = "AttackPower";
				growthKey = "JabAttackPowerGrowth";
				break;
			case CSDatabase.PropertyCode.Hook:
				groupKey = "AttackPower";
				growthKey = "HookAttackPowerGrowth";
				break;
			case CSDatabase.PropertyCode.Upper:
				groupKey = "AttackPower";
				growthKey = "UpperCutAttackPowerGrowth";
				break;
			case CSDatabase.PropertyCode.Spirit:
				groupKey = "ThePower";
				growthKey = "SpiritPowerGrowth";
				break;
			case CSDatabase.PropertyCode.Vigor:
				groupKey = "ThePower";
				growthKey = "VigorPowerGrowth";
				break;
			case CSDatabase.PropertyCode.Defense_Jab:
				groupKey = "AssistancePower";
				growthKey = "DefendJabPowerGrowth";
				break;
			case CSDatabase.PropertyCode.Defense_Hook:
				groupKey = "AssistancePower";
				growthKey = "DefendHookPowerGrowth";
				break;
			case CSDatabase.PropertyCode.Defense_Upper:
				groupKey = "AssistancePower";
				growthKey = "DefendUpperCutPowerGrowth";
				break;
			default:
				// Unknown codes hide the row, but the code after the switch still runs with empty
				// keys, so the labels are written anyway.
				base.gameObject.SetActive(false);
				break;
			}
			this.m_BeforeText.text = "[FFF2C3]" + Localization.Get(growthKey) + "[-]:[FFFFFF]" + beforevalue + "[-]";
			this.m_Arrow.localPosition = new Vector3(this.m_BeforeText.transform.localPosition.x + this.m_BeforeText.printedSize.x + this.m_DeltaArrowBefore, this.m_Arrow.localPosition.y);
			this.m_AfterText.transform.localPosition = new Vector3(this.m_Arrow.localPosition.x + this.m_DeltaArrowAfter, this.m_AfterText.transform.localPosition.y);
			this.m_AfterText.text = string.Concat(new object[]
			{
				"[70FFA6]",
				aftervalue,
				"[-][00FF12](",
				Localization.Get(groupKey),
				"+",
				gain,
				")[-]"
			});
		}
	}
}
