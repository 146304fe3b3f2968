// Stand-in for the Unity engine: MonoBehaviour, the base of scripts (Invoke, coroutines, print).
using System;
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Started;

		public static void print(object message) { Debug.Log(message); }

		// ---- Invoke ----

		public void Invoke(string methodName, float time) { Engine.AddInvoke(this, methodName, time, -1f); }

		public void InvokeRepeating(string methodName, float time, float repeatRate) { Engine.AddInvoke(this, methodName, time, repeatRate); }

		public void CancelInvoke() { Engine.CancelInvoke(this, null); }

		public void CancelInvoke(string methodName) { Engine.CancelInvoke(this, methodName); }

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			return Engine.StartCoroutine(this, routine);
		}

		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, null); }

		public Coroutine StartCoroutine(string methodName, object value)
		{
			IEnumerator routine = Engine.CallCoroutineMethod(this, methodName, value);
			if (routine == null) return null;
			return Engine.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines() { Engine.StopCoroutines(this); }
	}
}
