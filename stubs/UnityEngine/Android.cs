// Stand-in for the Unity engine: the Java bridge (AndroidJavaClass/AndroidJavaObject). There is no Java
// machine here: objects name what they stand for and calls reach nothing.
using System;

namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		readonly string m_Name;

		internal AndroidJavaObject(string name) { m_Name = name; }

		public override string ToString() { return m_Name; }

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (typeof(AndroidJavaObject).IsAssignableFrom(typeof(FieldType)))
				return (FieldType)(object)new AndroidJavaObject(m_Name + "." + fieldName);
			return default(FieldType);
		}

		public void CallStatic(string methodName, params object[] args) { }

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) : base(className) { }
	}
}
