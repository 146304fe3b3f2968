// Stands in for the plug-ins' MonoBehaviour singleton base class (Singleton<T>).
using UnityEngine;

/// <summary>
/// A MonoBehaviour of which one instance is used: Instance returns the one in the scene, or makes
/// one on a new object kept across scene loads.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T s_instance;

	public static T Instance
	{
		get
		{
			if (s_instance == null)
			{
				s_instance = Object.FindObjectOfType<T>();
				if (s_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					Object.DontDestroyOnLoad(go);
					s_instance = go.AddComponent<T>();
				}
			}
			return s_instance;
		}
	}
}
