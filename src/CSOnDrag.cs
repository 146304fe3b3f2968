using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 滑動螢幕事件
/// </summary>
public class CSOnDrag : MonoBehaviour
{

    /// <summary>
    /// 移動 大於這個值 才會觸發事件
    /// </summary>
    [SerializeField]
    float m_MovePos = 1.0f;

    
    /// <summary>
    /// 是否觸控
    /// </summary>
    bool isTouch;

    /// <summary>
    /// 觸發事件 往右
    /// </summary>
    public List<EventDelegate> m_Do_Right;

    /// <summary>
    /// 觸發事件 往左
    /// </summary>
    public List<EventDelegate> m_Do_Left;

    /// <summary>
    /// 觸發事件 往上
    /// </summary>
    public List<EventDelegate> m_Do_Up;

    /// <summary>
    /// 觸發事件 往下
    /// </summary>
    public List<EventDelegate> m_Do_Down;
    
    /// <summary>
    /// 解析滑動位置
    /// </summary>
    /// <param name="delta"></param>
    void OnDrag(Vector2 delta)
    {
        // Fires at most once per press; isTouch is cleared only on release in OnPress.
        if (!isTouch)
        {

            // Horizontal and vertical are checked independently, so a diagonal drag beyond
            // m_MovePos on both axes fires two events.
            if (delta.x > m_MovePos)
            {
                EventDelegate.Execute(m_Do_Right);
            }
            else if (delta.x < -m_MovePos)
            {
                EventDelegate.Execute(m_Do_Left);
            }


            if (delta.y > m_MovePos)
            {
                EventDelegate.Execute(m_Do_Up);
            }
            else if (delta.y < -m_MovePos)
            {
                EventDelegate.Execute(m_Do_Down);
            }

            // Set even when the first delta is under the threshold, so a slow start uses up the
            // press without firing anything.
            isTouch = true;
        }

    }
    
    /// <summary>
    /// 設定觸碰狀態
    /// </summary>
    /// <param name="ispressing"></param>
    void OnPress(bool ispressing)
    {
        if (!ispressing)
        {
            isTouch = false;
        }
    }

}
