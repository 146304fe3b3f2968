/*
 * Draws one character slot for a given index. It looks up the role id and status from
 * CSUISelectCharacter and the role data from CSDatabase. It hides itself when no role data exists;
 * otherwise it loads the portrait and name and styles the slot by status.
 */
using UnityEngine;

public class CSUISelectCharacterSwitcherScript : MonoBehaviour {

	public UILabel m_ShowName = null;
	public CSTexture m_RoleTexture = null;
	public GameObject m_LockIcon = null;
	public GameObject m_LevelObject = null;
	public UILabel m_CharacterLevel;
	public Transform m_LevelText; 
	
	public void SetCharacterIconColor(int index)
	{		
		string roleid = CSUISelectCharacter.instance.GetRoleId(index);		
		CSDatabase.RoleInfo roleinfo = CSDatabase.instance.GetRoleInfoById(roleid);		
		CSUISelectCharacter.RoleStatus type = CSUISelectCharacter.instance.GetRoleStatus(index);
		
		if(roleinfo == null)
		{
			this.gameObject.SetActive(false);
			return;
		}
		
		m_RoleTexture.SetTexture("Select","Texture/Character/" + roleinfo.m_id,-1,null);
		
		m_ShowName.text = roleinfo.m_name;
		
		//RoleStatus
		switch(type)
		{
		// Enabled roles show in full colour with a level, which stays at 1 when CSDataCenter has
		// no record of the role.
		case CSUISelectCharacter.RoleStatus.Enabled:
			m_RoleTexture.m_Texture.color = Color.white;
			m_LockIcon.SetActive(false);
			m_LevelObject.SetActive(true);
			
			m_CharacterLevel.text = "1";
			
			if(roleinfo != null)
			{
				PacketRoleInfo roleinFo = CSDataCenter.s_instance.GetRoleById(roleinfo.m_id);
				
				if(roleinFo != null)
				{
					m_CharacterLevel.text = roleinFo.LV.ToString();
				}
			}
			
			// Keeps the level caption 5 units left of the number's printed width, measured from
			// the number label's x, so it sits beside numbers of any width.
			m_LevelText.localPosition = new Vector3(m_CharacterLevel.transform.localPosition.x - m_CharacterLevel.printedSize.x - 5, m_LevelText.localPosition.y,0);
			
			break;
		case CSUISelectCharacter.RoleStatus.Disabled:
			// Disabled and locked roles are both drawn black; only locked ones show the lock icon.
			m_RoleTexture.m_Texture.color = Color.black;
			m_LockIcon.SetActive(false);
			m_LevelObject.SetActive(false);
			break;
		case CSUISelectCharacter.RoleStatus.Locked:
			m_RoleTexture.m_Texture.color = Color.black;
			m_LockIcon.SetActive(true);
			m_LevelObject.SetActive(false);
			break;
		default:
			break;
		} 
	}
}
