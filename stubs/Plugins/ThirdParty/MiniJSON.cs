// Stands in for the MiniJSON plug-in (class MiniJSON: jsonDecode/jsonEncode over Hashtable, ArrayList, string, double, bool, null).
using System;
using System.Collections;
using System.Globalization;
using System.Text;

/// <summary>
/// Decoding is a recursive descent over one text index held by a Parser. ParseValue skips white
/// space and picks a parser from the next character: an object, an array, a string, a literal word
/// or a number. The object and array parsers call ParseValue again for each member, and any false
/// result travels back up so jsonDecode gives null. Text left over after the value also gives null.
/// A number is read as the longest run of digits, signs, dots and e/E, and double.TryParse alone
/// decides whether it is valid, so "1-2" fails. Encoding recurses through WriteValue, which checks
/// strings before IEnumerable so a string is not written as an array of characters. It checks
/// IDictionary before IEnumerable so a dictionary becomes an object. A NaN or infinite float or
/// double is written as null.
/// </summary>
public class MiniJSON
{
	/// <summary>
	/// Parses JSON text: objects become Hashtable, arrays ArrayList, numbers double, strings string,
	/// true/false bool and null null. Returns null when the text is null, empty or malformed.
	/// </summary>
	public static object jsonDecode(string json)
	{
		if (json == null)
		{
			return null;
		}

		Parser parser = new Parser(json);
		object value;
		if (!parser.ParseValue(out value))
		{
			return null;
		}
		parser.SkipWhite();
		if (!parser.AtEnd)
		{
			return null;
		}
		return value;
	}

	/// <summary>
	/// Writes JSON text: IDictionary as an object (keys as text), IList and other IEnumerable as
	/// an array, strings with escapes, numbers in invariant culture, bool, null. Any other value is
	/// written as the string of its ToString().
	/// </summary>
	public static string jsonEncode(object json)
	{
		StringBuilder builder = new StringBuilder();
		WriteValue(json, builder);
		return builder.ToString();
	}

	private static void WriteValue(object value, StringBuilder builder)
	{
		if (value == null)
		{
			builder.Append("null");
		}
		else if (value is string)
		{
			WriteString((string)value, builder);
		}
		else if (value is bool)
		{
			builder.Append((bool)value ? "true" : "false");
		}
		else if (value is char)
		{
			WriteString(value.ToString(), builder);
		}
		else if (value is double)
		{
			WriteDouble((double)value, builder);
		}
		else if (value is float)
		{
			float f = (float)value;
			if (float.IsNaN(f) || float.IsInfinity(f))
			{
				builder.Append("null");
			}
			else
			{
				builder.Append(f.ToString("R", CultureInfo.InvariantCulture));
			}
		}
		else if (value is decimal)
		{
			builder.Append(((decimal)value).ToString(CultureInfo.InvariantCulture));
		}
		else if (value is int || value is long || value is short || value is sbyte
			|| value is uint || value is ulong || value is ushort || value is byte)
		{
			builder.Append(((IFormattable)value).ToString(null, CultureInfo.InvariantCulture));
		}
		else if (value is IDictionary)
		{
			WriteObject((IDictionary)value, builder);
		}
		else if (value is IEnumerable)
		{
			WriteArray((IEnumerable)value, builder);
		}
		else
		{
			WriteString(value.ToString(), builder);
		}
	}

	private static void WriteDouble(double d, StringBuilder builder)
	{
		if (double.IsNaN(d) || double.IsInfinity(d))
		{
			builder.Append("null");
			return;
		}
		builder.Append(d.ToString("R", CultureInfo.InvariantCulture));
	}

	private static void WriteObject(IDictionary dictionary, StringBuilder builder)
	{
		builder.Append('{');
		bool first = true;
		foreach (DictionaryEntry entry in dictionary)
		{
			if (!first)
			{
				builder.Append(',');
			}
			first = false;
			WriteString(entry.Key.ToString(), builder);
			builder.Append(':');
			WriteValue(entry.Value, builder);
		}
		builder.Append('}');
	}

	private static void WriteArray(IEnumerable list, StringBuilder builder)
	{
		builder.Append('[');
		bool first = true;
		foreach (object item in list)
		{
			if (!first)
			{
				builder.Append(',');
			}
			first = false;
			WriteValue(item, builder);
		}
		builder.Append(']');
	}

	private static void WriteString(string text, StringBuilder builder)
	{
		builder.Append('"');
		foreach (char c in text)
		{
			switch (c)
			{
				case '"': builder.Append("\\\""); break;
				case '\\': builder.Append("\\\\"); break;
				case '\b': builder.Append("\\b"); break;
				case '\f': builder.Append("\\f"); break;
				case '\n': builder.Append("\\n"); break;
				case '\r': builder.Append("\\r"); break;
				case '\t': builder.Append("\\t"); break;
				default:
					if (c < ' ')
					{
						builder.Append("\\u");
						builder.Append(((int)c).ToString("x4", CultureInfo.InvariantCulture));
					}
					else
					{
						builder.Append(c);
					}
					break;
			}
		}
		builder.Append('"');
	}

	private class Parser
	{
		private readonly string m_text;
		private int m_index;

		public Parser(string text)
		{
			m_text = text;
			m_index = 0;
		}

		public bool AtEnd
		{
			get { return m_index >= m_text.Length; }
		}

		public void SkipWhite()
		{
			while (m_index < m_text.Length && char.IsWhiteSpace(m_text[m_index]))
			{
				m_index++;
			}
		}

		public bool ParseValue(out object value)
		{
			value = null;
			SkipWhite();
			if (AtEnd)
			{
				return false;
			}

			char c = m_text[m_index];
			switch (c)
			{
				case '{':
					return ParseObject(out value);
				case '[':
					return ParseArray(out value);
				case '"':
					string s;
					if (!ParseString(out s))
					{
						return false;
					}
					value = s;
					return true;
				case 't':
					return ParseWord("true", true, out value);
				case 'f':
					return ParseWord("false", false, out value);
				case 'n':
					return ParseWord("null", null, out value);
				default:
					if (c == '-' || (c >= '0' && c <= '9'))
					{
						return ParseNumber(out value);
					}
					return false;
			}
		}

		private bool ParseWord(string word, object result, out object value)
		{
			value = null;
			if (string.CompareOrdinal(m_text, m_index, word, 0, word.Length) != 0)
			{
				return false;
			}
			m_index += word.Length;
			value = result;
			return true;
		}

		private bool ParseNumber(out object value)
		{
			value = null;
			int start = m_index;
			while (m_index < m_text.Length && "0123456789+-.eE".IndexOf(m_text[m_index]) >= 0)
			{
				m_index++;
			}
			double number;
			if (!double.TryParse(m_text.Substring(start, m_index - start), NumberStyles.Float, CultureInfo.InvariantCulture, out number))
			{
				return false;
			}
			value = number;
			return true;
		}

		private bool ParseString(out string value)
		{
			value = null;
			// Skips the opening quote.
			m_index++;
			StringBuilder builder = new StringBuilder();
			while (m_index < m_text.Length)
			{
				char c = m_text[m_index++];
				if (c == '"')
				{
					value = builder.ToString();
					return true;
				}
				if (c != '\\')
				{
					builder.Append(c);
					continue;
				}
				if (m_index >= m_text.Length)
				{
					return false;
				}
				char escape = m_text[m_index++];
				switch (escape)
				{
					case '"': builder.Append('"'); break;
					case '\\': builder.Append('\\'); break;
					case '/': builder.Append('/'); break;
					case 'b': builder.Append('\b'); break;
					case 'f': builder.Append('\f'); break;
					case 'n': builder.Append('\n'); break;
					case 'r': builder.Append('\r'); break;
					case 't': builder.Append('\t'); break;
					case 'u':
						int code;
						if (m_index + 4 > m_text.Length
							|| !int.TryParse(m_text.Substring(m_index, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
						{
							return false;
						}
						builder.Append((char)code);
						m_index += 4;
						break;
					default:
						return false;
				}
			}
			// The closing quote is missing.
			return false;
		}

		private bool ParseObject(out object value)
		{
			value = null;
			Hashtable table = new Hashtable();
			// Skips '{'.
			m_index++;
			SkipWhite();
			if (m_index < m_text.Length && m_text[m_index] == '}')
			{
				m_index++;
				value = table;
				return true;
			}

			while (true)
			{
				SkipWhite();
				if (AtEnd || m_text[m_index] != '"')
				{
					return false;
				}
				string key;
				if (!ParseString(out key))
				{
					return false;
				}
				SkipWhite();
				if (AtEnd || m_text[m_index] != ':')
				{
					return false;
				}
				m_index++;
				object item;
				if (!ParseValue(out item))
				{
					return false;
				}
				// A repeated key keeps the last value.
				table[key] = item;

				SkipWhite();
				if (AtEnd)
				{
					return false;
				}
				char c = m_text[m_index++];
				if (c == '}')
				{
					value = table;
					return true;
				}
				if (c != ',')
				{
					return false;
				}
			}
		}

		private bool ParseArray(out object value)
		{
			value = null;
			ArrayList list = new ArrayList();
			// Skips '['.
			m_index++;
			SkipWhite();
			if (m_index < m_text.Length && m_text[m_index] == ']')
			{
				m_index++;
				value = list;
				return true;
			}

			while (true)
			{
				object item;
				if (!ParseValue(out item))
				{
					return false;
				}
				list.Add(item);

				SkipWhite();
				if (AtEnd)
				{
					return false;
				}
				char c = m_text[m_index++];
				if (c == ']')
				{
					value = list;
					return true;
				}
				if (c != ',')
				{
					return false;
				}
			}
		}
	}
}
