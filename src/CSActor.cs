/*
 * Moves a sprite character diagonally along a road network and turns it at road signs. Start
 * builds a CSFSM with a move state and a stop state, and Update runs the current state each frame,
 * which in the move state calls Move. When the actor touches a sign, CSTrafficSignManager calls
 * ChangeDirectionOfTravel with the sign's road state and position. The actor then walks to that
 * point, takes the new heading and sets its rotation and mirroring. If no onward road is open, it
 * reverses and enters the stop state, which switches back to moving after five seconds.
 */
using System.Collections.Generic;
using UnityEngine;

public class CSActor : MonoBehaviour
{
    private CSActor_State_Stop m_StateStop;
    /// <summary>
    /// Both state objects are built once in Start and reused, so CSFSM can spot a repeated request
    /// by reference and skip it.
    /// </summary>
    private CSActor_State_Move m_StateMove;

    public CSFSM m_FSM { get; private set; }

    public CSRoadState.DirectionType m_DirectionOfTravelType;
    public CSRoadState.DirectionOfTravel m_RoadStateOfTravel;

    /// <summary>
    /// Point the actor walks to before turning; while it is set, Move heads there instead of moving
    /// along the heading.
    /// </summary>
    private Transform m_TurnPositiion;

    [SerializeField]
    private Texture2D m_Texture;

    [SerializeField]
    private UITexture m_SelfDepth;

    [SerializeField]
    private CSSpriteAnimation m_SpriteAnimation;

    [SerializeField]
    private float m_MoveSpeed = 1.0f;
    /// <summary>
    /// Multiplies the sprite's base scale of 0.5 in SetRotateAndScale; for example 2 gives a scale
    /// of 1.
    /// </summary>
    public float m_SizeRate = 1.0f;

    /// <summary>
    /// Picks the next heading from the directions the road state marks open, never choosing the
    /// exact reverse of the current heading. The depth of the sprite is taken from the chosen
    /// direction's ActorLayer so it draws at the right layer on that road.
    /// </summary>
    public void ChangeDirectionOfTravel(CSRoadState _RoadState, Transform _TurnPositiion)
    {
        m_TurnPositiion = _TurnPositiion;

        List<CSRoadState.DirectionType> ctDir = new List<CSRoadState.DirectionType>();

        // Each check drops the direction opposite to the current one. Example: heading RightUp
        // with LeftDown and RightDown open, LeftDown is dropped as the reverse, so RightDown is
        // the only choice.
        if (_RoadState.GetDirectionOfTravel(CSRoadState.DirectionType.LeftUp).CanTravel && m_DirectionOfTravelType != CSRoadState.DirectionType.RightDown)
        {
            ctDir.Add(CSRoadState.DirectionType.LeftUp);
        }

        if (_RoadState.GetDirectionOfTravel(CSRoadState.DirectionType.LeftDown).CanTravel && m_DirectionOfTravelType != CSRoadState.DirectionType.RightUp)
        {
            ctDir.Add(CSRoadState.DirectionType.LeftDown);
        }

        if (_RoadState.GetDirectionOfTravel(CSRoadState.DirectionType.RightUp).CanTravel && m_DirectionOfTravelType != CSRoadState.DirectionType.LeftDown)
        {
            ctDir.Add(CSRoadState.DirectionType.RightUp);
        }

        if (_RoadState.GetDirectionOfTravel(CSRoadState.DirectionType.RightDown).CanTravel && m_DirectionOfTravelType != CSRoadState.DirectionType.LeftUp)
        {
            ctDir.Add(CSRoadState.DirectionType.RightDown);
        }

        if (ctDir.Count > 0)
        {
            // Random.Range with int bounds excludes the upper bound, so each open direction is
            // equally likely.
            int v = Random.Range(0, ctDir.Count);

            m_DirectionOfTravelType = ctDir[v];

            m_RoadStateOfTravel = _RoadState.GetDirectionOfTravel(m_DirectionOfTravelType);

            m_SelfDepth.depth = m_RoadStateOfTravel.ActorLayer;
        }
        else
        {
            // Dead end: the heading is flipped to its opposite, so the actor comes back the way it
            // came after the stop.
            if (m_DirectionOfTravelType == CSRoadState.DirectionType.LeftUp)
            {
                m_DirectionOfTravelType = CSRoadState.DirectionType.RightDown;
            }
            else if (m_DirectionOfTravelType == CSRoadState.DirectionType.LeftDown)
            {
                m_DirectionOfTravelType = CSRoadState.DirectionType.RightUp;
            }
            else if (m_DirectionOfTravelType == CSRoadState.DirectionType.RightUp)
            {
                m_DirectionOfTravelType = CSRoadState.DirectionType.LeftDown;
            }
            else if (m_DirectionOfTravelType == CSRoadState.DirectionType.RightDown)
            {
                m_DirectionOfTravelType = CSRoadState.DirectionType.LeftUp; ;
            }

            m_RoadStateOfTravel = _RoadState.GetDirectionOfTravel(m_DirectionOfTravelType);

            m_SelfDepth.depth = m_RoadStateOfTravel.ActorLayer;

            // The turn point stays set, so after the stop ends the actor first finishes walking to
            // it and only then applies the new orientation. CSFSM ignores a change to the state
            // already current, so a repeat stop does not schedule a second restart.
            m_FSM.ChangeState(m_StateStop);
        }
    }

    public float MoveSpeed
    {
        get { return m_MoveSpeed; }
    }

    // Use this for initialization
    private void Start()
    {
        // The FSM is created here, so ChangeDirectionOfTravel and Update depend on Start having
        // run first.
        m_FSM = new CSFSM();

        m_StateStop = new CSActor_State_Stop(this);
        m_StateMove = new CSActor_State_Move(this);

        m_FSM.ChangeState(m_StateMove);

        // Orientation is applied once at start from the heading set in the inspector; after that
        // it changes only when a turn point is reached.
        SetRotateAndScale();

        m_SpriteAnimation.ChangeTexture(m_Texture);
    }

    // Update is called once per frame
    private void Update()
    {
        m_FSM.Do();

        DoCommand();
    }

    public void DoCommand()
    {
    }

    public void Move()
    {
        if (m_TurnPositiion == null)
        {
            // Unity's Lerp moves a fraction t = deltaTime * 2 * speed of a fixed 2:1 offset.
            // Example: deltaTime 0.02 and speed 1 give t = 0.04, so LeftUp moves by (-0.4, 0.2)
            // that frame. Lerp clamps t to 1, so one frame never goes past the full offset.
            if (m_DirectionOfTravelType == CSRoadState.DirectionType.LeftUp)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + (new Vector3(-10, 5, 0)), Time.deltaTime * 2 * m_MoveSpeed);
            }

            if (m_DirectionOfTravelType == CSRoadState.DirectionType.LeftDown)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + (new Vector3(-10, -5, 0)), Time.deltaTime * 2 * m_MoveSpeed);
            }

            if (m_DirectionOfTravelType == CSRoadState.DirectionType.RightUp)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + (new Vector3(10, 5, 0)), Time.deltaTime * 2 * m_MoveSpeed);
            }

            if (m_DirectionOfTravelType == CSRoadState.DirectionType.RightDown)
            {
                transform.localPosition = Vector3.Lerp(transform.localPosition, transform.localPosition + (new Vector3(10, -5, 0)), Time.deltaTime * 2 * m_MoveSpeed);
            }
        }
        else
        {
            // Turning uses world positions, while plain travel above uses local positions.
            // MoveTowards never overshoots, so the actor reaches the point exactly at 0.05 * speed
            // units per second.
            this.transform.position = Vector3.MoveTowards(transform.position, m_TurnPositiion.position, Time.deltaTime * 0.05f * m_MoveSpeed);

            if (transform.position == m_TurnPositiion.position)
            {
                // Clearing the turn point returns Move to plain travel on the next frame with the
                // heading picked at the sign.
                m_TurnPositiion = null;

                SetRotateAndScale();
            }
        }
    }

    public void Stop()
    {
        // Invoke looks up WaitStop by name, so renaming that method silently stops the restart.
        Invoke("WaitStop", 5);
    }

    public void WaitStop()
    {
        m_FSM.ChangeState(m_StateMove);
    }

    /// <summary>
    /// Left headings keep a positive x scale and right headings use a negative one to mirror the
    /// sprite; up headings tilt by minus or plus 50 degrees, down headings are not rotated.
    /// </summary>
    public void SetRotateAndScale()
    {
        if (m_DirectionOfTravelType == CSRoadState.DirectionType.LeftUp)
        {
            m_SelfDepth.transform.localRotation = Quaternion.Euler(0, 0, -50);
            m_SelfDepth.transform.localScale = new Vector3(0.5f * m_SizeRate, 0.5f * m_SizeRate, 0.5f * m_SizeRate);
        }

        if (m_DirectionOfTravelType == CSRoadState.DirectionType.LeftDown)
        {
            m_SelfDepth.transform.localRotation = Quaternion.Euler(0, 0, 0);
            m_SelfDepth.transform.localScale = new Vector3(0.5f * m_SizeRate, 0.5f * m_SizeRate, 0.5f * m_SizeRate);
        }

        if (m_DirectionOfTravelType == CSRoadState.DirectionType.RightUp)
        {
            m_SelfDepth.transform.localRotation = Quaternion.Euler(0, 0, 50);
            m_SelfDepth.transform.localScale = new Vector3(-0.5f * m_SizeRate, 0.5f * m_SizeRate, 0.5f * m_SizeRate);
        }

        if (m_DirectionOfTravelType == CSRoadState.DirectionType.RightDown)
        {
            m_SelfDepth.transform.localRotation = Quaternion.Euler(0, 0, 0);
            m_SelfDepth.transform.localScale = new Vector3(-0.5f * m_SizeRate, 0.5f * m_SizeRate, 0.5f * m_SizeRate);
        }
    }
}
