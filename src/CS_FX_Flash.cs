/*
 * Plays one positioned flash effect one or more times. Each run starts at a random offset around
 * the effect's original local position, and an optional random delay can precede each run. The
 * child animation's end callback calls PlayEnd, which either schedules another run or hides the
 * object once the requested count is reached.
 */
using UnityEngine;

public class CS_FX_Flash:MonoBehaviour {
	private NcEffectAniBehaviour m_NcEffectAniBehaviour;
	private Vector3 m_InitPos;
	private Vector3 m_OffsetPos;
	private float m_DelayTime;
	private int m_AccTimes;
	private int m_Times;

	void Awake() {
		// The start position is captured before any run moves the object, so offsets never
		// accumulate.
		m_InitPos = gameObject.transform.localPosition;
	}

	void Start() {
		m_NcEffectAniBehaviour = gameObject.GetComponentInChildren<NcEffectAniBehaviour>();
		if (m_NcEffectAniBehaviour != null) {
			// Registers PlayEnd as the end callback, which drives repeats.
			m_NcEffectAniBehaviour.SetCallBackEndAnimation(gameObject, "PlayEnd");
		}
		gameObject.SetActive(false);
	}

	private void PlayStart() {
		gameObject.SetActive(true);
		Vector3 RandomPos = new Vector3(Random.Range(-m_OffsetPos.x, m_OffsetPos.x),
			Random.Range(-m_OffsetPos.y, m_OffsetPos.y), Random.Range(-m_OffsetPos.z, m_OffsetPos.z));
		gameObject.transform.localPosition = m_InitPos + RandomPos;
		if (m_NcEffectAniBehaviour != null) {
			m_NcEffectAniBehaviour.ResetAnimation();
		}
		++m_AccTimes;
	}

	/// <summary>
	/// Resets the run counter. With a delay of 0, the first run starts at once; otherwise it waits
	/// a random time below DelyTime.
	/// </summary>
	public void Play(Vector3 OffsetPos, float DelyTime = 0, int Times = 1) {
		m_OffsetPos = OffsetPos;
		m_DelayTime = DelyTime;
		m_AccTimes = 0;
		m_Times = Times;
		if (DelyTime == 0) {
			PlayStart();
		}
		else {
			PlayDelay();
		}
	}

	private void PlayDelay() {
		float DelayPlayTime = Random.Range(0, m_DelayTime);
		Invoke("PlayStart", DelayPlayTime);
	}

	public bool IsPlay() {
		return gameObject.activeSelf;
	}

	public void PlayEnd() {
		// With Times = 3, three runs start, each incrementing m_AccTimes, and the third end hides
		// the object. Repeats always go through PlayDelay, so with a delay of 0 they restart after
		// a 0-second Invoke.
		if (m_AccTimes >= m_Times) {
			gameObject.SetActive(false);
		}
		else {
			PlayDelay();
		}
	}
}
