/*
 * Base for lottery tab panels: Show activates the panel, runs UpdateOnce and the tutorial step,
 * Hide deactivates it and passes it to CSUIsManager.s_SetChildList, and the other hooks do nothing
 * unless overridden.
 */
using UnityEngine;

public class CSInterfaceLotteryBase : MonoBehaviour
{
	public CSInterfaceLottery m_InterfaceLottery;
	
	public virtual void Show()
	{
        gameObject.SetActive(true);

        UpdateOnce();

        CSTutorialManager.Instance.DoTutorial();
	}
	public virtual void Hide()
	{
        gameObject.SetActive(false);
        CSUIsManager.s_SetChildList(gameObject, false);
	}

    public virtual void UpdateOnce()
    {        
    }

    public virtual void UpdateBanner()
    {        
    }

    public virtual void OpenItemFree()
    {    
    }

    public virtual void OpenItemInfo()
    {    
    }

    public virtual void CloseItemInfo()
    {
    }

}
