// Stands in for the System.Net.Json library's JsonObjectCollection: a JSON object, its members looked up by name.
using System.Collections.Generic;

namespace System.Net.Json
{
	public class JsonObjectCollection : JsonObject, IEnumerable<JsonObject>
	{
		readonly List<JsonObject> m_items = new List<JsonObject>();

		public JsonObjectCollection(string name) { Name = name; }

		public JsonObject this[string name] { get { return m_items.Find(item => item.Name == name); } }
		public int Count { get { return m_items.Count; } }

		public void Add(JsonObject item) { m_items.Add(item); }

		public override object GetValue() { return m_items; }

		public IEnumerator<JsonObject> GetEnumerator() { return m_items.GetEnumerator(); }
		Collections.IEnumerator Collections.IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
	}
}
