// Stand-in for the Unity engine: the field copy that Instantiate does (serialized fields: public or
// [SerializeField]; references into the copied tree point to the copies).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Serialization
	{
		const int MaxDepth = 7;
		static readonly Dictionary<Type, FieldInfo[]> s_Fields = new Dictionary<Type, FieldInfo[]>();
		static readonly Assembly s_EngineAssembly = typeof(Object).Assembly;

		internal static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			foreach (FieldInfo f in FieldsOf(from.GetType()))
				f.SetValue(to, CopyValue(f.GetValue(from), map, 0));
		}

		// The fields that a copy carries: for the engine's own components every field of theirs; for
		// scripts the serialized ones.
		static FieldInfo[] FieldsOf(Type type)
		{
			FieldInfo[] result;
			lock (s_Fields)
				if (s_Fields.TryGetValue(type, out result)) return result;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object); t = t.BaseType)
			{
				bool engine = t.Assembly == s_EngineAssembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsLiteral) continue;
					if (engine || IsSerialized(f)) list.Add(f);
				}
			}
			result = list.ToArray();
			lock (s_Fields) s_Fields[type] = result;
			return result;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializableType(f.FieldType, 0);
		}

		static bool IsSerializableType(Type t, int depth)
		{
			if (depth > 2) return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			// Nested one-dimensional arrays and lists, such as int[][] or List<int[]>, count as
			// serializable here, unlike in Unity, which serializes no nested containers.
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), depth + 1);
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0], depth + 1);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsValueType && t.Assembly == s_EngineAssembly) return true;
			return HasSerializable(t);
		}

		static bool HasSerializable(Type t) { return t.IsDefined(typeof(SerializableAttribute), false); }

		static object CopyValue(object value, Dictionary<Object, Object> map, int depth)
		{
			// A null stays null in this copy, while Unity's serializer gives a null field of a
			// [Serializable] class type a new instance.
			if (value == null) return null;
			if (value is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)value, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t == typeof(decimal)) return value;
			if (t.IsArray)
			{
				Array src = (Array)value;
				if (src.Rank != 1) return value;
				Array dst = Array.CreateInstance(t.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), map, depth + 1), i);
				return dst;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList src = (IList)value;
				IList dst = (IList)Activator.CreateInstance(t);
				foreach (object item in src) dst.Add(CopyValue(item, map, depth + 1));
				return dst;
			}
			if (t.IsValueType) return value;
			if (depth >= MaxDepth || !HasSerializable(t)) return value;
			object copy;
			try { copy = Activator.CreateInstance(t, true); }
			catch (MissingMethodException) { copy = RuntimeHelpers.GetUninitializedObject(t); }
			for (Type bt = t; bt != null && bt != typeof(object); bt = bt.BaseType)
				foreach (FieldInfo f in bt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsLiteral) continue;
					if (IsSerialized(f)) f.SetValue(copy, CopyValue(f.GetValue(value), map, depth + 1));
				}
			return copy;
		}
	}
}
