// Stand-in for the Unity engine: Input. There is no keyboard, mouse or touch screen: no input is reported.
using System;

namespace UnityEngine
{
	public enum TouchPhase
	{
		Began = 0,
		Moved = 1,
		Stationary = 2,
		Ended = 3,
		Canceled = 4
	}

	public struct Touch
	{
		public Vector2 position { get; set; }
		public TouchPhase phase { get; set; }
	}

	/// <summary>
	/// Only a few KeyCode members exist here, and those that do carry the same numbers as in Unity.
	/// </summary>
	public enum KeyCode
	{
		None = 0,
		Escape = 27,
		Alpha1 = 49,
		Alpha2 = 50,
		A = 97,
		D = 100,
		E = 101,
		F = 102,
		Q = 113,
		R = 114,
		S = 115,
		W = 119,
		X = 120,
		F1 = 282,
		F4 = 285,
		F5 = 286
	}

	public static class Input
	{
		public static Vector3 mousePosition { get { return Vector3.zero; } }
		public static int touchCount { get { return 0; } }
		public static Touch[] touches { get { return new Touch[0]; } }
		public static bool anyKey { get { return false; } }
		public static bool anyKeyDown { get { return false; } }

		public static Touch GetTouch(int index)
		{
			throw new ArgumentException("Index out of bounds.");
		}

		public static bool GetKey(KeyCode key) { return false; }
		public static bool GetKeyDown(KeyCode key) { return false; }
		public static bool GetMouseButton(int button) { return false; }
		public static bool GetMouseButtonDown(int button) { return false; }
		public static bool GetMouseButtonUp(int button) { return false; }
		public static float GetAxis(string axisName) { return 0f; }
	}
}
