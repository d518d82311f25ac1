// Stands in for the System.Net.Json library's JsonTextParser: parses JSON text (handed on to System.Text.Json) into JsonObject trees.
using System.Text.Json;

namespace System.Net.Json
{
	public class JsonTextParser
	{
		public JsonObject Parse(string text)
		{
			using (JsonDocument doc = JsonDocument.Parse(text))
				return Convert(null, doc.RootElement);
		}

		static JsonObject Convert(string name, JsonElement e)
		{
			switch (e.ValueKind)
			{
				case JsonValueKind.Object:
					JsonObjectCollection obj = new JsonObjectCollection(name);
					foreach (JsonProperty p in e.EnumerateObject())
						obj.Add(Convert(p.Name, p.Value));
					return obj;
				case JsonValueKind.Array:
					JsonArrayCollection arr = new JsonArrayCollection(name);
					foreach (JsonElement item in e.EnumerateArray())
						arr.Add(Convert(null, item));
					return arr;
				case JsonValueKind.Number:
					return new JsonNumericValue(name, e.GetDouble());
				case JsonValueKind.True:
				case JsonValueKind.False:
					return new JsonBooleanValue(name, e.GetBoolean());
				case JsonValueKind.String:
					return new JsonStringValue(name, e.GetString());
				default:
					return new JsonStringValue(name, null);
			}
		}
	}
}
