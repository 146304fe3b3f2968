// Stand-in for the Unity engine: the immediate-mode GUI. It holds its values and draws nothing; a button
// is pressed only by a tap given with EngineLoop.ClickGUIButton.
using System.Collections.Generic;

namespace UnityEngine
{
	public class GUIContent
	{
		public static GUIContent none = new GUIContent();

	}

	public sealed class GUILayoutOption
	{
		internal readonly string m_Kind;
		internal readonly float m_Value;

		internal GUILayoutOption(string kind, float value)
		{
			m_Kind = kind;
			m_Value = value;
		}
	}

	public static class GUI
	{
		public static Matrix4x4 matrix { get; set; } = Matrix4x4.identity;
		public static bool enabled { get; set; } = true;
		public static Color contentColor { get; set; } = Color.white;
		public static int depth { get; set; }

		public static void DrawTexture(Rect position, Texture image) { }
		public static void Label(Rect position, string text) { }
		public static void Box(Rect position, GUIContent content) { }
	}

	public static class GUIUtility
	{
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint)
		{
			Matrix4x4 m = Matrix4x4.TRS(pivotPoint, Quaternion.Euler(0f, 0f, angle), Vector3.one)
				* Matrix4x4.TRS(-(Vector3)pivotPoint, Quaternion.identity, Vector3.one);
			GUI.matrix = m * GUI.matrix;
		}
	}

	public static class GUILayout
	{
		public static GUILayoutOption MinWidth(float minWidth) { return new GUILayoutOption("MinWidth", minWidth); }
		public static GUILayoutOption MaxWidth(float maxWidth) { return new GUILayoutOption("MaxWidth", maxWidth); }
		public static GUILayoutOption MinHeight(float minHeight) { return new GUILayoutOption("MinHeight", minHeight); }
		public static GUILayoutOption MaxHeight(float maxHeight) { return new GUILayoutOption("MaxHeight", maxHeight); }

		public static void Label(string text, params GUILayoutOption[] options) { }
		static readonly List<string> s_Taps = new List<string>();

		internal static void Tap(string text) { lock (s_Taps) s_Taps.Add(text); }

		internal static void ResetState() { lock (s_Taps) s_Taps.Clear(); }

		// True once for a tapped button; a button drawn disabled takes the tap and stays false.
		public static bool Button(string text, params GUILayoutOption[] options)
		{
			lock (s_Taps)
				if (!s_Taps.Remove(text)) return false;
			return GUI.enabled;
		}
		/// <summary>
		/// Toggle and SelectionGrid return the value they are given, so a selection never changes
		/// here, whereas in Unity a click on an enabled control returns the new state or index.
		/// </summary>
		public static bool Toggle(bool value, string text, params GUILayoutOption[] options) { return value; }
		public static int SelectionGrid(int selected, string[] texts, int xCount, params GUILayoutOption[] options) { return selected; }
		public static void Space(float pixels) { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
	}
}
