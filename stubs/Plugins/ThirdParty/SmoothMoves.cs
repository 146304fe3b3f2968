// Stands in for the SmoothMoves 2D bone animation plug-in (SmoothMoves.BoneAnimation): keeps which clip plays and which are queued; draws nothing.
using System.Collections.Generic;
using UnityEngine;

namespace SmoothMoves
{
	public class BoneAnimation : MonoBehaviour
	{
		/// <summary>The animation's clips, by index (set on the prefab).</summary>
		public string[] mAnimationClips = new string[0];

		private int m_playing = -1;
		private readonly Queue<int> m_queued = new Queue<int>();

		public int GetClipCount()
		{
			return mAnimationClips == null ? 0 : mAnimationClips.Length;
		}

		/// <summary>Starts clip clipIndex at once and drops the queue.</summary>
		public void Play(int clipIndex)
		{
			m_queued.Clear();
			m_playing = clipIndex;
		}

		/// <summary>Queues clip clipIndex after the clips playing and queued; starts it when none plays.</summary>
		public void PlayQueued(int clipIndex)
		{
			if (m_playing < 0)
			{
				m_playing = clipIndex;
				return;
			}
			m_queued.Enqueue(clipIndex);
		}
	}
}
