// Stands in for the System.Net.Json library's JsonNumericValue: a JSON number.
namespace System.Net.Json
{
	public class JsonNumericValue : JsonObject
	{
		public JsonNumericValue(string name, double value) { Name = name; Value = value; }

		public double Value { get; set; }

		public override object GetValue() { return Value; }
	}
}
