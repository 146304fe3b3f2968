/*
 * Shows the detail card for one skill. Show loads the panel prefab once or reuses the live one,
 * and BringPanel fills the card and fades and slides it in. DropPanel reverses the animation and
 * destroys the panel. OnDestroy then clears the static instance, so the next Show loads the prefab
 * again.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSUISkillInfoPanel : MonoBehaviour
{
	[SerializeField] private UIPanel m_panel = null;
	[SerializeField] private Transform m_contents = null;
	[SerializeField] private UISprite m_icon = null;
	[SerializeField] private UILabel m_name = null;
	[SerializeField] private UILabel m_levelNeed = null;
	[SerializeField] private UILabel m_skillLevel = null;
	[SerializeField] private UILabel m_descript1 = null;
	
	[SerializeField] private UILabel m_descript2 = null;
	
	[SerializeField] private UILabel[] m_AttributeLimit = null;

	public static CSUISkillInfoPanel instance
    {
        get; private set;
    }
	
	void Awake()
	{
		instance = this;
        // The panel starts inactive and is switched on only by BringPanel.
        gameObject.SetActive(false);
	}
	
	void OnDestroy()
	{
		if(instance == this)
		{
			instance = null;
		}
	}
	
	void RefreshSkillInfo(CSDatabase.SkillInfo info)
	{
		m_icon.spriteName = info.m_icon;
		m_name.text = info.m_name;
        m_skillLevel.text = string.Format(Localization.Get("LvText")+"{0}", info.skilllv);
        string temp = Localization.Get("Boxer LV:");
        // The "{1}{0}" order puts the localized label before the required boxer level.
        m_levelNeed.text = string.Format("{1}{0}", info.m_equipedLevelLimit, temp);
		m_descript1.text = info.m_description;
		m_descript2.text = info.GetEffectDescription(new Color(255, 42, 113), "\n", false);
        
		// Every attribute label is reset to "0" first, so limits from a previous skill do not
		// remain.
		foreach(var attributeLimit in m_AttributeLimit)
		{
			attributeLimit.text = "0";
		}
		
		foreach(CSDatabase.SkillEffect e in info.m_attributeLimit)
		{
			// m_type is used as a 1-based index: type 1 fills the first label. A type of 0, or one
			// above the array length, throws IndexOutOfRangeException.
			m_AttributeLimit[e.m_type-1].text = e.m_value.ToString();
		}
	}
	private void BringPanel(CSDatabase.SkillInfo info)
	{
		gameObject.SetActive(true);
		
		RefreshSkillInfo(info);

        m_panel.alpha = 0;

        const float interval = 0.5f;
		
        HOTween.Kill(m_panel);
        HOTween.To(m_panel, interval, new TweenParms().Prop("alpha", 1).Ease(EaseType.Linear).AutoKill(true));

        // The contents start 400 units to the right and slide to the origin while alpha goes from
        // 0 to 1 over half a second. Killing earlier tweens first lets a repeated Show restart
        // from that point.
        m_contents.localPosition = new Vector3(400, 0, 0);
        HOTween.Kill(m_contents);
        HOTween.To(m_contents, interval, new TweenParms().Prop("localPosition", Vector3.zero).Ease(EaseType.EaseInOutBack).AutoKill(true));
    }
    
    private void DropPanel()
    {
        const float interval = 0.5f;

        HOTween.Kill(m_panel);
        HOTween.To(m_panel, interval, new TweenParms().Prop("alpha", 0).Ease(EaseType.Linear).AutoKill(true));

        HOTween.Kill(m_contents);
        HOTween.To(m_contents, interval, new TweenParms().Prop("localPosition", new Vector3(400, 0, 0)).Ease(EaseType.EaseInOutBack).OnComplete(() =>
                                            {
                Destroy(gameObject);
            }).AutoKill(true));
    }
	
	public void OnCloseClick()
	{
		DropPanel();
	}
	
	public static void Show(CSDatabase.SkillInfo info)
	{
		if(instance == null)
		{
			CSUIsManager.s_LoadChildUI("InterfaceSkillInfo", (go) =>
			             {
				go.transform.localScale = Vector3.one;
				instance = go.GetComponent<CSUISkillInfoPanel>();
				instance.BringPanel(info);
			});
		}
		else
		{
			instance.BringPanel(info);
		}
	}
}
