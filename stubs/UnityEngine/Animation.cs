// Stand-in for the Unity engine: Animator and Animation. They hold parameter values and the state asked
// for; the controllers and clips are engine assets, so nothing is animated.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal int m_NameHash;
		internal int m_TagHash;

		public int nameHash { get { return m_NameHash; } }
		public int shortNameHash { get { return m_NameHash; } }
		public int tagHash { get { return m_TagHash; } }
		public float normalizedTime { get; internal set; }

		public bool IsName(string name) { return Animator.StringToHash(name) == m_NameHash; }
		public bool IsTag(string tag) { return m_TagHash != 0 && Animator.StringToHash(tag) == m_TagHash; }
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

		// The same hash for the same text (a stable string hash; Unity uses CRC32).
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
		public void SetFloat(int id, float value) { m_Floats[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { float v; return m_Floats.TryGetValue(id, out v) ? v : 0f; }
		public void SetInteger(string name, int value) { m_Ints[StringToHash(name)] = value; }
		public void SetInteger(int id, int value) { m_Ints[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { int v; return m_Ints.TryGetValue(id, out v) ? v : 0; }
		public void SetBool(string name, bool value) { m_Bools[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Bools[id] = value; }
		public bool GetBool(string name) { bool v; return m_Bools.TryGetValue(StringToHash(name), out v) && v; }
		public void SetTrigger(string name) { m_Bools[StringToHash(name)] = true; }
		public void ResetTrigger(string name) { m_Bools.Remove(StringToHash(name)); }

		public void SetLayerWeight(int layerIndex, float weight) { m_LayerWeights[layerIndex] = weight; }
		public float GetLayerWeight(int layerIndex) { float v; return m_LayerWeights.TryGetValue(layerIndex, out v) ? v : (layerIndex == 0 ? 1f : 0f); }

		public void Play(string stateName) { Play(StringToHash(stateName), 0); }
		public void Play(int stateNameHash) { Play(stateNameHash, 0); }
		public void Play(string stateName, int layer) { Play(StringToHash(stateName), layer); }
		public void Play(int stateNameHash, int layer) { m_States[layer < 0 ? 0 : layer] = stateNameHash; }
		public void CrossFade(string stateName, float transitionDuration) { Play(StringToHash(stateName), 0); }

		public bool IsInTransition(int layerIndex) { return false; }

		// The state last asked for with Play/CrossFade; without a controller no state carries a tag.
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			int hash;
			m_States.TryGetValue(layerIndex, out hash);
			return new AnimatorStateInfo { m_NameHash = hash };
		}
	}

	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationClip> m_Clips = new Dictionary<string, AnimationClip>();
		bool m_Playing;

		public bool playAutomatically { get; set; } = true;
		public AnimationClip clip { get; set; }
		public bool isPlaying { get { return m_Playing; } }

		public bool Play() { m_Playing = clip != null; return m_Playing; }

		public bool Play(string animation)
		{
			m_Playing = m_Clips.ContainsKey(animation);
			return m_Playing;
		}

		public void Stop() { m_Playing = false; }

		public void AddClip(AnimationClip clip, string newName) { if (clip != null) m_Clips[newName] = clip; }

		public AnimationClip GetClip(string name)
		{
			AnimationClip c;
			return m_Clips.TryGetValue(name, out c) ? c : null;
		}
	}
}
