// Stands in for the AppsFlyer attribution SDK (class AppsFlyer): its settings go nowhere, it tracks and sends nothing.
using System.Collections.Generic;

public class AppsFlyer
{
	public static void setAppsFlyerKey(string key)
	{
	}

	public static void setAppID(string appId)
	{
	}

	public static void init(string devKey)
	{
	}

	/// <summary>Names the object that would receive conversion data; none ever arrives here.</summary>
	public static void loadConversionData(string callbackObject)
	{
	}

	public static void setGCMProjectNumber(string projectNumber)
	{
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
