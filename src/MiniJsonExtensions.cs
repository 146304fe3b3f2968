/// <summary>
/// Wraps MiniJSON to encode a Hashtable or string dictionary as JSON and to decode a JSON string,
/// returning null when the decoded value is not the requested ArrayList or Hashtable.
/// </summary>
public static class MiniJsonExtensions
{
	public static string toJson(this System.Collections.Hashtable obj)
	{
		return MiniJSON.jsonEncode(obj);
	}

	public static string toJson(this System.Collections.Generic.Dictionary<string, string> obj)
	{
		return MiniJSON.jsonEncode(obj);
	}

	public static System.Collections.ArrayList arrayListFromJson(this string json)
	{
		return MiniJSON.jsonDecode(json) as System.Collections.ArrayList;
	}

	public static System.Collections.Hashtable hashtableFromJson(this string json)
	{
		return MiniJSON.jsonDecode(json) as System.Collections.Hashtable;
	}
}
