/*
 * Lets the player drag this object on screen and flings it with a tween on release, along one axis
 * or freely. CSScrollBox forwards the input events. A press stops any running tween and records
 * the start point, each drag moves the object by the finger's offset from that point, and a
 * release tweens it further by a multiplier based on screen width. Screen points become offsets
 * from the screen centre scaled by the UI root. Start computes two clamp ranges once, one from the
 * listed child widgets and one from the background widget.
 */
using UnityEngine;
using Holoville.HOTween;

public class CSScrollView : MonoBehaviour 
{
    /// <summary>
    /// Clamp bounds for the object's position; in the clamp methods the Max_ values act as lower
    /// bounds and the Min_ values as upper bounds.
    /// </summary>
    class ViewRange
    {
        public float m_Max_Width { get ; private set ; }
        public float m_Min_Width { get ; private set ; }
        public float m_Max_Height{ get ; private set ; }
        public float m_Min_Height{ get ; private set ; }

        public void Set(float max_W, float min_W, float max_H, float min_H)
        {
            m_Max_Width = max_W;
            m_Min_Width = min_W;
            m_Max_Height = max_H;
            m_Min_Height = min_H;
        }
    }

    private enum DragDirectionType 
    {
        Horizontal,
        Vertical,
        Unrestricted
    }

    /// <summary>
    /// Per-pixel factor for the release fling. On a 1000-pixel-wide screen, 0.008 gives a
    /// multiplier of 8 for both the fling distance and the tween time.
    /// </summary>
    [SerializeField]
    private float m_ScreenWidth = 0.008f;
    /// <summary>
    /// Tween seconds per unit of the multiplier; 0.2 × 8 gives a 1.6-second fling on that screen.
    /// </summary>
    [SerializeField]
    private float m_SpeedForce = 0.2f;
    [SerializeField]
    private DragDirectionType m_DragDirectionType;

    [SerializeField]
    private UIWidget m_Background;

    /// <summary>
    /// When true, both dragging and release are clamped to the background range; SetRange forces it
    /// to false when there is no background.
    /// </summary>
    [SerializeField]
    private bool m_DragInBackground;

    /// <summary>
    /// When true, release is also clamped to the range built from m_ChildList.
    /// </summary>
    [SerializeField]
    private bool m_VeiwInChildList;

    [SerializeField]
    private UIWidget[] m_ChildList;

    ViewRange m_Range_Background = new ViewRange();
    ViewRange m_Range_ChildList = new ViewRange();

    float m_OffsetForce = new float();

    UIRoot m_Root;
    /// <summary>
    /// Half the visible width and height in world units, used to shrink each range by half a
    /// screen.
    /// </summary>
    float m_WidthHalf;
    float m_HeightHalf;

    /// <summary>
    /// m_TargetPosition is the screen offset at the anchor point and m_CurrentPosition is the
    /// object's world position at that moment; drags move relative to both.
    /// </summary>
    Vector3 m_TargetPosition;
    Vector3 m_CurrentPosition;
    /// <summary>
    /// m_TempDragPosition holds the touch point from one drag event before m_LastDragPosition, so
    /// release can fling using only the last step.
    /// </summary>
    Vector3 m_TempDragPosition;
    Vector3 m_LastDragPosition;

    int pressCount = new int();

    // Use this for initialization
    void Start () 
    {
        m_Root = NGUITools.FindInParents<UIRoot>(gameObject);

        // The half-height comes from the root's active height, and the half-width follows from the
        // screen aspect; for example, 640 × 1920/1080 gives about 1138. Both are then scaled to
        // world units.
        m_HeightHalf = m_Root.activeHeight * 0.5f;
        m_WidthHalf = ((float)Screen.width / Screen.height) * m_HeightHalf;
        m_HeightHalf *= m_Root.transform.localScale.y;
        m_WidthHalf *= m_Root.transform.localScale.x;

        // Ranges are measured only here, from positions at start, so later moves of the children
        // or the background do not change them.
        SetRange();
    }

    public void EventDrag()
    {
        if (CSTutorialManager.Instance.IsInTutorial())
            return;

        float Multiplier = new float();
        // Only touch input moves the object during a drag, and the previous point is kept for
        // release.
        if (Input.touchCount > 0)
        {
            m_TempDragPosition = m_LastDragPosition;
            m_LastDragPosition = GetSceenPosition(Input.GetTouch(0).position);
            ChangePosition_Draging(m_LastDragPosition);
        }         
    }

    public void EventPress(bool pressed)
    {
        if (pressed)
        {
            // The press point becomes both drag anchors and the reference offset, so the first
            // drag is measured from it.
            Vector3 t_Touch = GetSceenPosition(Input.mousePosition);

            m_TempDragPosition = t_Touch;
            m_LastDragPosition = t_Touch;
            SetLocate(t_Touch);
            // Kills any fling still tweening this transform, so the drag starts from where the
            // object stopped.
            ChangePosition_Press(m_LastDragPosition);
        }
        else
        {
                // Re-anchoring at the second-to-last point makes the fling use only the last drag
                // step. For example, points 100 then 110 give an offset of 10, which times 8 moves
                // the object 80 further.
                SetLocate(m_TempDragPosition);
                ChangePosition_Release(m_LastDragPosition);
        }
    }
        
    private void SetLocate(Vector3 targetPosition)
    {
        m_TargetPosition = targetPosition;
        m_CurrentPosition = transform.position;
    }

    private Vector3 GetOffset(Vector3 targetPosition)
    {
        Vector3 offset = targetPosition - m_TargetPosition;
        offset = ResetPosition(offset);

        return offset;
    }

    private Vector3 ResetPosition(Vector3 position)
    {
        // Zeroes the axis that the drag type forbids; Unrestricted passes both axes through.
        if (m_DragDirectionType == DragDirectionType.Horizontal)
            position.y = 0f;
        else if (m_DragDirectionType == DragDirectionType.Vertical)
            position.x = 0f;

        return position;
    }

    private void ChangePosition_Press(Vector3 targetPosition)
    {
        HOTween.Kill(transform);
    }

    private void ChangePosition_Draging(Vector3 targetPosition)
    {
        float multiplier = 1f;

        // During a drag the object follows the finger one-to-one and is clamped to the background
        // range only.
        Vector3 resultPosition = m_CurrentPosition + (GetOffset(targetPosition) * multiplier);
        resultPosition = SetBackroundLimitRange(resultPosition);
        // The clamp can move the locked axis, so the move is projected again; in Horizontal mode,
        // for example, y stays at its value from the press.
        resultPosition = m_CurrentPosition + ResetPosition(resultPosition - m_CurrentPosition);
        transform.position = resultPosition;
    }

    private void ChangePosition_Release(Vector3 targetPosition)
    {
        float multiplier = Screen.width * m_ScreenWidth;

        Vector3 resultPosition = m_CurrentPosition + (GetOffset(targetPosition) * multiplier);
        // The child-list clamp runs before the background clamp, so the background limit wins
        // where the two conflict.
        resultPosition = SetVeiwInChildList(resultPosition);
        resultPosition = SetBackroundLimitRange(resultPosition);              
        resultPosition = m_CurrentPosition + ResetPosition(resultPosition - m_CurrentPosition);

        // AutoKill removes the tween when it ends, and the duration grows with the same multiplier
        // as the distance.
        TweenParms parms = new TweenParms();
        parms.AutoKill(true);
        parms.Prop("position", resultPosition);
        parms.Ease(EaseType.EaseOutCirc);
        HOTween.To(transform, m_SpeedForce * multiplier, parms);
    }

    private Vector3 SetBackroundLimitRange(Vector3 currentPosition)
    {
        if (m_DragInBackground)
        {
            // Keeps x within [m_Max_Width, m_Min_Width] and y within [m_Max_Height, m_Min_Height];
            // every clamp that fires also sets z to 0.
            if (currentPosition.x < m_Range_Background.m_Max_Width)
                currentPosition = new Vector3(m_Range_Background.m_Max_Width, currentPosition.y, 0f);
            if (currentPosition.x > m_Range_Background.m_Min_Width)
                currentPosition = new Vector3(m_Range_Background.m_Min_Width, currentPosition.y, 0f);
            if (currentPosition.y < m_Range_Background.m_Max_Height)
                currentPosition = new Vector3(currentPosition.x, m_Range_Background.m_Max_Height, 0f);
            if (currentPosition.y > m_Range_Background.m_Min_Height)
                currentPosition = new Vector3(currentPosition.x, m_Range_Background.m_Min_Height, 0f);
        }

        return currentPosition;
    }

    private Vector3 SetVeiwInChildList(Vector3 currentPosition)
    {
        // Same clamp as the background one, but using the range built from the child list.
        if (m_VeiwInChildList)
        {
            if (currentPosition.x < m_Range_ChildList.m_Max_Width)
                currentPosition = new Vector3(m_Range_ChildList.m_Max_Width, currentPosition.y, 0f);
            if (currentPosition.x > m_Range_ChildList.m_Min_Width)
                currentPosition = new Vector3(m_Range_ChildList.m_Min_Width, currentPosition.y, 0f);
            if (currentPosition.y < m_Range_ChildList.m_Max_Height)
                currentPosition = new Vector3(currentPosition.x, m_Range_ChildList.m_Max_Height, 0f);
            if (currentPosition.y > m_Range_ChildList.m_Min_Height)
                currentPosition = new Vector3(currentPosition.x, m_Range_ChildList.m_Min_Height, 0f);
        }

        return currentPosition;
    }

    private void SetRange()
    {
        // With no children the range is all zeros, so when m_VeiwInChildList is set, the release
        // position is pinned to the origin.
        if (m_ChildList.Length <= 0)
        {
            m_Range_ChildList.Set(0f, 0f, 0f, 0f);
        }       
        else
        {
            // The accumulators start at 0, so every child's edges are compared against the
            // object's own position and 0 always stays inside the range.
            float Max_Width = 0f;
            float Min_Width = 0f;
            float Max_Height = 0f;
            float Min_Height = 0f;

            for (int i = 0; i < (int)m_ChildList.Length; i++)
            {
                // Null or inactive children do not count.
                if (m_ChildList[i] != null && m_ChildList[i].gameObject.activeSelf)
                {
                    // Each child's half-size is padded by a tenth of the screen's pixel size
                    // before scaling, so the object can move that far past the child's edge.
                    float scale_width = (m_ChildList[i].width * 0.5f + Screen.width * 0.1f)* m_Root.transform.localScale.x;
                    float scale_height = (m_ChildList[i].height * 0.5f + Screen.height * 0.1f) * m_Root.transform.localScale.y;
                    // Edges are measured relative to this object and pulled in by half a screen.
                    // For example, a right edge 300 from the object with a half-width of 200 gives
                    // 100.
                    float signal_Max_Width = m_ChildList[i].transform.position.x + scale_width - transform.position.x - m_WidthHalf;
                    float signal_Min_Width = m_ChildList[i].transform.position.x - scale_width - transform.position.x + m_WidthHalf;
                    float signal_Max_Height = m_ChildList[i].transform.position.y + scale_height - transform.position.y - m_HeightHalf;
                    float signal_Min_Height = m_ChildList[i].transform.position.y - scale_height - transform.position.y + m_HeightHalf;

                    if (Max_Width < signal_Max_Width)
                        Max_Width = signal_Max_Width;
                    if (Min_Width > signal_Min_Width)
                        Min_Width = signal_Min_Width;
                    if (Max_Height < signal_Max_Height)
                        Max_Height = signal_Max_Height;
                    if (Min_Height > signal_Min_Height)
                        Min_Height = signal_Min_Height;
                }                   
            }

            // Signs flip because moving the object shifts its children the same way; in the
            // example above, the object may go left to -100, which brings that edge to the screen
            // edge.
            m_Range_ChildList.Set(Max_Width * -1f, Min_Width * -1f, Max_Height * -1f, Min_Height * -1f);
        }

        if (m_Background == null)
        {
            // Without a background, background clamping is switched off whatever the inspector
            // says.
            m_DragInBackground = false;
            m_Range_Background.Set(0f, 0f, 0f, 0f);
        }
        else if (m_Background != null)
        {
            // Same edge calculation as for the children, but without the screen padding.
            float width = m_Background.width * 0.5f * m_Root.transform.localScale.x;
            float height = m_Background.height * 0.5f * m_Root.transform.localScale.y;

            float signal_Max_Width = m_Background.transform.position.x + width - transform.position.x - m_WidthHalf;
            float signal_Min_Width = m_Background.transform.position.x - width - transform.position.x + m_WidthHalf;
            float signal_Max_Height = m_Background.transform.position.y + height - transform.position.y - m_HeightHalf;
            float signal_Min_Height = m_Background.transform.position.y - height - transform.position.y + m_HeightHalf;
          
            m_Range_Background.Set(signal_Max_Width * -1f, signal_Min_Width * -1f, signal_Max_Height * -1f, signal_Min_Height * -1f);
        }
    }  

    Vector3 GetSceenPosition(Vector2 mousePosition)
    {
        Vector3 resultScreenPosition;

        // Turns a pixel point into an offset from the screen centre; for example, (1060, 540) on a
        // 1920×1080 screen gives (100, 0) before root scaling.
        Vector3 V3mousePosition = mousePosition;
        Vector3 V3Centre = new Vector3((Screen.width * 0.5f), (Screen.height * 0.5f), 0f);
        resultScreenPosition = V3mousePosition - V3Centre;

        resultScreenPosition.x *= m_Root.transform.localScale.x;
        resultScreenPosition.y *= m_Root.transform.localScale.y;
        resultScreenPosition *= m_Root.pixelSizeAdjustment;

        return resultScreenPosition;
    }
}
