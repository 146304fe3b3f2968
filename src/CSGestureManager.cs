/*
 * Shows gesture effects during play, using pooled effect objects and a drag effect made on demand.
 * Start builds two fixed pools of ten effects each, for taps and holds, as children of this
 * object. Start also sets the drag threshold from the hidden m_Screen width. Update runs only in
 * the Game scene. When the player has been knocked out it spawns a revive effect on each allowed
 * click. Outside GAMEING it resets the holds. During play it reads touches: with one finger,
 * moving past the threshold creates a drag effect, and lifting the finger ends the drag or places
 * a tap effect. With several fingers, hold effects follow the touches by index.
 * GetInputMousePosition turns screen pixels into UI-root units measured from the centre of the
 * screen.
 */
using UnityEngine;

public class CSGestureManager : MonoBehaviour
{
    public static CSGestureManager s_instance;

    public UITexture m_Screen;
    public UISprite m_TargetDepth;
    public GameObject m_CloneTouch;
    public GameObject m_CloneDrag;
    public GameObject m_CloneHold;
    public GameObject m_CloneReHp;

    public CSEffectGesture[] m_Touch;
    public CSEffectGesture[] m_Hold;

    private RaycastHit m_RaycastHit;
    private GameObject m_UseDrag;
    /// <summary>
    /// Distance from the single touch's start point, in the units of GetInputMousePosition.
    /// </summary>
    private float m_MoveDistance;
    private Vector3 m_TouchRecord;
    /// <summary>
    /// Movement past this distance turns a single touch into a drag.
    /// </summary>
    private float m_DragBornDistance;
    private Vector3 m_DragBornRecord;

    private void Awake()
    {
        s_instance = this;
    }

    // Use this for initialization
    void Start()
    {
        //固定數量
        m_Touch = new CSEffectGesture[10];
        // The pool size is fixed, so at most ten tap effects can be active at once; a tap with no
        // free slot shows nothing.
        for (int i = 0; i < m_Touch.Length; i++)
        {
            GameObject clone = Instantiate(m_CloneTouch, Vector3.zero, Quaternion.identity) as GameObject;
            clone.transform.parent = gameObject.transform;
            clone.transform.localPosition = Vector3.zero;
            m_Touch[i] = clone.gameObject.GetComponent<CSEffectGesture>();
            // Every pooled effect gets m_TargetDepth as the target of its m_RenderQM.
            m_Touch[i].m_RenderQM.m_target = m_TargetDepth;
        }

        //固定數量
        m_Hold = new CSEffectGesture[10];
        for (int i = 0; i < m_Hold.Length; i++)
        {
            GameObject clone = Instantiate(m_CloneHold, Vector3.zero, Quaternion.identity) as GameObject;
            clone.transform.parent = gameObject.transform;
            clone.transform.localPosition = Vector3.zero;
            m_Hold[i] = clone.gameObject.GetComponent<CSEffectGesture>();
            m_Hold[i].m_RenderQM.m_target = m_TargetDepth;
        }

        // The cast makes this a float division. For example, m_Screen width 1280 with a 640-pixel
        // screen gives 1280 / 640 / 20 = 0.1.
        m_DragBornDistance = (float)m_Screen.width / Screen.width / 20f;
        // m_Screen is only needed for its width, so it is hidden once that has been read.
        m_Screen.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        if (CSUIsManager.s_CurrentScene != "Game")
        {
            return;
        }

        //玩家昏倒準備再生起....
        if (CSGameManager.s_instance.m_KOLoser == ROLE_TYPE.PLAYER &&
            CSGameManager.s_GameState == GAMESTATE.GAME_KO &&
            CSGameManager.s_instance.m_KOTouchEnable &&
            Input.GetMouseButtonDown(0))
        {
            // One revive effect is created for each click that meets the conditions. It is placed
            // at the player's stomach flag and is not parented to this object.
            GameObject clone = Instantiate(m_CloneReHp, Vector3.zero, Quaternion.identity) as GameObject;
            clone.transform.position = CSPlayerStateManager.s_instance.m_FlagStomachF.position;
        }

        // Only hold effects are reset outside GAMEING; tap effects and an active drag are left as
        // they are.
        if (CSGameManager.s_GameState != GAMESTATE.GAMEING)
        {
            //停止Hold
            foreach (CSEffectGesture tCSEffectGesture in m_Hold)
            {
                tCSEffectGesture.init();
            }
            return;
        }

        // With no fingers down, every tap and hold effect is reset on each frame.
        if (Input.touches.Length == 0)
        {
            foreach (CSEffectGesture tCSEffectGesture in m_Touch)
            {
                tCSEffectGesture.init();
            }
            foreach (CSEffectGesture tCSEffectGesture in m_Hold)
            {
                tCSEffectGesture.init();
            }
        }
        else if (Input.touches.Length > 0)
        {
            for (int i = 0; i < Input.touchCount; i++)
            {
                if (Input.GetTouch(i).phase == TouchPhase.Began)
                {
                    // A start point is recorded only when exactly one finger is down, so the drag
                    // distance is measured from a single-finger touch.
                    if (Input.touches.Length == 1)
                    {
                        m_TouchRecord = GetInputMousePosition(Input.GetTouch(i).position);
                        foreach (CSEffectGesture tCSEffectGesture in m_Hold)
                        {
                            tCSEffectGesture.init();
                        }
                    }
                }

                if (Input.GetTouch(i).phase == TouchPhase.Stationary ||
                    Input.GetTouch(i).phase == TouchPhase.Moved)
                {
                    if (Input.touches.Length == 1)
                    {
                        m_MoveDistance = Vector3.Distance(m_TouchRecord, GetInputMousePosition(Input.GetTouch(i).position));

                        // m_UseDrag blocks a second drag until the current one ends. It is created
                        // at the touch position, and its creation position is stored.
                        if ((m_MoveDistance > m_DragBornDistance) && m_UseDrag == null)
                        {
                            m_UseDrag = Instantiate(m_CloneDrag, Vector3.zero, Quaternion.identity) as GameObject;
                            m_UseDrag.transform.parent = transform;
                            m_UseDrag.GetComponent<CSEffectGesture>().UseInit(GetInputMousePosition(Input.GetTouch(i).position));
                            m_DragBornRecord = m_UseDrag.transform.position;
                        }

                        if (m_UseDrag != null)
                        {
                            m_UseDrag.transform.position = GetInputMousePosition(Input.mousePosition);
                        }

                        //停止Hold
                        foreach (CSEffectGesture tCSEffectGesture in m_Hold)
                        {
                            tCSEffectGesture.init();
                        }
                    }
                    else
                    {
                        // The counter pairs hold slot i with touch i. Touch 1 starts m_Hold[1] at
                        // its position if that slot is free, or moves it if it is already active.
                        // Touches with an index of ten or more get no hold effect.
                        int nowCount = 0;
                        foreach (CSEffectGesture tCSEffectGesture in m_Hold)
                        {
                            if (tCSEffectGesture.m_Enable == false && nowCount == i)
                            {
                                tCSEffectGesture.UseInit(GetInputMousePosition(Input.GetTouch(i).position));
                            }
                            else if (tCSEffectGesture.m_Enable == true && nowCount == i)
                            {
                                tCSEffectGesture.transform.position = GetInputMousePosition(Input.GetTouch(i).position);
                            }
                            nowCount++;
                        }
                    }
                }

                if (Input.GetTouch(i).phase == TouchPhase.Ended)
                {
                    // Clearing the reference lets the next gesture create a new drag; a tap effect
                    // is used only when this touch made no drag.
                    if (m_UseDrag != null)
                    {
                        m_UseDrag.GetComponent<CSEffectGesture>().OnDragOver();
                        m_UseDrag = null;
                    }
                    else
                    {
                        foreach (CSEffectGesture tCSEffectGesture in m_Touch)
                        {
                            // Takes the first free slot and stops, so each ended touch uses at
                            // most one tap effect.
                            if (tCSEffectGesture.m_Enable == false)
                            {
                                tCSEffectGesture.UseInit(GetInputMousePosition(Input.GetTouch(i).position));
                                break;
                            }
                        }
                    }

                    //停止Hold
                    foreach (CSEffectGesture tCSEffectGesture in m_Hold)
                    {
                        tCSEffectGesture.init();
                    }
                }
            }
        }
    }

    private Vector3 GetInputMousePosition(Vector2 currentPos)
    {
        Vector3 tPos;
        Vector3 tPosition = (Vector3)currentPos;
        // Integer division: on a 1281-pixel-wide screen the centre x is 640.
        Vector3 tATestv3 = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        // For example, a touch at (740, 460) on a 1280x720 screen gives (100, 100), which is then
        // scaled by the UI root's local scale and pixel size adjustment.
        tPos = tPosition - tATestv3;
        tPos.x *= CSSceneManager.s_instance.m_UIRoot.transform.localScale.x;
        tPos.y *= CSSceneManager.s_instance.m_UIRoot.transform.localScale.y;
        tPos *= CSSceneManager.s_instance.m_UIRoot.pixelSizeAdjustment;
        return tPos;
    }
}
