// The maker's older JSON reader: objects as Hashtable, arrays as ArrayList, over MiniJSON's parser.
using System.Collections;
using System.Collections.Generic;

namespace GalleTec
{
	public static class MiniJSON
	{
		/// <summary>Decodes JSON text; null when the text is not JSON.</summary>
		public static object jsonDecode(string json)
		{
			if (string.IsNullOrEmpty(json))
				return null;
			return ToHashtables(global::MiniJSON.Json.Deserialize(json));
		}

		private static object ToHashtables(object value)
		{
			Dictionary<string, object> dict = value as Dictionary<string, object>;
			if (dict != null)
			{
				Hashtable table = new Hashtable();
				foreach (KeyValuePair<string, object> pair in dict)
					table[pair.Key] = ToHashtables(pair.Value);
				return table;
			}
			List<object> list = value as List<object>;
			if (list != null)
			{
				ArrayList array = new ArrayList();
				foreach (object item in list)
					array.Add(ToHashtables(item));
				return array;
			}
			return value;
		}
	}
}
