// Stands in for the System.Net.Json library's JsonBooleanValue: a JSON true/false.
namespace System.Net.Json
{
	public class JsonBooleanValue : JsonObject
	{
		public JsonBooleanValue(string name, bool value) { Name = name; Value = value; }

		public bool Value { get; set; }

		public override object GetValue() { return Value; }
	}
}
