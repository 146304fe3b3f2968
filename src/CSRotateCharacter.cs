/*
 * Lets the player turn the hall character by dragging the mouse sideways, and records how far it
 * was turned. One instance, made in the static constructor, holds all drag state.
 * CreateRoleCollider must run first: it places a flat box collider on the player's layer so that a
 * ray from a press can hit the character. RotateCharacter then runs once per frame. A press that
 * hits that layer starts a drag; while the button is held, sideways moves turn the player and the
 * yaw changes are summed; on release the sum decides which interaction record, if any, is sent.
 */
using UnityEngine;

//角色旋转类
public class CSRotateCharacter
{
    private Vector3 m_prevMousePosition;
    public bool m_isRotatingRole;
    /// <summary>
    /// Accumulated change of the character's yaw in degrees during a drag; cleared 0.5
    /// seconds after release unless a new press restarts the timer.
    /// </summary>
    public float m_AddRotateAngle;
    /// <summary>
    /// Yaw in degrees seen on the previous held frame.
    /// </summary>
    private float m_PressRotate;    // 按下時對角色角度的紀錄
    /// <summary>
    /// Set to 0.5 seconds on each press and counted down only while no drag is active;
    /// m_AddRotateAngle is cleared once it reaches zero.
    /// </summary>
    private float m_ReleaseTimer;	// 角色旋轉判定記時器
    public static CSRotateCharacter instance { get; private set; }

    static CSRotateCharacter()
    {
        instance = new CSRotateCharacter();
    }

    private CSRotateCharacter() { }

    // 創造碰撞體供點選
    public void CreateRoleCollider(Transform parent)
    {
        m_prevMousePosition = Vector3.zero;
        m_isRotatingRole = false;

        GameObject checkFgameObject = new GameObject("CheckColider");
        if (CSCharManager.instance != null)
        {
            checkFgameObject.transform.parent = parent;
            checkFgameObject.layer = CSCharManager.instance.m_Player.layer; //调整成人物层，方便射线碰撞

            checkFgameObject.transform.position = CSCharManager.instance.m_Player.transform.position;
            checkFgameObject.transform.localScale = Vector3.one;

            BoxCollider _BoxCollider = checkFgameObject.AddComponent<BoxCollider>();
            // Negating the object's local y moves the box center back to the parent's origin
            // height (with unit scale). The zero depth makes the box a flat panel.
            _BoxCollider.center = new Vector3(0, checkFgameObject.transform.localPosition.y * -1, 0);
            _BoxCollider.size = new Vector3(150f, 600f, 0f);
        }

        return;
    }

    public void RotateCharacter()
    {
        // On the release frame m_isRotatingRole is still true here, so the sum is never cleared
        // before the release branch below reads it. At 60 fps the 0.5 second hold lasts about 30
        // frames.
        if (!m_isRotatingRole)
        {
            if (m_ReleaseTimer > 0)
                m_ReleaseTimer -= Time.deltaTime;
            else
                m_AddRotateAngle = 0;
        }

        if (CSCharManager.instance == null)
            return;

        //判斷有沒有按下滑鼠
        if (Input.GetMouseButtonDown(0))
        {
            //将鼠标坐标转换成射线，判断射线交互的物体
            if (Camera.main != null)
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                RaycastHit hit;
                // Only colliders on the player's layer within 100 units count. A miss returns at
                // once, so no drag starts and the rotation step at the end is skipped.
                if (!Physics.Raycast(ray, out hit, 100, 1 << CSCharManager.instance.m_Player.layer))   //射线检测碰撞物指定层的物体
                    return;

                //检查点击了内容物品
                if (UICamera.touchCount != 0) 
                    return;
            
                // 紀錄鍵下位置
                m_prevMousePosition = Input.mousePosition;
                m_PressRotate = CSCharManager.instance.m_Player.transform.eulerAngles.y;
                m_isRotatingRole = true;
                m_ReleaseTimer = 0.5f;
            }
        }
        // 按住時不斷計算角度差值
        else if (Input.GetMouseButton(0) )
        {
            // Each held frame adds the absolute shortest yaw difference since the previous frame,
            // so turning back and forth keeps adding. For example, a move from 350° to 10° counts
            // as 20°, not 340°. The yaw is read before this frame's Rotate below, so each frame
            // picks up the previous frame's turn.
            m_AddRotateAngle += Mathf.Abs(Mathf.DeltaAngle(m_PressRotate, CSCharManager.instance.m_Player.transform.eulerAngles.y));
            m_PressRotate = CSCharManager.instance.m_Player.transform.eulerAngles.y;
        }
        // 釋放時記錄結果
        else if (Input.GetMouseButtonUp(0))
        {
            m_isRotatingRole = false;
            // A sum over 100° sends a RotateRole record with 99. A sum over 10° sends one with 0.
            // A sum of 10° or less sends nothing.
            if (m_AddRotateAngle >100f)
            {
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.RotateRole, 99, CSRoleInteractiveLoc.HallRoad);
            }
            else if (m_AddRotateAngle > 10f)
            {
                CSDataCenter.s_instance.AddRoleInteractiveData(CSRoleInteractiveType.RotateRole, 0, CSRoleInteractiveLoc.HallRoad);
            }
        }

        //进行旋转操作
        if (m_isRotatingRole && Input.GetMouseButton(0))
        {
            Vector3 deltaMousePos = Input.mousePosition;
            // Moves of 3 pixels or less are ignored and m_prevMousePosition is not advanced, so
            // slow drags build up until they pass 3 pixels. Each pixel turns the player 0.5° the
            // opposite way; for example, 20 pixels to the right gives Rotate(0, -10, 0).
            if (Mathf.Abs(m_prevMousePosition.x - deltaMousePos.x) > 3f)
            {
                float deltaX = deltaMousePos.x - m_prevMousePosition.x;
                m_prevMousePosition = deltaMousePos;
                
                CSCharManager.instance.m_Player.transform.Rotate(0f, deltaX * -0.5f, 0f);
            }
        }
    }
}
