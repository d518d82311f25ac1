// Stands in for the MiniJSON plug-in (MiniJSON.Json): parsing is handed on to System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace MiniJSON
{
	public static class Json
	{
		// Objects as Dictionary<string, object>, arrays as List<object>, whole numbers as long, others as double; null on bad input.
		public static object Deserialize(string json)
		{
			if (json == null)
				return null;
			try
			{
				using (JsonDocument doc = JsonDocument.Parse(json))
					return ToObject(doc.RootElement);
			}
			catch (JsonException)
			{
				return null;
			}
		}

		static object ToObject(JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					Dictionary<string, object> dict = new Dictionary<string, object>();
					foreach (JsonProperty p in e.EnumerateObject())
						dict[p.Name] = ToObject(p.Value);
					return dict;
				case JsonValueKind.Array:
					List<object> list = new List<object>();
					foreach (JsonElement item in e.EnumerateArray())
						list.Add(ToObject(item));
					return list;
				case JsonValueKind.String:
					return e.GetString();
				case JsonValueKind.Number:
					long l;
					string raw = e.GetRawText();
					// Numbers with 'e' or 'E', or too big for a long, become a double here;
					// MiniJSON checks only for '.', so there "1e3" gives 0.
					if (raw.IndexOfAny(new[] { '.', 'e', 'E' }) < 0 && e.TryGetInt64(out l))
						return l;
					return e.GetDouble();
				case JsonValueKind.True:
					return true;
				case JsonValueKind.False:
					return false;
				default:
					return null;
			}
		}

		public static string Serialize(object obj)
		{
			StringBuilder sb = new StringBuilder();
			SerializeValue(obj, sb);
			return sb.ToString();
		}

		static void SerializeValue(object value, StringBuilder sb)
		{
			// An enum is written as its number here, where MiniJSON writes its name as a string.
			if (value == null)
				sb.Append("null");
			else if (value is string s)
				SerializeString(s, sb);
			else if (value is bool b)
				sb.Append(b ? "true" : "false");
			else if (value is IDictionary dict)
			{
				bool first = true;
				sb.Append('{');
				foreach (DictionaryEntry entry in dict)
				{
					if (!first)
						sb.Append(',');
					SerializeString(entry.Key.ToString(), sb);
					sb.Append(':');
					SerializeValue(entry.Value, sb);
					first = false;
				}
				sb.Append('}');
			}
			else if (value is IList list)
			{
				bool first = true;
				sb.Append('[');
				foreach (object item in list)
				{
					if (!first)
						sb.Append(',');
					SerializeValue(item, sb);
					first = false;
				}
				sb.Append(']');
			}
			else if (value is char c)
				SerializeString(c.ToString(), sb);
			else if (value is Enum)
				sb.Append(Convert.ToInt64(value, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
			else if (value is float f)
				sb.Append(f.ToString("R", CultureInfo.InvariantCulture));
			else if (value is double d)
				sb.Append(d.ToString("R", CultureInfo.InvariantCulture));
			else if (value is int || value is uint || value is long || value is sbyte || value is byte
				|| value is short || value is ushort || value is ulong || value is decimal)
				sb.Append(Convert.ToString(value, CultureInfo.InvariantCulture));
			else
				SerializeString(value.ToString(), sb);
		}

		static void SerializeString(string str, StringBuilder sb)
		{
			sb.Append('"');
			foreach (char c in str)
			{
				switch (c)
				{
					case '"': sb.Append("\\\""); break;
					case '\\': sb.Append("\\\\"); break;
					case '\b': sb.Append("\\b"); break;
					case '\f': sb.Append("\\f"); break;
					case '\n': sb.Append("\\n"); break;
					case '\r': sb.Append("\\r"); break;
					case '\t': sb.Append("\\t"); break;
					default:
						if (c < ' ')
							sb.Append("\\u").Append(((int)c).ToString("x4"));
						else
							sb.Append(c);
						break;
				}
			}
			sb.Append('"');
		}
	}
}
