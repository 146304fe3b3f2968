/*
 * Shows one attribute row (an icon sprite plus a number label) for a fighter's stats and works out
 * whether a defense stat counts as a resistance, a normal value or a weakness. ShowIcon uses a
 * two-way split against a caller-given standard, and ShowIconRange uses a three-way split against
 * two thresholds in CSGlobalScript. Both store the property and the defend power that IconPress
 * later reads to build the message it passes to CSInterfaceFighting. The static helpers fill an
 * eight-row array in a fixed order: Jab, Hook, Upper, Spirit, Vigor, then Defense_Jab,
 * Defense_Hook and Defense_Upper.
 */
using UnityEngine;

public class CSUIAttributeValueItem : MonoBehaviour {
    public UISprite m_Icon;
    public UILabel m_PropertyValue;
    public enum DEFEND_POWER {Normal, Weak, Resistance}
    /// <summary>
    /// Reset to Normal at the start of each Show call, so only the three defense properties can
    /// leave it at Resistance or Weak.
    /// </summary>
    protected DEFEND_POWER m_DefendPower;
    /// <summary>
    /// Stays at Jab until ShowIcon or ShowIconRange is first called.
    /// </summary>
    protected CSDatabase.PropertyCode m_PropertyCode = CSDatabase.PropertyCode.Jab;
    public DEFEND_POWER DefendPower { get { return m_DefendPower; } }
    public CSDatabase.PropertyCode PropertyCode { get { return m_PropertyCode; } }

    /// <summary>
    /// The label text and colour are set before the switch, so a property that falls to the default
    /// case still shows its number but with the icon hidden.
    /// </summary>
    public void ShowIcon (CSDatabase.PropertyCode property, float value = 0, float standardvalue = 0, bool showsymbol = true) {
        this.m_PropertyCode = property;
        // Re-enabling the icon here undoes a hide left over from an earlier call that hit the
        // default case.
        this.m_DefendPower = DEFEND_POWER.Normal;

        if (m_Icon != null) {
            m_Icon.gameObject.SetActive (true);
        }

        if (m_PropertyValue != null) {
            // The cast truncates toward zero. With the symbol on, 12.7 shows " + 12". A value of
            // -0.5 fails the >= 0 test, so it shows "0" with no plus sign.
            if (showsymbol && value >= 0) {
                m_PropertyValue.text = " + " + (int)value;
            } else {
                m_PropertyValue.text = ((int)value).ToString ();
            }

            // Value Change Color
            if (showsymbol) {
                if (value >= standardvalue) {
                    m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
                } else {
                    m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
                }
            } else {
                m_PropertyValue.color = Color.white;
            }
        }

        switch (property) {
            case CSDatabase.PropertyCode.Jab:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_01";
                }
                break;
            case CSDatabase.PropertyCode.Hook:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_02";
                }
                break;
            case CSDatabase.PropertyCode.Upper:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_03";
                }
                break;
            case CSDatabase.PropertyCode.Spirit:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_04";
                }
                break;
            case CSDatabase.PropertyCode.Vigor:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_05";
                }
                break;
            // Defense Boost
            case CSDatabase.PropertyCode.Defense_Jab:
                if (value >= standardvalue) {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_Icon != null) {
                        m_Icon.spriteName = "D_001";
                    }
                } else {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_Icon != null) {
                        m_Icon.spriteName = "A_001";
                    }
                }

                break;
            case CSDatabase.PropertyCode.Defense_Hook:
                if (value >= standardvalue) {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_Icon != null) {
                        m_Icon.spriteName = "D_003";
                    }
                } else {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_Icon != null) {
                        m_Icon.spriteName = "A_003";
                    }
                }
                break;
            case CSDatabase.PropertyCode.Defense_Upper:
                if (value >= standardvalue) {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    if (m_Icon != null) {
                        m_Icon.spriteName = "D_002";
                    }
                } else {
                    m_DefendPower = DEFEND_POWER.Weak;
                    if (m_Icon != null) {
                        m_Icon.spriteName = "A_002";
                    }
                }
                break;
            default:
                // Any property outside these eight cases hides the icon but keeps the label it has
                // just set.
                if (m_Icon != null) {
                    m_Icon.gameObject.SetActive (false);
                }
                break;
        }
    }

    /// <summary>
    /// ShowIconRange never changes the label colour for Jab, Hook, Upper, Spirit or Vigor. Those
    /// rows keep whatever colour an earlier call left.
    /// </summary>
    public void ShowIconRange (CSDatabase.PropertyCode property, float value, bool showsymbol = true) {
        this.m_PropertyCode = property;

        this.m_DefendPower = DEFEND_POWER.Normal;

        if (m_Icon != null) {
            m_Icon.gameObject.SetActive (true);
        }

        if (m_PropertyValue != null) {
            if (showsymbol && value >= 0) {
                m_PropertyValue.text = " + " + (int)value;
            } else {
                m_PropertyValue.text = ((int)value).ToString ();
            }
        }

        switch (property) {
            case CSDatabase.PropertyCode.Jab:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_01";
                }
                break;
            case CSDatabase.PropertyCode.Hook:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_02";
                }
                break;
            case CSDatabase.PropertyCode.Upper:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_03";
                }
                break;
            case CSDatabase.PropertyCode.Spirit:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_04";
                }
                break;
            case CSDatabase.PropertyCode.Vigor:
                if (m_Icon != null) {
                    m_Icon.spriteName = "UI_Value_Icon_05";
                }
                break;
            // Defense Boost
            case CSDatabase.PropertyCode.Defense_Jab:
                // Three bands: at or above s_PositiveAndNormalAttributeValue is Resistance;
                // strictly above s_NormalAndWeakAttributeValue is Normal with an R sprite;
                // anything at or below that lower bound is Weak. The two bounds are read live from
                // CSGlobalScript on each call.
                if (value >= CSGlobalScript.s_PositiveAndNormalAttributeValue) {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    
                    // Value Change Color
                    if (m_PropertyValue != null) {
                        m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
                    }

                    if (m_Icon != null) {
                        m_Icon.spriteName = "D_001";
                    }
                } else {
                    // This branch is reached only when value is below the upper bound. A value
                    // exactly equal to the lower bound therefore falls through to Weak.
                    if (value > CSGlobalScript.s_NormalAndWeakAttributeValue) {
                        m_DefendPower = DEFEND_POWER.Normal;
                        
                        // Value Change Color
                        if (m_PropertyValue != null) {
                            m_PropertyValue.color = Color.white;
                        }
                        
                        if (m_Icon != null) {
                            m_Icon.spriteName = "R_001";
                        }
                    } else {
                        m_DefendPower = DEFEND_POWER.Weak;
                        
                        // Value Change Color
                        if (m_PropertyValue != null) {
                            m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
                        }
                        
                        if (m_Icon != null) {
                            m_Icon.spriteName = "A_001";
                        }
                    }
                }
                break;
            case CSDatabase.PropertyCode.Defense_Hook:
                if (value >= CSGlobalScript.s_PositiveAndNormalAttributeValue) {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    
                    // Value Change Color
                    if (m_PropertyValue != null) {
                        m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
                    }
                    
                    if (m_Icon != null) {
                        m_Icon.spriteName = "D_003";
                    }
                } else {
                    if (value > CSGlobalScript.s_NormalAndWeakAttributeValue) {
                        m_DefendPower = DEFEND_POWER.Normal;
                        
                        // Value Change Color
                        if (m_PropertyValue != null) {
                            m_PropertyValue.color = Color.white;
                        }
                        
                        if (m_Icon != null) {
                            m_Icon.spriteName = "R_003";
                        }
                    } else {
                        m_DefendPower = DEFEND_POWER.Weak;
                        
                        // Value Change Color
                        if (m_PropertyValue != null) {
                            m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
                        }
                        
                        if (m_Icon != null) {
                            m_Icon.spriteName = "A_003";
                        }
                        
                    }
                }
                break;
            case CSDatabase.PropertyCode.Defense_Upper:
                if (value >= CSGlobalScript.s_PositiveAndNormalAttributeValue) {
                    m_DefendPower = DEFEND_POWER.Resistance;
                    
                    // Value Change Color
                    if (m_PropertyValue != null) {
                        m_PropertyValue.color = CSGlobalScript.s_AttributePositiveColor;
                    }

                    if (m_Icon != null) {
                        m_Icon.spriteName = "D_002";
                    }
                } else {
                    if (value > CSGlobalScript.s_NormalAndWeakAttributeValue) {
                        m_DefendPower = DEFEND_POWER.Normal;
                        
                        // Value Change Color
                        if (m_PropertyValue != null) {
                            m_PropertyValue.color = Color.white;
                        }
                        
                        if (m_Icon != null) {
                            m_Icon.spriteName = "R_002";
                        }
                    } else {
                        m_DefendPower = DEFEND_POWER.Weak;
                        
                        // Value Change Color
                        if (m_PropertyValue != null) {
                            m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
                        }
                        
                        if (m_Icon != null) {
                            m_Icon.spriteName = "A_002";
                        }
                        
                    }
                }
                break;
            default:
                if (m_Icon != null) {
                    m_Icon.gameObject.SetActive (false);
                }
                break;
        }
    }

    // 被攻击部位的抵抗力OR弱点
    public void IconPress () {
        string showMessage = string.Empty;
        switch(m_DefendPower) {
            // A Normal row leaves the message empty. Replace on an empty string still yields an
            // empty string, and that empty text is still passed to IconMessage.
            case DEFEND_POWER.Normal:
                break;
                
            case DEFEND_POWER.Resistance:
                showMessage = Localization.Get("Resistance");
                break;
                
            case DEFEND_POWER.Weak:
                showMessage = Localization.Get("AwareOf");
                break;
        }
        
        // Only the three defense properties fill the placeholder. If a template lacks "##",
        // Replace returns it unchanged.
        switch(m_PropertyCode) {
            case CSDatabase.PropertyCode.Defense_Jab:
                showMessage = showMessage.Replace("##", Localization.Get("Strengthen_Jab"));
                break;
                
            case CSDatabase.PropertyCode.Defense_Hook:
                showMessage = showMessage.Replace("##", Localization.Get("Strengthen_Hook"));
                break;
                
            case CSDatabase.PropertyCode.Defense_Upper:
                showMessage = showMessage.Replace("##", Localization.Get("Strengthen_UpperCut"));
                break;
        }
        
        // CSInterfaceFighting.s_instance must already be set, because it is dereferenced here
        // without a check.
        CSInterfaceFighting.s_instance.IconMessage(showMessage);
    }

    /// <summary>
    /// Both arrays use fixed indexes 0 to 7, so the array must hold at least eight items in the
    /// order listed in the overview. Every row is drawn with showsymbol false, which gives plain
    /// numbers and white text from ShowIcon.
    /// </summary>
    public static void SetIconData (CSUIAttributeValueItem[] AttributeValueItem, CSPropertyValue PropertyValue)
    {
        AttributeValueItem [0].ShowIcon (CSDatabase.PropertyCode.Jab, PropertyValue.Jab, 0,false);
        AttributeValueItem [1].ShowIcon (CSDatabase.PropertyCode.Hook, PropertyValue.Hook, 0,false);
        AttributeValueItem [2].ShowIcon (CSDatabase.PropertyCode.Upper, PropertyValue.Upper, 0,false);

        AttributeValueItem [3].ShowIcon (CSDatabase.PropertyCode.Spirit, PropertyValue.Spirit, 0,false);
        AttributeValueItem [4].ShowIcon (CSDatabase.PropertyCode.Vigor, PropertyValue.Vigor, 0, false);

        // These three defense rows are passed s_StandardAttributeValue as the standard, unlike the
        // zero used for the first five.
        AttributeValueItem [5].ShowIcon (CSDatabase.PropertyCode.Defense_Jab, PropertyValue.Defense_Jab, CSGlobalScript.s_StandardAttributeValue,false);
        AttributeValueItem [6].ShowIcon (CSDatabase.PropertyCode.Defense_Hook, PropertyValue.Defense_Hook, CSGlobalScript.s_StandardAttributeValue,false);
        AttributeValueItem [7].ShowIcon (CSDatabase.PropertyCode.Defense_Upper, PropertyValue.Defense_Upper, CSGlobalScript.s_StandardAttributeValue,false);
        
        // ShowIconRange runs after ShowIcon on the same three rows. Its sprite, colour and defend
        // power are what remain, so the ShowIcon results for these rows last only until these
        // calls.
        AttributeValueItem[6].ShowIconRange(CSDatabase.PropertyCode.Defense_Hook, PropertyValue.Defense_Hook, false);
        AttributeValueItem[5].ShowIconRange(CSDatabase.PropertyCode.Defense_Jab, PropertyValue.Defense_Jab, false);
        AttributeValueItem[7].ShowIconRange(CSDatabase.PropertyCode.Defense_Upper, PropertyValue.Defense_Upper, false);
    }

    /// <summary>
    /// Every row goes through UpdateIconAndColor, so the caller's NormalColor applies to all
    /// non-negative values, and the defense rows always end with an R sprite.
    /// </summary>
    public static void SetOneEquipIconData(CSUIAttributeValueItem[] AttributeValueItem, CSPropertyValue PropertyValue, Color NormalColor)
    {
        AttributeValueItem [0].UpdateIconAndColor (CSDatabase.PropertyCode.Jab, PropertyValue.Jab, NormalColor);
        AttributeValueItem [1].UpdateIconAndColor (CSDatabase.PropertyCode.Hook, PropertyValue.Hook, NormalColor);
        AttributeValueItem [2].UpdateIconAndColor (CSDatabase.PropertyCode.Upper, PropertyValue.Upper, NormalColor);
        AttributeValueItem [3].UpdateIconAndColor (CSDatabase.PropertyCode.Spirit, PropertyValue.Spirit, NormalColor);
        AttributeValueItem [4].UpdateIconAndColor (CSDatabase.PropertyCode.Vigor, PropertyValue.Vigor, NormalColor);
        AttributeValueItem [5].UpdateIconAndColor (CSDatabase.PropertyCode.Defense_Jab, PropertyValue.Defense_Jab, NormalColor);
        AttributeValueItem [6].UpdateIconAndColor (CSDatabase.PropertyCode.Defense_Hook, PropertyValue.Defense_Hook, NormalColor);
        AttributeValueItem [7].UpdateIconAndColor (CSDatabase.PropertyCode.Defense_Upper, PropertyValue.Defense_Upper, NormalColor);
    }

    private void UpdateIconAndColor(CSDatabase.PropertyCode property, float value, Color NormalColor)
    {
        // ShowIcon runs first with a standard of 0. A defense row's m_DefendPower is therefore
        // Resistance when value >= 0 and Weak below. The sprite is replaced by an R sprite below,
        // but m_DefendPower keeps that setting.
        ShowIcon (property, value, 0, false);
        // This runs after ShowIcon so that its colour replaces the white that ShowIcon sets when
        // showsymbol is false.
        UpdateValueColor (value, NormalColor);
        switch (property) {
            case CSDatabase.PropertyCode.Defense_Jab:
                if (m_Icon != null) {
                    m_Icon.spriteName = "R_001";
                }
                break;
            case CSDatabase.PropertyCode.Defense_Hook:
                if (m_Icon != null) {
                    m_Icon.spriteName = "R_003";
                }
                break;
            case CSDatabase.PropertyCode.Defense_Upper:
                if (m_Icon != null) {
                    m_Icon.spriteName = "R_002";
                }
                break;
        }
    }

    /// <summary>
    /// If Value is zero or above, the row gets NormalColor. Only a negative Value gets
    /// s_AttributeNegativeColor. m_PropertyValue is not null-checked here, unlike in ShowIcon, so a
    /// row with no label will throw.
    /// </summary>
    public void UpdateValueColor(float Value, Color NormalColor)
    {
        if (Value >= 0) {
            m_PropertyValue.color = NormalColor;
        } else {
            m_PropertyValue.color = CSGlobalScript.s_AttributeNegativeColor;
        }
    }
}
