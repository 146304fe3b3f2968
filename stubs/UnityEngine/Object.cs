// Stand-in for the Unity engine: UnityEngine.Object, the base of every engine object and asset.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Flags]
	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}

	public class Object
	{
		static int s_NextId = 1;
		int m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
		string m_Name = "";
		internal bool m_Destroyed;
		internal bool m_DestroyPending;

		public HideFlags hideFlags { get; set; }

		public virtual string name
		{
			get { return m_Name; }
			set { m_Name = value ?? ""; }
		}

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}

		public override int GetHashCode() { return m_InstanceID; }

		static bool IsNull(Object o) { return (object)o == null || o.m_Destroyed; }

		public static bool operator ==(Object x, Object y)
		{
			bool xn = IsNull(x), yn = IsNull(y);
			if (xn || yn) return xn && yn;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y) { return !(x == y); }

		public static implicit operator bool(Object exists) { return !IsNull(exists); }

		// A copy of an asset (material, texture, ...): same values, a new identity.
		internal virtual Object CloneAsset()
		{
			Object o = (Object)MemberwiseClone();
			o.m_InstanceID = System.Threading.Interlocked.Increment(ref s_NextId);
			o.m_Destroyed = false;
			o.m_DestroyPending = false;
			o.m_Name = m_Name + "(Clone)";
			return o;
		}

		// ---- creation and destruction ----

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Engine.Clone(original, null, true, position, rotation);
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Engine.Clone(original, null, false, default(Vector3), default(Quaternion));
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Engine.Clone(original, null, true, position, rotation);
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj, t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			if (IsNull(target)) return;
			GameObject go = target as GameObject;
			if (go == null && target is Component) go = ((Component)target).gameObject;
			if (go == null) return;
			if (go.transform.parent != null)
			{
				Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects.");
				return;
			}
			go.m_DontDestroyOnLoad = true;
		}

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in Engine.FindObjects(type, false)) return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}
	}
}
