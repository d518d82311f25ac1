// Stands in for the System.Net.Json library's JsonStringValue: a JSON string (or null).
namespace System.Net.Json
{
	public class JsonStringValue : JsonObject
	{
		public JsonStringValue(string name, string value) { Name = name; Value = value; }

		public string Value { get; set; }

		public override object GetValue() { return Value; }
	}
}
