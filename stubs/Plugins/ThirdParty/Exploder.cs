// Stands in for the Exploder plug-in (namespace Exploder: ExploderObject, ExploderUtils): no fragments are made; the explosion's callbacks run.
using System.Collections.Generic;
using UnityEngine;

namespace Exploder
{
	/// <summary>
	/// Explodes the objects around it into fragments. The stand-in breaks nothing (there is no mesh
	/// to cut): Explode reports ExplosionStart on the next frame and ExplosionFinished on the one
	/// after, with the milliseconds taken, so the caller's follow-up runs.
	/// </summary>
	public class ExploderObject : MonoBehaviour
	{
		public delegate void OnExplosion(float timeMS, ExplosionState state);

		public enum ExplosionState
		{
			ExplosionStart,
			ExplosionReloaded,
			ExplosionFinished,
		}

		/// <summary>Options of the fragments made.</summary>
		public class FragmentOption
		{
			public float MaxVelocity = 1000.0f;
		}

		public float Radius = 10.0f;
		public float Force = 30.0f;
		public bool UseForceVector;
		public float DeactivateTimeout = 10.0f;
		public FragmentOption FragmentOptions = new FragmentOption();

		private readonly Queue<OnExplosion> m_pending = new Queue<OnExplosion>();
		private OnExplosion m_running;
		private float m_startTime;

		public void Explode(OnExplosion callback)
		{
			m_pending.Enqueue(callback);
		}

		private void Update()
		{
			if (m_running != null)
			{
				OnExplosion finished = m_running;
				m_running = null;
				finished((Time.realtimeSinceStartup - m_startTime) * 1000.0f, ExplosionState.ExplosionFinished);
				return;
			}
			if (m_pending.Count > 0)
			{
				OnExplosion callback = m_pending.Dequeue();
				if (callback == null)
				{
					return;
				}
				m_running = callback;
				m_startTime = Time.realtimeSinceStartup;
				callback(0.0f, ExplosionState.ExplosionStart);
			}
		}
	}

	public static class ExploderUtils
	{
		public static void SetActive(GameObject obj, bool status)
		{
			obj.SetActive(status);
		}

		/// <summary>The mean world position of the object and all its children.</summary>
		public static Vector3 GetCentroid(GameObject obj)
		{
			Transform[] transforms = obj.GetComponentsInChildren<Transform>(true);
			if (transforms.Length == 0)
			{
				return obj.transform.position;
			}
			Vector3 sum = Vector3.zero;
			foreach (Transform t in transforms)
			{
				sum += t.position;
			}
			return sum * (1.0f / transforms.Length);
		}
	}
}
