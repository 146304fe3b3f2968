// Stands in for NGUI's EventDelegate: a (target, method name) pair that calls that method on the target.
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;
using UnityEngine;

public class EventDelegate
{
	MonoBehaviour mTarget;
	string mMethodName;

	public EventDelegate(MonoBehaviour target, string methodName)
	{
		mTarget = target;
		mMethodName = methodName;
	}

	// Calls the method (public or not, without parameters) on the target, unless the target was destroyed.
	bool Execute()
	{
		if (mTarget == null || string.IsNullOrEmpty(mMethodName)) return false;
		for (System.Type t = mTarget.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo mi = t.GetMethod(mMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
			if (mi != null)
			{
				try
				{
					mi.Invoke(mTarget, null);
				}
				catch (TargetInvocationException e)
				{
					ExceptionDispatchInfo.Capture(e.InnerException).Throw();
				}
				return true;
			}
		}
		Debug.LogError("EventDelegate: " + mTarget.GetType() + " has no method " + mMethodName + "()");
		return false;
	}

	// Forgets the target and method, so the delegate does nothing any more.
	public void Clear()
	{
		mTarget = null;
		mMethodName = null;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		// A delegate may change the list while it runs, so a copy is walked.
		EventDelegate[] copy = list.ToArray();
		for (int i = 0; i < copy.Length; ++i)
		{
			if (copy[i] != null) copy[i].Execute();
		}
	}
}
