// Stands in for the plug-ins' MonoBehaviour singleton base class (Singleton<T>).
using UnityEngine;

/// <summary>
/// The base of a MonoBehaviour of which one instance is used. The game derives from it and reaches
/// none of its members.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
}
