/*
 * Describes, for one road sign, which of the four diagonal directions an actor may take there and
 * the draw depth to use when heading each way. Set in the inspector through serialized fields and
 * read by CSActor when choosing its next heading. All accessors return copies, so callers cannot
 * change the stored configuration.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class CSRoadState
{
    [SerializeField]
    private DirectionOfTravel m_LeftUp;

    [SerializeField]
    private DirectionOfTravel m_LeftDown;

    [SerializeField]
    private DirectionOfTravel m_RightUp;

    [SerializeField]
    private DirectionOfTravel m_RightDown;

    /// <summary>
    /// Any value other than the first three falls through to RightDown.
    /// </summary>
    public DirectionOfTravel GetDirectionOfTravel(DirectionType type)
    {
        if (type == DirectionType.LeftUp)
        {
            return m_LeftUp.Copy();
        }

        if (type == DirectionType.LeftDown)
        {
            return m_LeftDown.Copy();
        }

        if (type == DirectionType.RightUp)
        {
            return m_RightUp.Copy();
        }

        return m_RightDown.Copy();
    }

    public List<DirectionOfTravel> GetDirectionOfTravelList()
    {
        return new List<DirectionOfTravel>() { m_LeftUp.Copy(), m_LeftDown.Copy(), m_RightUp.Copy(), m_RightDown.Copy() };
    }

    [System.Serializable]
    public class DirectionOfTravel
    {
        public bool CanTravel;
        public int ActorLayer;

        /// <summary>
        /// Builds a new object from the two fields, so changing the result leaves the serialized
        /// original as it was.
        /// </summary>
        public DirectionOfTravel Copy()
        {
            return new DirectionOfTravel() { CanTravel = CanTravel, ActorLayer = ActorLayer };
        }
    }

    public enum DirectionType
    {
        LeftUp = 0,
        LeftDown = 1,
        RightUp = 2,
        RightDown = 3,
    }
}
