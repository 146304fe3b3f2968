/*
 * Drives one skill slot: setting SkillId resolves the skill's icon from CSDatabase. Pressing shows
 * either a locked-skill message or a level-1 preview in the CSMessageSkillInfo tooltip. The
 * message is hidden on release or when the slot is destroyed.
 */
using UnityEngine;

//角色技能
public class CSUICharacterSkillScript : MonoBehaviour
{
	public UISprite m_SkillIcon = null;
	public GameObject m_LockIcon = null;

	private CSDatabase.SkillInfo m_SkillInfo = null;

	protected string m_SkillId = string.Empty;
	public string SkillId
	{
		set {
			m_SkillId = value;
			// An empty or unknown ID leaves m_SkillInfo null and hides only the icon. The slot's
			// GameObject is switched on when a skill is found but never switched off here.
			if( string.IsNullOrEmpty( m_SkillId ) )
			{
				m_SkillInfo = null;
				
				m_SkillIcon.gameObject.SetActive( false );
				return;
			}
			
			m_SkillInfo = CSDatabase.instance.GetSkillInfoById( m_SkillId );
			
			if( m_SkillInfo == null )
			{
				m_SkillIcon.gameObject.SetActive( false );
				return;
			}

            gameObject.SetActive(true);
			m_SkillIcon.gameObject.SetActive( true );
			m_SkillIcon.spriteName = m_SkillInfo.m_icon;
		}
	}
	
	void OnDestroy()
	{
		m_SkillInfo = null;
        if (!CSGameApplication.isQuitting)
        {
            CSMessageSkillInfo.s_instance.OnMessageHide();
            CSMessageDisplay.s_instance.OnMessageHide();
        }
	}

	void OnPress( bool isPress )
	{
		// The lock check comes first, so a locked slot shows the lock text even when a skill is
		// assigned.
		if( m_LockIcon!= null && m_LockIcon.activeSelf )
        {
            if (isPress)
            {
                CSMessageDisplay.s_instance.OnMessageDisplay(CSDatabase.instance.GetLockSkillInfo(), 3);
            }
            else
            {
                CSMessageDisplay.s_instance.OnMessageHide();
            }
			return;
		}
		
		if( m_SkillInfo == null ) return;
		
		if( isPress )
        {
            // The shown level is forced to 1 and restored right after the call, so the record
            // keeps its own skilllv.
            int temp = m_SkillInfo.skilllv;
            m_SkillInfo.skilllv = 1;
            CSMessageSkillInfo.s_instance.OnMessageDisplay(m_SkillInfo, transform.localPosition + Vector3.down * 130, false);
            m_SkillInfo.skilllv = temp;
		}
        else
        {
			CSMessageSkillInfo.s_instance.OnMessageHide();
		}
    }
}   //CSUICharacterSkillScript
