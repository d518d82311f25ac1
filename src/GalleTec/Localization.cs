global using Localization = GalleTec.Localization;

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GalleTec
{
	/// <summary>
	/// The game's text. Each sheet is a tab-separated text file in Resources/Localization/: the first row names the
	/// columns (Key, then one column a language such as en-US, or another column such as code), each further row is
	/// a key and its texts. A key with no text in the current language shows as the key itself.
	/// </summary>
	public static class Localization
	{
		#region Sheet names
		public static class Key
		{
			public const string Original = "Original";
			public const string ContentShop = "ContentShop";
			public const string EquipName = "EquipName";
			public const string EquipDesc = "EquipDesc";
			public const string CharName = "CharName";
			public const string Invite = "Invite";
			public const string GiftFriend = "GiftFriend";
		}
		#endregion

		const string LANGUAGE_PREFS_KEY = "Language";
		const string NO_LANGUAGE = "none";
		const string DEFAULT_LANGUAGE = "en-US";
		const string RESOURCE_FOLDER = "Localization/";

		class Sheet
		{
			public List<string> columns = new List<string>();
			public Dictionary<string, string[]> rows = new Dictionary<string, string[]>();
		}

		static string m_Language;
		static Dictionary<string, Sheet> m_Sheets = new Dictionary<string, Sheet>();

		#region Language
		/// <summary>
		/// The chosen language code (zh-TW, zh-CN, en-US, ko-KR, ja-JP), or "none" before one is chosen.
		/// </summary>
		public static string GetLanguage()
		{
			if (m_Language == null)
				m_Language = PlayerPrefs.GetString(LANGUAGE_PREFS_KEY, NO_LANGUAGE);
			return m_Language;
		}

		public static void SetLanguage(string language)
		{
			m_Language = language;
			PlayerPrefs.SetString(LANGUAGE_PREFS_KEY, language);
			PlayerPrefs.Save();
			LoadLanguage();
		}

		/// <summary>
		/// Drops the loaded sheets so they are read again for the current language.
		/// </summary>
		public static void LoadLanguage()
		{
			m_Sheets.Clear();
		}
		#endregion

		#region Strings
		/// <summary>
		/// The key's text in the current language, formatted with args when there are any.
		/// </summary>
		public static string GetString(string sheet, string key, params object[] args)
		{
			string text = GetStringWithLanguage(sheet, key, CurrentLanguage);
			if (args != null && args.Length > 0)
				return string.Format(text, args);
			return text;
		}

		/// <summary>
		/// The key's text in the given column; the key itself when the sheet, key or text is missing.
		/// </summary>
		public static string GetStringWithLanguage(string sheet, string key, string language)
		{
			if (key == null)
				return string.Empty;

			Sheet table = GetSheet(sheet);
			string[] row;
			if (table == null || !table.rows.TryGetValue(key, out row))
				return key;

			int column = table.columns.IndexOf(language);
			if (column < 0 || column >= row.Length || string.IsNullOrEmpty(row[column]))
				return key;
			return row[column];
		}

		/// <summary>
		/// Every key of the sheet with its text in the current language.
		/// </summary>
		public static Hashtable GetTabTable(string sheet)
		{
			Hashtable table = new Hashtable();
			Sheet data = GetSheet(sheet);
			if (data == null)
				return table;

			foreach (string key in data.rows.Keys)
				table[key] = GetStringWithLanguage(sheet, key, CurrentLanguage);
			return table;
		}

		public static void UpdateLabel(UILabel label, string sheet, string key)
		{
			label.text = GetString(sheet, key);
		}

		public static void UpdateLabels(UILabel[] labels, string sheet, string key)
		{
			string text = GetString(sheet, key);
			for (int i = 0; i < labels.Length; i++)
				labels[i].text = text;
		}
		#endregion

		#region Loading
		static string CurrentLanguage
		{
			get
			{
				string language = GetLanguage();
				return language == NO_LANGUAGE ? DEFAULT_LANGUAGE : language;
			}
		}

		static Sheet GetSheet(string name)
		{
			if (name == null)
				return null;

			Sheet sheet;
			if (m_Sheets.TryGetValue(name, out sheet))
				return sheet;

			sheet = null;
			TextAsset asset = Resources.Load<TextAsset>(RESOURCE_FOLDER + name);
			if (asset != null)
				sheet = Parse(asset.text);
			m_Sheets[name] = sheet;
			return sheet;
		}

		static Sheet Parse(string text)
		{
			Sheet sheet = new Sheet();
			string[] lines = text.Replace("\r\n", "\n").Split('\n');
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].Length == 0)
					continue;

				string[] cells = lines[i].Split('\t');
				if (sheet.columns.Count == 0)
				{
					sheet.columns.AddRange(cells);
					continue;
				}
				// Texts keep line breaks written as \n.
				for (int c = 1; c < cells.Length; c++)
					cells[c] = cells[c].Replace("\\n", "\n");
				sheet.rows[cells[0]] = cells;
			}
			return sheet;
		}
		#endregion
	}
}
