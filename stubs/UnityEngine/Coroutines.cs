// Stand-in for the Unity engine: yield instructions, Coroutine and AsyncOperation.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Holds only data the engine loop reads: wait seconds, a coroutine's nested routines and wait,
	/// and load progress.
	/// </summary>
	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal bool m_Done;

		// What the coroutine waits for.
		internal enum Wait { None, NextFrame, Seconds, EndOfFrame, Coroutine, Condition }
		internal Wait m_Wait;
		internal int m_ResumeFrame;
		internal float m_ResumeTime;
		internal Coroutine m_WaitCoroutine;
		internal System.Func<bool> m_Condition;

		internal Coroutine() { }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal bool m_Done;
		internal float m_Progress;
		bool m_AllowSceneActivation = true;

		public bool isDone { get { return m_Done; } }
		public float progress { get { return m_Done ? 1f : m_Progress; } }

		public bool allowSceneActivation
		{
			get { return m_AllowSceneActivation; }
			set { m_AllowSceneActivation = value; }
		}
	}
}
