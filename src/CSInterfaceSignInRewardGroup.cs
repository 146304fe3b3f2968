/*
 * Holds one row's day slots, which the sign-in calendar fills by position from 0 to 5.
 */
using UnityEngine;

public class CSInterfaceSignInRewardGroup : MonoBehaviour
{
    public CSInterfaceSignInRewadDay[] m_DayItem;
}
