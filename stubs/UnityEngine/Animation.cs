// Stand-in for the Unity engine: Animator and Animation. They hold parameter values and the state asked
// for; the controllers and clips are engine assets, so nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_NameHash;

		public bool IsName(string name) { return Animator.StringToHash(name) == m_NameHash; }

		// Tags are set in the controller, an engine asset that is not here: no state carries one.
		public bool IsTag(string tag) { return false; }
	}

	public class Animator : Behaviour
	{
		readonly Dictionary<int, float> m_Floats = new Dictionary<int, float>();
		readonly Dictionary<int, int> m_Ints = new Dictionary<int, int>();
		readonly Dictionary<int, bool> m_Bools = new Dictionary<int, bool>();
		readonly Dictionary<int, float> m_LayerWeights = new Dictionary<int, float>();
		readonly Dictionary<int, int> m_States = new Dictionary<int, int>();

		public float speed { get; set; } = 1f;
		public RuntimeAnimatorController runtimeAnimatorController { get; set; }

		// The same number for the same name (CRC-32 of its UTF-8 bytes).
		public static int StringToHash(string name)
		{
			if (name == null) return 0;
			uint crc = 0xFFFFFFFF;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name))
			{
				crc ^= b;
				for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return (int)(crc ^ 0xFFFFFFFF);
		}

		public void SetFloat(string name, float value) { m_Floats[StringToHash(name)] = value; }
		public float GetFloat(string name) { float v; return m_Floats.TryGetValue(StringToHash(name), out v) ? v : 0f; }
		public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
		public int GetInteger(string name) { int v; return m_Ints.TryGetValue(StringToHash(name), out v) ? v : 0; }
		public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
		public void SetTrigger(string name) { m_Bools[StringToHash(name)] = true; }
		public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }

		public void Play(string stateName) { m_States[0] = StringToHash(stateName); }
		public void Play(int stateNameHash) { m_States[0] = stateNameHash; }
		public void CrossFade(string stateName, float transitionDuration) { m_States[0] = StringToHash(stateName); }

		public bool IsInTransition(int layerIndex) { return false; }

		// The state last asked for with Play/CrossFade.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int hash;
			m_States.TryGetValue(layerIndex, out hash);
			return new AnimatorStateInfo { m_NameHash = hash };
		}
	}

	public class Animation : Behaviour
	{
		public bool playAutomatically { get; set; } = true;

		// The clips are engine assets that are not here: there is none to get or play.
		public AnimationClip GetClip(string name) { return null; }
		public bool Play() { return false; }
	}
}
