// Stands in for the System.Net.Json library's JsonObject: a named JSON value.
namespace System.Net.Json
{
	public abstract class JsonObject
	{
		public string Name { get; set; }

		public abstract object GetValue();
	}
}
