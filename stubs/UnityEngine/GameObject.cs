// Stand-in for the Unity engine: GameObject, holding components and a place in the transform tree.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions
	{
		RequireReceiver = 0,
		DontRequireReceiver = 1
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal bool m_ActiveSelf = true;
		internal bool m_DontDestroyOnLoad;
		Transform m_Transform;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			Init();
		}

		// A game object made by a copy: no lifecycle calls yet.
		internal GameObject(string name, bool activeSelf)
		{
			this.name = name;
			m_ActiveSelf = activeSelf;
			Init();
		}

		void Init()
		{
			m_Transform = new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			Engine.RegisterGameObject(this);
		}

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }

		/// <summary>
		/// Any int is kept with no range check, while Unity accepts only layers 0 to 31 and logs an
		/// error for other values.
		/// </summary>
		public int layer { get; set; }

		public string tag
		{
			get { return m_Tag; }
			// Any string is taken as a tag, and null or empty becomes Untagged, whereas Unity
			// throws when the tag is not defined in its tag list.
			set { m_Tag = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		}

		internal bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (m_Destroyed) return false;
				for (Transform t = m_Transform; t != null; t = t.m_Parent)
					if (!t.m_GameObject.m_ActiveSelf) return false;
				return true;
			}
		}

		public bool active
		{
			get { return activeInHierarchy; }
			set { SetActive(value); }
		}

		public void SetActive(bool value)
		{
			if (m_Destroyed || m_ActiveSelf == value) return;
			bool parentActive = m_Transform.m_Parent == null || m_Transform.m_Parent.gameObject.activeInHierarchy;
			m_ActiveSelf = value;
			if (parentActive) Engine.ActivationChanged(this, value);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			if (m_Destroyed) throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			if (componentType == typeof(Transform)) return null;
			Component c = Engine.CreateComponent(componentType);
			c.m_GameObject = this;
			m_Components.Add(c);
			if (activeInHierarchy) Engine.Activate(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in m_Components)
				if (!c.m_Destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
		}

		public Component GetComponentInChildren(Type type, bool includeInactive)
		{
			if (includeInactive || activeInHierarchy)
			{
				Component c = GetComponent(type);
				if (c != null) return c;
			}
			foreach (Transform child in m_Transform.m_Children.ToArray())
			{
				Component c = child.m_GameObject.GetComponentInChildren(type, includeInactive);
				if (c != null) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			foreach (Component c in GetComponentsInChildren(typeof(T), includeInactive)) list.Add((T)(object)c);
			return list.ToArray();
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> list = new List<Component>();
			CollectInChildren(type, includeInactive, list);
			return list.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> list)
		{
			if (m_Destroyed) return;
			if (includeInactive || activeInHierarchy)
				foreach (Component c in m_Components)
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) list.Add(c);
			foreach (Transform child in m_Transform.m_Children.ToArray())
				child.m_GameObject.CollectInChildren(type, includeInactive, list);
		}

		// ---- messages ----

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			if (activeInHierarchy)
				foreach (Component c in m_Components.ToArray())
					if (c is MonoBehaviour && !c.m_Destroyed && Engine.InvokeMessage(c, methodName, value))
						received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// ---- finding ----

		public static GameObject Find(string name)
		{
			if (string.IsNullOrEmpty(name)) return null;
			bool rooted = name.StartsWith("/");
			string path = rooted ? name.Substring(1) : name;
			string[] parts = path.Split('/');
			foreach (GameObject go in Engine.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				if (rooted && go.transform.m_Parent != null) continue;
				if (Engine.PathMatches(go.transform, parts)) return go;
			}
			return null;
		}
	}
}
