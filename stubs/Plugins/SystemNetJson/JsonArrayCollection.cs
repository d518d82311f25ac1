// Stands in for the System.Net.Json library's JsonArrayCollection: a JSON array.
using System.Collections.Generic;

namespace System.Net.Json
{
	public class JsonArrayCollection : JsonObject, IEnumerable<JsonObject>
	{
		readonly List<JsonObject> m_items = new List<JsonObject>();

		public JsonArrayCollection(string name) { Name = name; }

		public JsonObject this[int index] { get { return m_items[index]; } }
		public int Count { get { return m_items.Count; } }

		public void Add(JsonObject item) { m_items.Add(item); }

		public override object GetValue() { return m_items; }

		public IEnumerator<JsonObject> GetEnumerator() { return m_items.GetEnumerator(); }
		Collections.IEnumerator Collections.IEnumerable.GetEnumerator() { return m_items.GetEnumerator(); }
	}
}
