/*
 * Manages a row of buff icon slots. Each slot shows an icon and a fill amount for remaining time.
 * Callers receive a handle, an index into m_DataIndex, that maps to the slot currently showing
 * their buff. When a buff ends, later slots shift left to close the gap, and their handles are
 * remapped so callers keep valid handles.
 */
using UnityEngine;
[System.Serializable]
public class CSUIBuff
{
	[SerializeField]
	private UISprite m_Icon;
	[SerializeField]
	private UISprite m_UseTime;
	[SerializeField]
	private CSSoftEffect m_SoftEffect;
	public bool m_IsUse{get;private set;}
	public string m_UseIcon{get;private set;}
	public float m_UseTimer{get;private set;}
    
	public void init(int index)
	{
		CSSoftEffect SoftEffect = m_SoftEffect.GetComponent<CSSoftEffect>();
		End();
	}
    
	public void Use(string IconName,float IconTime)
	{
		m_IsUse = true;
		m_Icon.gameObject.SetActive(true);
		m_UseIcon = IconName;

		m_Icon.spriteName = m_UseIcon;
		SetUseTime(IconTime);
	}

	public void End()
	{
		m_IsUse = false;
		m_Icon.gameObject.SetActive(false);
		m_UseIcon = string.Empty;
		m_Icon.spriteName = string.Empty;
		SetUseTime(1f);
		if(m_SoftEffect != null)
		{
			m_SoftEffect.SoftStop();
			m_SoftEffect.SoftInit();
		}
	}
    
	/// <summary>
	/// A soft effect starts only when the time is above 0 and below 0.3, so writing 0.2 starts it
	/// and writing 0 does not.
	/// </summary>
	public void SetUseTime(float UseTime)
	{
		m_UseTimer = UseTime;
		m_UseTime.fillAmount = UseTime;
		if(UseTime < 0.3f)
		{
			if(UseTime > 0)
				m_SoftEffect.SoftStart();
		}
	}
}

[System.Serializable]
public class CSUIBuffController
{
	public CSUIBuff[] m_Items;
	public int[] m_DataIndex;

	/// <summary>
	/// Must run before Use, End or SetUseTime, because it allocates m_DataIndex and marks every
	/// handle free with -1.
	/// </summary>
	public void init()
	{
		m_DataIndex = new int[m_Items.Length];
		for(int i = 0 ; i < m_Items.Length ; ++i)
		{
			m_DataIndex[i] = -1;
			m_Items[i].init(i);
		}
	}

	/// <summary>
	/// Takes the first free slot and the first free handle. It returns the handle, or -1 when no
	/// slot or no handle is free.
	/// </summary>
	public int Use(string IconName,float UseTime)
	{
		int index = CheckItem();
		if(index >= 0)
		{
			m_Items[index].Use(IconName,UseTime);
			int DataIndex = CheckData();
			if(DataIndex >= 0)
			{
				m_DataIndex[DataIndex] = index;
			}
			return DataIndex;
		}
		return index;
	}

	private int CheckItem()
	{
		for(int i = 0 ; i < m_Items.Length ; ++i)
		{
			if(m_Items[i].m_IsUse == false)
				return i;
		}
		return -1;
	}
	private int CheckData()
	{
		for(int i = 0 ; i < m_DataIndex.Length ; ++i)
		{
			if(m_DataIndex[i] < 0)
			{
				return i;
			}
		}
		return -1;
	}

	public void End(int DataIndex)
	{
		int ItemIndex = m_DataIndex[DataIndex];
		if(m_DataIndex[DataIndex] != -1)
		{
			m_DataIndex[DataIndex] = -1;
			Reset(ItemIndex);
		}
	}
	/// <summary>
	/// With slots 0 to 2 in use and handles mapped 0→0, 1→1, 2→2, ending handle 1 clears slot 1.
	/// Slot 2's icon and time are then copied into slot 1, handle 2 is remapped to 1, and slot 2 is
	/// cleared.
	/// </summary>
	private void Reset(int index)
	{
		m_Items[index].End();
        
		for(int i = index ; i < m_Items.Length ; ++i)
		{
			if((i+1) < m_Items.Length)
			{
				if(m_Items[i+1].m_IsUse == true)
				{
					m_Items[i].Use(m_Items[i+1].m_UseIcon,m_Items[i+1].m_UseTimer);
                    
					int DataIndex = ItemsIndexFindDataIndex(i+1);
					m_DataIndex[DataIndex] = i;
					m_Items[i+1].End();
				}
			}
		}
	}

	/// <summary>
	/// Looks up the slot through the handle, so it works after a shift.
	/// </summary>
	public void SetUseTime(int DataIndex,float UseTime)
	{
		int ItemsIndex = m_DataIndex[DataIndex];
		m_Items[ItemsIndex].SetUseTime(UseTime);
	}

	private int ItemsIndexFindDataIndex(int ItemsIndex)
	{
		for(int i = 0 ; i < m_DataIndex.Length ; ++i)
		{
			if(m_DataIndex[i] == ItemsIndex)
			{
				return i;
			}
		}
		return -1;
	}
}
