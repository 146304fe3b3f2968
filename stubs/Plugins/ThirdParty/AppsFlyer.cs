// Stands in for the AppsFlyer attribution SDK (class AppsFlyer): keeps its settings, tracks and sends nothing.
using System.Collections.Generic;

public class AppsFlyer
{
	private static string s_devKey;
	private static string s_appId;
	private static string s_gcmProjectNumber;
	private static string s_callbackObjectName;

	public static void setAppsFlyerKey(string key)
	{
		s_devKey = key;
	}

	public static void setAppID(string appId)
	{
		s_appId = appId;
	}

	public static void init(string devKey)
	{
		s_devKey = devKey;
	}

	/// <summary>Names the object that would receive conversion data; none ever arrives here.</summary>
	public static void loadConversionData(string callbackObject)
	{
		s_callbackObjectName = callbackObject;
	}

	public static void setGCMProjectNumber(string projectNumber)
	{
		s_gcmProjectNumber = projectNumber;
	}

	/// <summary>Asks for conversion data; there is no attribution service here, so none is delivered.</summary>
	public static void getConversionData()
	{
	}

	/// <summary>Not sent anywhere.</summary>
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
	}
}
