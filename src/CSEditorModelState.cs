/*
 * A click steps a model-state counter up or down and reports it to a callback; the static helpers
 * fold any integer into 0 to 2.
 */
using UnityEngine;
using System;

public class CSEditorModelState : MonoBehaviour {

	[SerializeField]
	private bool m_Next;
	[SerializeField]
	private int m_State;

	private Action<int> m_ClickCallback;

	/// <summary>
	/// This is a true modulo 3: -1 gives 1, then (3 - 1) % 3 = 2.
	/// </summary>
	public static int ComputeState(int state)
	{
		int result = Mathf.Abs(state%3);
		if(state < 0)
		{
			result = (3 - result)%3;
		}

		return result;
	}

	public static string ComputeStateModel(int state)
	{
		int result = Mathf.Abs(state%3);
		if(state < 0)
		{
			result = (3 - result)%3;
		}
		
		switch(result)
		{
		case 0:
			return string.Empty;
		case 1:
			return "_B1";
		case 2:
			return "_B2";
		default:
			return string.Empty;
		}
		
	}


	public void SetState(int state)
	{
		m_State = state;
	}

	public void SetCallback(Action<int> clickCallback )
	{
		m_ClickCallback = clickCallback;
	}

	/// <summary>
	/// The raw counter is passed on, and receivers wrap it.
	/// </summary>
	public void Click()
	{
		if(m_Next)
		{
			m_State ++;
		}else
		{
			m_State --;
		}

		if(m_ClickCallback != null)
		{
			m_ClickCallback(m_State);
		}
	}

}
