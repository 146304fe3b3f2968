/*
 * Item cell that shows an item's frame, icon, fragment badge and name from its id, with no count.
 */
using UnityEngine;


public class CSItemName : CSItemBase
{
    #region Public function
    public void Init(string infoId)
    {
        ParseInfo(infoId);
        SetImgFragment();
        SetImgFrame();
        SetImgIcon();
        SetTxtName();
    }

    #endregion
}
