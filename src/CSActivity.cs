/*
 * Rotates a banner between two CSActivityItem views, showing one activity entry at a time and
 * crossfading to the next every m_PlayTime seconds. Start builds the entry list and shows the
 * first entry. UpdateNowData fills the current view and schedules Change, which swaps the views,
 * refills them and tweens them. PlayEnd hides the outgoing view once its fade ends.
 */
using UnityEngine;
using System.Collections.Generic;
using Holoville.HOTween;
using Holoville.HOTween.Core;

public class CSActivity : MonoBehaviour {
	
	[SerializeField]	CSActivityItem m_ActivityItem1;
	[SerializeField]	CSActivityItem m_ActivityItem2;
	/// <summary>
	/// Now is the visible view and Other the hidden one; Change swaps them, so each view alternates
	/// roles.
	/// </summary>
	CSActivityItem m_ActivityItem_Now;
	CSActivityItem m_ActivityItem_Other;
	
	int m_NowIndex = 0;
	[SerializeField]	float m_PlayTime = 3;	
	[SerializeField]	float m_FadeTime = 1;

	List<CSActivityData> m_ActivityData = new List<CSActivityData>();	
	public static CSActivityData s_NowActivityData;

	// Use this for initialization
	void Start ()
	{
		if (CSDatabase.instance.GetLockResult (CSDatabase.LockType.BattleAI, false)) {
			gameObject.SetActive(false);
			return;
		}

		List<CSActivityData> BaseData = CSDataCenter.s_instance.GetActivityData();
		// Doing entries are requested before NotOpen ones, and the rotation follows the final
		// order of m_ActivityData.
		CSDataCenter.s_instance.SortActivityData(BaseData,m_ActivityData,CSActivityData.OpenState.Doing);
		CSDataCenter.s_instance.SortActivityData(BaseData,m_ActivityData,CSActivityData.OpenState.NotOpen);
		
		// The second view starts invisible and shrunk, so the first Change fades and grows it in
		// from nothing.
		m_ActivityItem2.m_BG.alpha = 0;
		m_ActivityItem2.m_BG.transform.localScale = Vector3.zero;
		
		m_ActivityItem_Now = m_ActivityItem1;
		m_ActivityItem_Other = m_ActivityItem2;
		
		m_ActivityItem_Other.gameObject.SetActive (false);
		if( m_ActivityData.Count > 0 )
		{
			UpdateNowData();
		}
		else
		{
			m_ActivityItem_Now.gameObject.SetActive (false);
		}
	}
	
	void UpdateNowData()
	{
		// While the OpenInvite key exists in PlayerPrefs, nothing is filled or scheduled, so the
		// rotation halts.
		if ( !PlayerPrefs.HasKey("OpenInvite" ))
		{			
			s_NowActivityData = m_ActivityData[m_NowIndex];
			m_ActivityItem_Now.gameObject.SetActive (true);
			m_ActivityItem_Now.SetData (s_NowActivityData);
			// The index wraps, so with three entries the order runs 0, 1, 2, 0 and so on.
			++m_NowIndex;
			if( m_NowIndex >= m_ActivityData.Count )
			{
				m_NowIndex = 0;
			}
			if( m_ActivityData.Count > 1 )
			{
				// Each shown entry schedules the next Change, so the rotation keeps itself going;
				// with one entry it never starts.
				Invoke("Change",m_PlayTime);
			}
		}
	}
	
	public void Change()
	{
		CSActivityItem Temp;
		Temp = m_ActivityItem_Now;
		m_ActivityItem_Now = m_ActivityItem_Other;
		m_ActivityItem_Other = Temp;
		
		UpdateNowData();
		
		CSCommonFunctionScript.AlphaBlending (m_ActivityItem_Other.m_BG,m_FadeTime,0,PlayEnd);
		CSCommonFunctionScript.AlphaBlending (m_ActivityItem_Now.m_BG,m_FadeTime,1);
		CSCommonFunctionScript.LocalScaleTo (m_ActivityItem_Other.m_BG.transform,Vector3.zero,m_FadeTime * 0.5f);
		// Scaling takes half the fade time: with m_FadeTime 1, the size change ends at 0.5 seconds
		// while the alpha fade runs the full second.
		CSCommonFunctionScript.LocalScaleTo (m_ActivityItem_Now.m_BG.transform,Vector3.one,m_FadeTime * 0.5f);
	}
	
	public void PlayEnd()
	{
		m_ActivityItem_Other.gameObject.SetActive (false);
	}
}
