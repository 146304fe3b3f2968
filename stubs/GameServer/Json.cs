// Stands in for the game's server: a small JSON reader and writer for the server's messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace GameServer
{
	/// <summary>Objects are Dictionary&lt;string, object&gt;, arrays List&lt;object&gt;, numbers long or double.</summary>
	public static class Json
	{
		public static object Parse(string text)
		{
			int i = 0;
			object v = ReadValue(text, ref i);
			SkipWs(text, ref i);
			if (i != text.Length) throw new FormatException("trailing characters at " + i);
			return v;
		}

		public static string Write(object value)
		{
			StringBuilder sb = new StringBuilder();
			WriteValue(sb, value);
			return sb.ToString();
		}

		static void SkipWs(string s, ref int i)
		{
			while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
		}

		static object ReadValue(string s, ref int i)
		{
			SkipWs(s, ref i);
			if (i >= s.Length) throw new FormatException("unexpected end");
			char c = s[i];
			if (c == '{')
			{
				Dictionary<string, object> o = new Dictionary<string, object>();
				i++; SkipWs(s, ref i);
				if (s[i] == '}') { i++; return o; }
				while (true)
				{
					SkipWs(s, ref i);
					string k = ReadString(s, ref i);
					SkipWs(s, ref i);
					if (s[i++] != ':') throw new FormatException("':' expected at " + (i - 1));
					o[k] = ReadValue(s, ref i);
					SkipWs(s, ref i);
					if (s[i] == ',') { i++; continue; }
					if (s[i] == '}') { i++; return o; }
					throw new FormatException("',' or '}' expected at " + i);
				}
			}
			if (c == '[')
			{
				List<object> a = new List<object>();
				i++; SkipWs(s, ref i);
				if (s[i] == ']') { i++; return a; }
				while (true)
				{
					a.Add(ReadValue(s, ref i));
					SkipWs(s, ref i);
					if (s[i] == ',') { i++; continue; }
					if (s[i] == ']') { i++; return a; }
					throw new FormatException("',' or ']' expected at " + i);
				}
			}
			if (c == '"') return ReadString(s, ref i);
			if (s.Length - i >= 4 && string.CompareOrdinal(s, i, "true", 0, 4) == 0) { i += 4; return true; }
			if (s.Length - i >= 5 && string.CompareOrdinal(s, i, "false", 0, 5) == 0) { i += 5; return false; }
			if (s.Length - i >= 4 && string.CompareOrdinal(s, i, "null", 0, 4) == 0) { i += 4; return null; }
			int start = i;
			while (i < s.Length && "+-0123456789.eE".IndexOf(s[i]) >= 0) i++;
			string num = s.Substring(start, i - start);
			if (num.Length == 0) throw new FormatException("unexpected '" + c + "' at " + start);
			long l;
			if (long.TryParse(num, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out l)) return l;
			return double.Parse(num, NumberStyles.Float, CultureInfo.InvariantCulture);
		}

		static string ReadString(string s, ref int i)
		{
			if (s[i] != '"') throw new FormatException("string expected at " + i);
			i++;
			StringBuilder sb = new StringBuilder();
			while (true)
			{
				char c = s[i++];
				if (c == '"') return sb.ToString();
				if (c != '\\') { sb.Append(c); continue; }
				char e = s[i++];
				switch (e)
				{
					case 'b': sb.Append('\b'); break;
					case 'f': sb.Append('\f'); break;
					case 'n': sb.Append('\n'); break;
					case 'r': sb.Append('\r'); break;
					case 't': sb.Append('\t'); break;
					case 'u': sb.Append((char)int.Parse(s.Substring(i, 4), NumberStyles.HexNumber)); i += 4; break;
					default: sb.Append(e); break;
				}
			}
		}

		static void WriteValue(StringBuilder sb, object v)
		{
			switch (v)
			{
				case null: sb.Append("null"); return;
				case string str: WriteString(sb, str); return;
				case bool b: sb.Append(b ? "true" : "false"); return;
				case float f: sb.Append(((double)f).ToString("R", CultureInfo.InvariantCulture)); return;
				case double d: sb.Append(d.ToString("R", CultureInfo.InvariantCulture)); return;
				case IDictionary dict:
					sb.Append('{');
					bool first = true;
					foreach (DictionaryEntry e in dict)
					{
						if (!first) sb.Append(',');
						first = false;
						WriteString(sb, Convert.ToString(e.Key, CultureInfo.InvariantCulture));
						sb.Append(':');
						WriteValue(sb, e.Value);
					}
					sb.Append('}');
					return;
				case IEnumerable list:
					sb.Append('[');
					bool f1 = true;
					foreach (object o in list)
					{
						if (!f1) sb.Append(',');
						f1 = false;
						WriteValue(sb, o);
					}
					sb.Append(']');
					return;
				case IFormattable n: sb.Append(n.ToString(null, CultureInfo.InvariantCulture)); return;
				default: WriteString(sb, v.ToString()); return;
			}
		}

		static void WriteString(StringBuilder sb, string s)
		{
			sb.Append('"');
			foreach (char c in s)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < 0x20) sb.Append("\\u").Append(((int)c).ToString("x4"));
						else sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
