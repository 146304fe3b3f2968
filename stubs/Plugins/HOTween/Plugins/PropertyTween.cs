// Stands in for HOTween's Plugins: reads and writes one named field or property of a tween target and interpolates its value (float, int, Vector2/3/4, Color, Quaternion).
using System;
using System.Reflection;
using UnityEngine;

namespace Holoville.HOTween.Plugins
{
	internal class PropertyTween
	{
		readonly string mName;
		readonly object mValue;
		readonly bool mRelative;
		readonly bool mFrom;
		FieldInfo mField;
		PropertyInfo mProperty;
		Type mType;
		object mStart;
		object mEnd;
		bool mValid;

		// isFrom: the tween runs from the given value back to the current one.
		public PropertyTween(string name, object value, bool isRelative, bool isFrom)
		{
			mName = name;
			mValue = value;
			mRelative = isRelative;
			mFrom = isFrom;
		}

		// Finds the member on the target and takes its current value as the start. False (with a
		// warning) when the target has no such writable member or its type cannot be tweened.
		public bool Startup(object target)
		{
			mValid = false;
			for (Type t = target.GetType(); t != null && mField == null && mProperty == null; t = t.BaseType)
			{
				BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				PropertyInfo pi = t.GetProperty(mName, flags);
				if (pi != null && pi.CanRead && pi.CanWrite && pi.GetIndexParameters().Length == 0) mProperty = pi;
				else
				{
					FieldInfo fi = t.GetField(mName, flags);
					if (fi != null && !fi.IsInitOnly) mField = fi;
				}
			}
			if (mField == null && mProperty == null)
			{
				Debug.LogWarning("HOTween: " + target.GetType().Name + " has no field or property named " + mName + " to tween");
				return false;
			}
			mType = (mProperty != null) ? mProperty.PropertyType : mField.FieldType;
			object current = (mProperty != null) ? mProperty.GetValue(target, null) : mField.GetValue(target);
			// Whole numbers are interpolated as floats and rounded when written.
			if (mType == typeof(int)) current = (float)(int)current;
			object end;
			try
			{
				end = Target(current);
			}
			catch (Exception)
			{
				end = null;
			}
			if (end == null)
			{
				Debug.LogWarning("HOTween: cannot tween " + mName + " (" + mType.Name + ") to a " + (mValue == null ? "null" : mValue.GetType().Name));
				return false;
			}
			if (mFrom)
			{
				mStart = end;
				mEnd = current;
			}
			else
			{
				mStart = current;
				mEnd = end;
			}
			mValid = true;
			return true;
		}

		// Sets the member to the value at progress e (0 = start, 1 = end; easing may go beyond).
		public void Apply(object target, float e)
		{
			if (!mValid) return;
			object v = Interpolate(e);
			if (mProperty != null) mProperty.SetValue(target, v, null);
			else mField.SetValue(target, v);
		}

		object Target(object current)
		{
			if (mType == typeof(float))
			{
				float v = Convert.ToSingle(mValue);
				return mRelative ? (float)current + v : v;
			}
			if (mType == typeof(int))
			{
				float v = Convert.ToSingle(mValue);
				return mRelative ? (float)current + v : v;
			}
			if (mType == typeof(Vector2))
			{
				Vector4 v = ToVector4(mValue);
				Vector2 c = (Vector2)current;
				return mRelative ? new Vector2(c.x + v.x, c.y + v.y) : new Vector2(v.x, v.y);
			}
			if (mType == typeof(Vector3))
			{
				Vector4 v = ToVector4(mValue);
				Vector3 c = (Vector3)current;
				return mRelative ? new Vector3(c.x + v.x, c.y + v.y, c.z + v.z) : new Vector3(v.x, v.y, v.z);
			}
			if (mType == typeof(Vector4))
			{
				Vector4 v = ToVector4(mValue);
				Vector4 c = (Vector4)current;
				return mRelative ? new Vector4(c.x + v.x, c.y + v.y, c.z + v.z, c.w + v.w) : v;
			}
			if (mType == typeof(Color))
			{
				Color v = (Color)mValue;
				Color c = (Color)current;
				return mRelative ? new Color(c.r + v.r, c.g + v.g, c.b + v.b, c.a + v.a) : v;
			}
			if (mType == typeof(Quaternion))
			{
				// A Vector3 end value is Euler angles. Relative angles of a To tween stay angles, so
				// that turns of 180 degrees or more are turned through rather than taken the short way.
				Quaternion c = (Quaternion)current;
				if (mValue is Quaternion)
				{
					Quaternion q = (Quaternion)mValue;
					return mRelative ? c * q : q;
				}
				Vector4 v = ToVector4(mValue);
				Vector3 angles = new Vector3(v.x, v.y, v.z);
				if (!mRelative) return Quaternion.Euler(angles);
				if (mFrom) return c * Quaternion.Euler(angles);
				return angles;
			}
			return null;
		}

		object Interpolate(float e)
		{
			if (mType == typeof(float)) return Lerp((float)mStart, (float)mEnd, e);
			if (mType == typeof(int)) return (int)Math.Round(Lerp((float)mStart, (float)mEnd, e));
			if (mType == typeof(Vector2))
			{
				Vector2 a = (Vector2)mStart, b = (Vector2)mEnd;
				return new Vector2(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e));
			}
			if (mType == typeof(Vector3))
			{
				Vector3 a = (Vector3)mStart, b = (Vector3)mEnd;
				return new Vector3(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e));
			}
			if (mType == typeof(Vector4))
			{
				Vector4 a = (Vector4)mStart, b = (Vector4)mEnd;
				return new Vector4(Lerp(a.x, b.x, e), Lerp(a.y, b.y, e), Lerp(a.z, b.z, e), Lerp(a.w, b.w, e));
			}
			if (mType == typeof(Color))
			{
				Color a = (Color)mStart, b = (Color)mEnd;
				return new Color(Lerp(a.r, b.r, e), Lerp(a.g, b.g, e), Lerp(a.b, b.b, e), Lerp(a.a, b.a, e));
			}
			if (mType == typeof(Quaternion))
			{
				Quaternion a = (Quaternion)mStart;
				if (mEnd is Quaternion) return Quaternion.Slerp(a, (Quaternion)mEnd, e);
				// Relative Euler angles: the share reached so far is turned onto the start rotation.
				Vector3 angles = (Vector3)mEnd;
				return a * Quaternion.Euler(new Vector3(angles.x * e, angles.y * e, angles.z * e));
			}
			return mStart;
		}

		static float Lerp(float a, float b, float t)
		{
			return a + (b - a) * t;
		}

		static Vector4 ToVector4(object value)
		{
			if (value is Vector4) return (Vector4)value;
			if (value is Vector3) { Vector3 v = (Vector3)value; return new Vector4(v.x, v.y, v.z, 0f); }
			if (value is Vector2) { Vector2 v = (Vector2)value; return new Vector4(v.x, v.y, 0f, 0f); }
			throw new InvalidCastException();
		}
	}
}
