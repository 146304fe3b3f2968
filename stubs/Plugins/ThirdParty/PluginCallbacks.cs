// Stands in for the native-to-script message path of the mobile plug-ins (answers arrive on a later frame).
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the plug-in stand-ins' answers (billing, pickers) and delivers them on the next frame,
/// from the Update of a hidden object kept across scene loads, as the native side's messages
/// would arrive. Not used by the game's code.
/// </summary>
internal class PluginCallbacks : MonoBehaviour
{
	private static readonly Queue<Action> s_pending = new Queue<Action>();
	private static PluginCallbacks s_instance;

	/// <summary>Queues an answer to run on the next frame.</summary>
	public static void Post(Action answer)
	{
		s_pending.Enqueue(answer);
		if (s_instance == null)
		{
			GameObject go = new GameObject("PluginCallbacks");
			UnityEngine.Object.DontDestroyOnLoad(go);
			s_instance = go.AddComponent<PluginCallbacks>();
		}
	}

	private void Update()
	{
		// Answers queued while these run wait for the next frame.
		int count = s_pending.Count;
		for (int i = 0; i < count; i++)
		{
			s_pending.Dequeue()();
		}
	}
}
