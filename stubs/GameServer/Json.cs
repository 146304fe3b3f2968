// Stands in for the game's server: the server's messages read and written with System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace GameServer
{
	/// <summary>Objects are Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
	public static class Json
	{
		public static object Parse(string text)
		{
			using (JsonDocument document = JsonDocument.Parse(text)) return Read(document.RootElement);
		}

		public static string Write(object value)
		{
			return JsonSerializer.Serialize(value);
		}

		static object Read(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object: return e.EnumerateObject().ToDictionary(p => p.Name, p => Read(p.Value));
				case JsonValueKind.Array: return e.EnumerateArray().Select(Read).ToList();
				case JsonValueKind.String: return e.GetString();
				case JsonValueKind.Number: long l; return e.TryGetInt64(out l) ? l : (object)e.GetDouble();
				case JsonValueKind.True: return true;
				case JsonValueKind.False: return false;
				default: return null;
			}
		}
	}
}
