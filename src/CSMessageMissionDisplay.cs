/*
 * Queues mission-complete messages and plays them one at a time. AddText appends a message and
 * starts Play only when idle. Each effect's completion calls PlayEnd, which either plays the next
 * message or hides the popup and clears the list. DirectHide stops at once and drops what is
 * queued.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CSMessageMissionDisplay : MonoBehaviour
{
	public static CSMessageMissionDisplay s_instance;

	public UIPanel m_Panel;

	public UILabel m_Message;

	public CSPlayEffect m_Effect;

	private bool m_IsPlay;

	private int m_AccIndex;

	public List<string> m_TextList = new List<string>();

	private void Awake()
	{
		CSMessageMissionDisplay.s_instance = this;
	}

	private void Start()
	{
		base.gameObject.SetActive(false);
	}

	public void AddText(string Message)
	{
		this.m_TextList.Add(Message);
		// While a message is playing, new text only waits; PlayEnd reaches it by comparing
		// m_AccIndex with the list's current Count.
		if (!this.m_IsPlay)
		{
			base.gameObject.SetActive(true);
			this.m_AccIndex = 0;
			this.Play();
		}
	}

	private void Play()
	{
		string text = Localization.Get("MsgMissionFinish");
		// "##" in the localized template becomes the mission text wrapped in green markup.
		text = text.Replace("##", "[00FF00]" + this.m_TextList[this.m_AccIndex] + "[-]");
		this.m_Message.text = text;
		this.m_AccIndex++;
		this.m_IsPlay = true;
		this.m_Effect.Play(new Action(this.PlayEnd), false, 3.40282347E+38f, true);
	}

	private void PlayEnd()
	{
		this.m_IsPlay = false;
		if (this.m_AccIndex < this.m_TextList.Count)
		{
			this.Play();
		}
		else
		{
			base.gameObject.SetActive(false);
			this.m_TextList.Clear();
		}
	}

	public void DirectHide()
	{
		this.m_IsPlay = false;
		base.gameObject.SetActive(false);
		this.m_TextList.Clear();
	}
}
