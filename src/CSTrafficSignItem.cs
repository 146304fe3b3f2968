/*
 * Trigger on a road sign that passes the sign's road layout and position to CSTrafficSignManager
 * when an actor's collider enters it. Only colliders tagged "Moonshine" whose object name parses
 * as an integer count; that number is the actor's index in the manager's list.
 */
using UnityEngine;

public class CSTrafficSignItem : MonoBehaviour
{
    [SerializeField]
    private CSRoadState m_DirectionOfTravel;

    private CSTrafficSignManager m_Manager;

    public void Init(CSTrafficSignManager manager)
    {
        m_Manager = manager;
    }

    private void OnTriggerEnter(Collider other)
    {
        // Triggers before the manager calls Init are ignored.
        if (m_Manager == null)
        {
            return;
        }

        if (other.tag == "Moonshine")
        {
            int index = -1;

            // An object named "2", for example, turns actor 2 at this sign; a non-numeric name is
            // ignored.
            if (int.TryParse(other.name, out index))
            {
                m_Manager.CallActorNextDirection(index, m_DirectionOfTravel, this.transform);
            }
        }
    }
}
