/*
 * Restarts every UITweener under its object from the beginning on request; on Start the object's
 * visibility is set from m_IsFirst.
 */
using UnityEngine;


public class CSTweenReplay : MonoBehaviour
{
	public bool m_IsFirst = false;
	private UITweener[] m_tweenList;

	void Start ()
	{
		m_tweenList = gameObject.GetComponentsInChildren<UITweener>();
		gameObject.SetActive(m_IsFirst);
	}
	public void OnReplay()
	{
		if (m_tweenList != null)
		{
			// Nothing happens before Start has cached the tweens; the zero-delay Invoke defers
			// Replay instead of running it inline.
			Invoke("Replay" , 0.0f);
		}
	}
	private void Replay()
	{
		CancelInvoke();
		gameObject.SetActive(true);
		foreach( UITweener _tween in m_tweenList )
		{
			_tween.ResetToBeginning();
			_tween.enabled = true;
		}
	}
}
