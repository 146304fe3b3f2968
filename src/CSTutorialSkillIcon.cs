/*
 * Shows the icon of the skill in the first Nirvana_Use entry of the PK role once at start, and
 * leaves the sprite unchanged if no skill info is found.
 */
using UnityEngine;

public class CSTutorialSkillIcon : MonoBehaviour
{
    [SerializeField]
    private UISprite m_Sprite;

    void Start()
    {
        string id = CSDataCenter.m_PKRoleInfo.Nirvana_Use[0];
        CSDatabase.SkillInfo Info = CSDatabase.instance.GetSkillInfoById(id);

        if (Info != null)
        {
            m_Sprite.spriteName = Info.m_icon;
        }
    }
}
