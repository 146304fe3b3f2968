// Stand-in for the Unity engine: the engine's inner workings (object registry, lifecycle, frame loop,
// Invoke, coroutines, delayed Destroy, Instantiate copies, scene loads).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Runs the imitation engine by keeping lists of live objects, behaviours, coroutines, pending
	/// Invokes, timed Destroys and scene loads, which Frame drains in a fixed order each step:
	/// Start, FixedUpdate, Update, Invokes, coroutines, LateUpdate, OnGUI, end-of-frame coroutines,
	/// destroys, then scene loads. Lifecycle and message methods are found by name through
	/// reflection and cached by type, name and parameter limit. An exception thrown in one of them
	/// is logged and the loop goes on. Reset destroys the root objects, empties the pending work
	/// and resets the other modules' state.
	/// </summary>
	internal static class Engine
	{
		static readonly List<GameObject> s_GameObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> s_Invokes = new List<InvokeEntry>();
		static readonly List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static readonly List<SceneLoad> s_SceneLoads = new List<SceneLoad>();
		static readonly Dictionary<(Type, string, int), MethodInfo> s_Methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static bool s_InFrame;
		internal static bool s_QuitRequested;
		static bool s_QuitHandled;

		class InvokeEntry
		{
			public MonoBehaviour target;
			public string method;
			public float time;
			public float repeat;
		}

		class SceneLoad
		{
			public string name;
			public AsyncOperation op;
			public int index;
		}

		// ---- registry ----

		internal static void RegisterGameObject(GameObject go) { s_GameObjects.Add(go); }

		internal static GameObject[] AllGameObjects()
		{
			s_GameObjects.RemoveAll(g => g.m_Destroyed);
			return s_GameObjects.ToArray();
		}

		internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive)
		{
			foreach (GameObject go in AllGameObjects())
			{
				if (go.m_Destroyed || !(includeInactive || go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) { yield return go; continue; }
				foreach (Component c in go.m_Components.ToArray())
					if (!c.m_Destroyed && type.IsInstanceOfType(c)) yield return c;
			}
		}

		internal static bool PathMatches(Transform t, string[] parts)
		{
			for (int i = parts.Length - 1; i >= 0; i--)
			{
				if (t == null || t.m_GameObject.name != parts[i]) return false;
				t = t.m_Parent;
			}
			return true;
		}

		// ---- lifecycle ----

		internal static Component CreateComponent(Type type)
		{
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent: " + type + " is not a concrete Component type");
			return (Component)Activator.CreateInstance(type, true);
		}

		internal static void Activate(Component c)
		{
			Behaviour b = c as Behaviour;
			if (b == null || b.m_Destroyed) return;
			if (!b.m_Awoken)
			{
				b.m_Awoken = true;
				MonoBehaviour mb = b as MonoBehaviour;
				if (mb != null)
				{
					s_Behaviours.Add(mb);
					CallLifecycle(mb, "Awake");
				}
			}
			UpdateEnabledState(b);
		}

		internal static void UpdateEnabledState(Behaviour b)
		{
			bool want = b.m_Awoken && !b.m_DestroyPending && b.isActiveAndEnabled;
			if (want && !b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = true;
				CallLifecycle(b, "OnEnable");
			}
			else if (!want && b.m_OnEnableCalled)
			{
				b.m_OnEnableCalled = false;
				CallLifecycle(b, "OnDisable");
			}
		}

		// go's activeInHierarchy became nowActive: wake/enable or disable its active subtree.
		internal static void ActivationChanged(GameObject go, bool nowActive) { ActivationChanged(go, nowActive, true); }

		static void ActivationChanged(GameObject go, bool nowActive, bool root)
		{
			if (go.m_Destroyed || !root && !go.m_ActiveSelf) return;
			foreach (Component c in go.m_Components.ToArray())
			{
				if (c.m_Destroyed) continue;
				if (nowActive)
				{
					if (go.activeInHierarchy) Activate(c);
				}
				else
				{
					Behaviour b = c as Behaviour;
					if (b != null) UpdateEnabledState(b);
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null) StopCoroutines(mb);
				}
			}
			foreach (Transform child in go.transform.m_Children.ToArray())
				ActivationChanged(child.m_GameObject, nowActive, false);
		}

		static MethodInfo FindMethod(Type type, string name, int maxParams)
		{
			(Type, string, int) key = (type, name, maxParams);
			MethodInfo found;
			lock (s_Methods)
				if (s_Methods.TryGetValue(key, out found)) return found;
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n > maxParams) continue;
					if (found == null || n == 0) found = m;
					if (n == 0) break;
				}
				if (found != null) break;
			}
			lock (s_Methods) s_Methods[key] = found;
			return found;
		}

		static object Call(Object target, MethodInfo m, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException ?? e);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
			}
			return null;
		}

		internal static void CallLifecycle(Behaviour b, string name)
		{
			if (!(b is MonoBehaviour)) return;
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m == null || m.GetParameters().Length != 0) return;
			object r = Call(b, m, null);
			IEnumerator routine = r as IEnumerator;
			// Any lifecycle method that returns an IEnumerator runs here as a coroutine, Awake
			// included; Unity runs Start this way but not Awake.
			if (routine != null && !b.m_Destroyed) StartCoroutine((MonoBehaviour)b, routine);
		}

		internal static bool InvokeMessage(Component c, string methodName, object value)
		{
			MethodInfo m = FindMethod(c.GetType(), methodName, 1);
			if (m == null) return false;
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object v = value;
				if (v == null && ps[0].ParameterType.IsValueType) v = Activator.CreateInstance(ps[0].ParameterType);
				args = new object[] { v };
			}
			object r = Call(c, m, args);
			IEnumerator routine = r as IEnumerator;
			if (routine != null && c is MonoBehaviour && !c.m_Destroyed) StartCoroutine((MonoBehaviour)c, routine);
			return true;
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour target, string method, float time, float repeat)
		{
			if (FindMethod(target.GetType(), method, 0) == null)
			{
				Debug.LogError("Trying to Invoke method: " + target.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			s_Invokes.Add(new InvokeEntry { target = target, method = method, time = Time.time + Math.Max(0f, time), repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour target, string method)
		{
			s_Invokes.RemoveAll(e => ReferenceEquals(e.target, target) && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in s_Invokes.ToArray())
			{
				if (!s_Invokes.Contains(e)) continue;
				if (e.target.m_Destroyed) { s_Invokes.Remove(e); continue; }
				if (Time.time < e.time) continue;
				if (e.repeat < 0f) s_Invokes.Remove(e);
				else e.time = e.repeat > 0f ? e.time + e.repeat : Time.time + 1E-06f;
				MethodInfo m = FindMethod(e.target.GetType(), e.method, 0);
				if (m != null) Call(e.target, m, null);
			}
		}

		// ---- coroutines ----

		internal static IEnumerator CallCoroutineMethod(MonoBehaviour target, string methodName, object value)
		{
			MethodInfo m = FindMethod(target.GetType(), methodName, 1);
			if (m == null)
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 1 ? new object[] { value } : null;
			if (!target.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + target.name + "' is inactive!");
				return null;
			}
			return Call(target, m, args) as IEnumerator;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (owner.m_Destroyed || owner.gameObject == null || !owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine();
			c.m_Owner = owner;
			c.m_Stack.Push(routine);
			s_Coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
				if (ReferenceEquals(c.m_Owner, owner)) Finish(c);
		}

		static void Finish(Coroutine c)
		{
			c.m_Done = true;
			c.m_Stack.Clear();
			s_Coroutines.Remove(c);
		}

		// Runs the coroutine until its next wait.
		static void Advance(Coroutine c)
		{
			c.m_Wait = Coroutine.Wait.None;
			while (!c.m_Done)
			{
				if (c.m_Stack.Count == 0) { Finish(c); return; }
				IEnumerator top = c.m_Stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.m_Done) return;
				if (!moved)
				{
					c.m_Stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					c.m_Stack.Push((IEnumerator)y);
					continue;
				}
				if (y is WaitForSeconds)
				{
					c.m_Wait = Coroutine.Wait.Seconds;
					c.m_ResumeTime = Time.time + ((WaitForSeconds)y).m_Seconds;
				}
				else if (y is WaitForEndOfFrame)
				{
					c.m_Wait = Coroutine.Wait.EndOfFrame;
				}
				else if (y is Coroutine)
				{
					Coroutine other = (Coroutine)y;
					if (other.m_Done) { c.m_Wait = Coroutine.Wait.NextFrame; c.m_ResumeFrame = Time.frameCount + 1; }
					else { c.m_Wait = Coroutine.Wait.Coroutine; c.m_WaitCoroutine = other; }
				}
				else if (y is AsyncOperation)
				{
					AsyncOperation op = (AsyncOperation)y;
					c.m_Wait = Coroutine.Wait.Condition;
					c.m_Condition = () => op.isDone;
				}
				else if (y is WWW)
				{
					WWW w = (WWW)y;
					c.m_Wait = Coroutine.Wait.Condition;
					c.m_Condition = () => w.isDone;
				}
				else
				{
					c.m_Wait = Coroutine.Wait.NextFrame;
					c.m_ResumeFrame = Time.frameCount + 1;
				}
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in s_Coroutines.ToArray())
			{
				if (c.m_Done) continue;
				if (c.m_Owner.m_Destroyed) { Finish(c); continue; }
				bool ready;
				switch (c.m_Wait)
				{
					case Coroutine.Wait.EndOfFrame: ready = endOfFrame; break;
					case Coroutine.Wait.NextFrame: ready = !endOfFrame && Time.frameCount >= c.m_ResumeFrame; break;
					case Coroutine.Wait.Seconds: ready = !endOfFrame && Time.time >= c.m_ResumeTime; break;
					case Coroutine.Wait.Coroutine: ready = !endOfFrame && c.m_WaitCoroutine.m_Done; break;
					case Coroutine.Wait.Condition: ready = !endOfFrame && c.m_Condition(); break;
					default: ready = !endOfFrame; break;
				}
				if (ready) Advance(c);
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float t)
		{
			s_Destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, t)));
		}

		static void RunDestroys()
		{
			foreach (KeyValuePair<Object, float> d in s_Destroys.ToArray())
			{
				if (d.Value > Time.time + 1E-06f) continue;
				s_Destroys.Remove(d);
				DestroyNow(d.Key);
			}
		}

		internal static void DestroyNow(Object obj)
		{
			if (obj == null || obj.m_Destroyed || obj.m_DestroyPending) return;
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Collect(go, tree);
				foreach (GameObject g in tree) g.m_DestroyPending = true;
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray()) { c.m_DestroyPending = true; if (c is Behaviour) UpdateEnabledState((Behaviour)c); }
				foreach (GameObject g in tree)
					foreach (Component c in g.m_Components.ToArray()) EndComponent(c);
				if (go.transform.m_Parent != null) go.transform.m_Parent.m_Children.Remove(go.transform);
				foreach (GameObject g in tree) g.m_Destroyed = true;
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				if (comp is Transform)
				{
					Debug.LogError("Can't destroy Transform component of '" + comp.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
					return;
				}
				comp.m_DestroyPending = true;
				if (comp is Behaviour) UpdateEnabledState((Behaviour)comp);
				EndComponent(comp);
				if (comp.m_GameObject != null) comp.m_GameObject.m_Components.Remove(comp);
				return;
			}
			obj.m_Destroyed = true;
		}

		static void Collect(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.m_Children.ToArray()) Collect(t.m_GameObject, list);
		}

		static void EndComponent(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				StopCoroutines(mb);
				CancelInvoke(mb, null);
				if (mb.m_Awoken) CallLifecycle(mb, "OnDestroy");
				StopCoroutines(mb);
				CancelInvoke(mb, null);
			}
			c.m_Destroyed = true;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject;
			if (srcGo == null && original is Component) srcGo = ((Component)original).gameObject;
			if (srcGo == null) return original.CloneAsset();

			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			// The parent argument is not read: the copy's root is built without a parent, and its
			// position and rotation are set as local values; Unity's Instantiate with a parent
			// makes the copy a child of that parent.
			GameObject root = CloneTree(srcGo, null, map, pairs);
			root.name = srcGo.name + "(Clone)";
			if (place)
			{
				root.transform.localPosition = position;
				root.transform.localRotation = rotation;
			}
			else
			{
				root.transform.localPosition = srcGo.transform.position;
				root.transform.localRotation = srcGo.transform.rotation;
			}
			foreach (KeyValuePair<Component, Component> p in pairs) Serialization.CopyFields(p.Key, p.Value, map);
			if (root.activeInHierarchy) ActivationChanged(root, true);
			Object result;
			map.TryGetValue(original, out result);
			return result;
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name, src.m_ActiveSelf);
			dst.layer = src.layer;
			dst.tag = src.tag;
			dst.hideFlags = src.hideFlags;
			dst.transform.CopyLocal(src.transform);
			map[src] = dst;
			map[src.transform] = dst.transform;
			if (parent != null)
			{
				dst.transform.m_Parent = parent;
				parent.m_Children.Add(dst.transform);
			}
			foreach (Component c in src.m_Components)
			{
				if (c is Transform || c.m_Destroyed) continue;
				Component n = CreateComponent(c.GetType());
				n.m_GameObject = dst;
				if (c is Behaviour) ((Behaviour)n).m_Enabled = ((Behaviour)c).m_Enabled;
				dst.m_Components.Add(n);
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.m_Children)
				if (!child.m_Destroyed) CloneTree(child.m_GameObject, dst.transform, map, pairs);
			return dst;
		}

		// ---- scenes ----

		internal static AsyncOperation RequestSceneLoad(string name, int index)
		{
			AsyncOperation op = new AsyncOperation();
			s_SceneLoads.Add(new SceneLoad { name = name, index = index, op = op });
			return op;
		}

		static void RunSceneLoads()
		{
			foreach (SceneLoad l in s_SceneLoads.ToArray())
			{
				if (!l.op.allowSceneActivation)
				{
					l.op.m_Progress = 0.9f;
					continue;
				}
				s_SceneLoads.Remove(l);
				// Loading a scene here only destroys the root objects not marked
				// m_DontDestroyOnLoad and records the scene's name and index; no objects of the
				// new scene are created, whereas Unity builds the scene's objects.
				foreach (GameObject go in AllGameObjects())
					if (go.transform.m_Parent == null && !go.m_DontDestroyOnLoad) DestroyNow(go);
				Application.s_LoadedLevelName = l.name;
				if (l.index >= 0) Application.s_LoadedLevel = l.index;
				l.op.m_Progress = 1f;
				l.op.m_Done = true;
			}
		}

		// ---- the frame ----

		static void ForEachBehaviour(string method, bool onlyStarted)
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Destroyed || !b.isActiveAndEnabled) continue;
				if (onlyStarted && !b.m_Started) continue;
				MethodInfo m = FindMethod(b.GetType(), method, 0);
				if (m == null || m.GetParameters().Length != 0) continue;
				Call(b, m, null);
			}
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour b in s_Behaviours.ToArray())
			{
				if (b.m_Started || b.m_Destroyed || !b.isActiveAndEnabled) continue;
				b.m_Started = true;
				CallLifecycle(b, "Start");
			}
		}

		internal static void Frame(float deltaTime)
		{
			if (s_InFrame) throw new InvalidOperationException("EngineLoop.Step called from inside a frame");
			s_InFrame = true;
			try
			{
				Time.Advance(deltaTime);
				Application.DeliverThreadLogs();
				WWW.PollAll();
				RunStarts();
				// FixedUpdate runs exactly once per Frame call here, and OnGUI once below; Unity
				// runs FixedUpdate zero or more times per frame on its fixed time step, and OnGUI
				// once per GUI event, several times a frame.
				ForEachBehaviour("FixedUpdate", true);
				RunStarts();
				ForEachBehaviour("Update", true);
				RunInvokes();
				RunCoroutines(false);
				ForEachBehaviour("LateUpdate", true);
				ForEachBehaviour("OnGUI", true);
				RunCoroutines(true);
				RunDestroys();
				RunSceneLoads();
				s_Behaviours.RemoveAll(b => b.m_Destroyed);
				if (s_QuitRequested && !s_QuitHandled)
				{
					s_QuitHandled = true;
					foreach (MonoBehaviour b in s_Behaviours.ToArray())
						if (!b.m_Destroyed && b.isActiveAndEnabled) CallLifecycle(b, "OnApplicationQuit");
					PlayerPrefs.Save();
				}
			}
			finally
			{
				s_InFrame = false;
			}
		}

		internal static void Reset()
		{
			foreach (GameObject go in AllGameObjects())
				if (go.transform.m_Parent == null) DestroyNow(go);
			s_GameObjects.Clear();
			s_Behaviours.Clear();
			s_Coroutines.Clear();
			s_Invokes.Clear();
			s_Destroys.Clear();
			s_SceneLoads.Clear();
			s_QuitRequested = false;
			s_QuitHandled = false;
			Time.Reset();
			PlayerPrefs.ResetMemory();
			Application.ResetState();
			WWW.ResetAll();
			Resources.ResetState();
			GUILayout.ResetState();
		}
	}
}
