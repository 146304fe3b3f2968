/*
 * Drives a group of child flash effects. Awake attaches a prefab instance under each child. From
 * Start, a self-rescheduling timer fires every m_TimeInterval seconds, shuffles the list and
 * starts the first idle flash for one run. Play starts a burst on several flashes at once.
 */
using UnityEngine;
using System.Collections.Generic;
public class CS_FX_FlashManagement : MonoBehaviour {
	[SerializeField]
	private GameObject m_Perfab;
	[SerializeField]
	private float m_TimeInterval;
	[SerializeField]
	private Vector3 m_OffsetPos;
	[SerializeField]
	private float m_DelayTime = 0.2f;
	private List<CS_FX_Flash> m_Flash = new List<CS_FX_Flash>();

	void Awake() {
		CS_FX_Flash[] Flash = gameObject.GetComponentsInChildren<CS_FX_Flash>();
		foreach (CS_FX_Flash One in Flash) {
			GameObject Child = Instantiate(m_Perfab, Vector3.zero, Quaternion.identity)as GameObject;
			Child.transform.parent = One.gameObject.transform;
			Child.transform.localPosition = Vector3.zero;
			m_Flash.Add(One);
		}
	}

	void Start() {
		// IntervalPlay reschedules itself at its end, so this one call keeps the timer running.
		Invoke("IntervalPlay", m_TimeInterval);
	}

	private void RandomList() {
		int RandomIndex = 0;
		CS_FX_Flash Temp = null;
		for (int i = 0; i < m_Flash.Count; i++) {
			RandomIndex = Random.Range(0, m_Flash.Count - 1);
			if (RandomIndex != i) {
				Temp = m_Flash[i];
				m_Flash[i] = m_Flash[RandomIndex];
				m_Flash[RandomIndex] = Temp;
			}
		}
	}

	private void IntervalPlay() {
		RandomList();
		// Playing flashes are skipped, and at most one idle flash starts per tick. When all are
		// busy, nothing starts.
		for (int i = 0; i < m_Flash.Count; ++i) {
			CS_FX_Flash One = m_Flash[i];
			if (One.IsPlay()) {
				continue ;
			}
			One.Play(m_OffsetPos, m_DelayTime, 1);
			break;
		}
		Invoke("IntervalPlay", m_TimeInterval);
	}

	/// <summary>
	/// Starts the first Count flashes after a shuffle, whether or not they are already playing. The
	/// count check runs after each start, so a Count of 0 still starts one flash.
	/// </summary>
	public void Play(int Count, int Times) {
		RandomList();
		int AccCount = 0;
		foreach (CS_FX_Flash One in m_Flash) {
			One.Play(m_OffsetPos, m_DelayTime, Times);
			++AccCount;
			if (AccCount >= Count) {
				break;
			}
		}
	}

}
