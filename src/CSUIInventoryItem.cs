/*
 * Base behaviour for one row in an inventory list. It holds the serialized widget references, plus
 * the category and data record that an Init override stores. It declares the virtual hooks Init,
 * Refresh, CanSelect, Select and Unselect, which subclasses override. The base versions do
 * nothing, and CanSelect accepts. ShowAlreadySelected posts a message built from the stored
 * record.
 */
using UnityEngine;

public class CSUIInventoryItem : MonoBehaviour
{
	[SerializeField]
	protected UISprite				m_background;
	
	[SerializeField]
	protected UISprite				m_icon;
	
	[SerializeField]
	protected UISprite				m_border;
    
    [SerializeField]
    protected UISprite              m_frame;
	
	[SerializeField]
	protected GameObject			m_equiped;

    [SerializeField]
    protected GameObject m_CanCombineOrUpgrade;
	
	[SerializeField]
	protected UILabel				m_name;
	
	[SerializeField]
	protected UILabel				m_level;
	
	[SerializeField]
	protected UISprite[]			m_stars;

    //表示这个物品是否可以插插栓
    [SerializeField]
    protected UILabel               m_plugBuff;

	protected CSUICategory.CategoryType	m_categoryType;
	
	protected CSDatabase.BaseInfo	m_baseInfo;

	public CSUICategory.CategoryType categoryType
	{
		get { return m_categoryType; }
	}
	
	public CSDatabase.BaseInfo baseInfo
	{
		get { return m_baseInfo; }
	}

    public virtual bool Init(CSUICategory.CategoryType categoryType, CSDatabase.BaseInfo info)
    {
        return true;
    }
	public virtual void Refresh() { }
	public virtual bool CanSelect() { return true; }
	public virtual void Select() { }
	public virtual void Unselect() { }
    /// <summary>
    /// Reads m_baseInfo, so an Init override must have stored a record first. The popup text is the
    /// record name and the localized "Already equipped" text, each preceded by an inline colour
    /// tag, with "!" appended.
    /// </summary>
    public virtual void ShowAlreadySelected() 
    {
        string Inuse = Localization.Get("Already equipped");
        string info = "[8F3F1F]" + m_baseInfo.m_name + "\n[464646]" + Inuse + "!";
        CSMessageClick.s_instance.OnMessageDisplay(info, null);
    }
};
