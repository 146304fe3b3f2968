/*
 * Links every sign to this manager in Start and sends sign hits to actors by their index in
 * m_ActorList.
 */
using UnityEngine;

public class CSTrafficSignManager : MonoBehaviour
{
    public CSTrafficSignItem[] m_TrafficSignList;
    public CSActor[] m_ActorList;

    // Use this for initialization
    private void Start()
    {
        foreach (var item in m_TrafficSignList)
        {
            item.Init(this);
        }
    }

    public void CallActorNextDirection(int actorIndex, CSRoadState nowRoadState, Transform turnPositiion)
    {
        // Indexes outside the array are ignored; with three actors, index 3 or -1 does nothing.
        if (m_ActorList.Length > actorIndex && actorIndex >= 0)
        {
            m_ActorList[actorIndex].ChangeDirectionOfTravel(nowRoadState, turnPositiion);
        }
    }
}
