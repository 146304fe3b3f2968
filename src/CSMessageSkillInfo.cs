/*
 * Skill tooltip that shows the skill name, description, additional effects and the attributes that
 * can level up. Effect texts are joined with a full-width comma, and each "##" is replaced by a
 * colored value. All learn-item slots are hidden, then one is shown per level-up effect. The panel
 * is placed either relative to the mouse or at a local position.
 */
using System;
using UnityEngine;

public class CSMessageSkillInfo : MonoBehaviour
{
	public static CSMessageSkillInfo s_instance;

	public UIPanel m_Panel;

	public UILabel m_PlayerName;

	public CSUITrainingSuperSkillLearnItem[] m_SkillItem;

	public UILabel m_Description;

	public UILabel m_AddEffectDescription;

	private void Awake()
	{
		CSMessageSkillInfo.s_instance = this;
	}

	private void Start()
	{
		this.OnMessageHide();
	}

	public void OnMessageDisplay(CSDatabase.SkillInfo skillInfo, Vector3 Pos, bool IsMousePos)
	{
		this.m_Panel.gameObject.SetActive(true);
		this.m_PlayerName.text = skillInfo.m_name;
		this.m_Description.text = skillInfo.m_description;
		string addEffectDescription = "[00FF00]" + Localization.Get("AdditionalEffect") + ":[-]\n[FFFFFF]";
		int effectCount = 0;
		// Entries that are not SkillEffect are skipped and do not count, so no separator is added
		// for them.
		for (int i = 0; i < skillInfo.m_appendEffect.Count; i++)
		{
			CSDatabase.SkillEffect skillEffect = skillInfo.m_appendEffect[i] as CSDatabase.SkillEffect;
			if (skillEffect != null)
			{
				if (effectCount != 0)
				{
					addEffectDescription += "，";
				}
				string effectText = skillEffect.Description;
				float effectValue = skillEffect.m_value;
				if (skillEffect.m_AttributeType == CSDatabase.SkillAttributeType.HpLess || (skillEffect.m_AttributeType == CSDatabase.SkillAttributeType.Null && (skillEffect.m_type == 2 || skillEffect.m_type == 3)))
				{
					// For these cases the stored value is multiplied by 100 before display, so
					// 0.15 shows as 15.
					effectValue *= 100f;
				}
				effectText = effectText.Replace("##", "[FFC800]" + effectValue.ToString() + "[-]");
				addEffectDescription += effectText;
				effectCount++;
			}
		}
		// The final "[-]" closes the white color opened after the header.
		this.m_AddEffectDescription.text = addEffectDescription + "[-]";
		CSUITrainingSuperSkillLearnItem[] skillItem = this.m_SkillItem;
		for (int j = 0; j < skillItem.Length; j++)
		{
			CSUITrainingSuperSkillLearnItem cSUITrainingSuperSkillLearnItem = skillItem[j];
			cSUITrainingSuperSkillLearnItem.gameObject.SetActive(false);
		}
		// One slot per level-up effect, by index, so m_SkillItem needs at least as many entries as
		// m_CanLevelUpSkillEffects.
		for (int k = 0; k < skillInfo.m_CanLevelUpSkillEffects.Count; k++)
		{
			CSDatabase.SkillEffect canLevelUpAttribute = CSDatabase.instance.GetCanLevelUpAttribute(skillInfo.m_id, skillInfo.m_CanLevelUpSkillEffects[k]);
			CSUITrainingSuperSkillLearnItem cSUITrainingSuperSkillLearnItem = this.m_SkillItem[k];
			cSUITrainingSuperSkillLearnItem.gameObject.SetActive(true);
			cSUITrainingSuperSkillLearnItem.SetData(skillInfo, canLevelUpAttribute, "[FFFFFF]");
		}
		// Unlike CSMessageRolePVP, the division happens in both modes, so a fixed local position
		// is scaled too. For example, (200,0,0) with an adjustment of 2 becomes (100,0,0).
		Pos /= CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
		if (IsMousePos)
		{
			Pos += Input.mousePosition;
			Pos = UICamera.mainCamera.ScreenToWorldPoint(Pos);
			this.m_Panel.transform.position = Pos;
		}
		else
		{
			this.m_Panel.transform.localPosition = Pos;
		}
	}

	public void OnMessageHide()
	{
		this.m_Panel.gameObject.SetActive(false);
	}
}
