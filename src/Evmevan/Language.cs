using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

namespace Evmevan
{
	public enum LanguageCode
	{
		English,
		ChineseTraditional,
		Japanese
	}

	/// <summary>
	/// The game's strings. Each sheet is a file under Resources/Localization/ that gives every key
	/// its text in each language; a key without a text in the current language shows as itself.
	/// </summary>
	public static class Language
	{
		private static readonly string[] Sheets = { "Game", "Master", "Achievement", "Artifact" };
		private static readonly Dictionary<string, Dictionary<string, Dictionary<string, string>>> loaded = new Dictionary<string, Dictionary<string, Dictionary<string, string>>>();

		public static LanguageCode CurrentLanguage()
		{
			return GameSave.Language;
		}

		/// <summary>
		/// Looks the key up in every sheet, in order.
		/// </summary>
		public static string Get(string key)
		{
			foreach (string sheet in Sheets)
			{
				string text;
				if (TryGet(key, sheet, out text))
				{
					return text;
				}
			}
			return key;
		}

		public static string Get(string key, string sheet)
		{
			string text;
			return TryGet(key, sheet, out text) ? text : key;
		}

		private static bool TryGet(string key, string sheet, out string text)
		{
			Dictionary<string, Dictionary<string, string>> texts;
			if (!loaded.TryGetValue(sheet, out texts))
			{
				TextAsset file = Resources.Load<TextAsset>("Localization/" + sheet);
				texts = file == null ? new Dictionary<string, Dictionary<string, string>>() : JsonConvert.DeserializeObject<Dictionary<string, Dictionary<string, string>>>(file.text);
				loaded[sheet] = texts;
			}
			Dictionary<string, string> languages;
			text = null;
			return key != null && texts.TryGetValue(key, out languages) && languages.TryGetValue(CurrentLanguage().ToString(), out text);
		}
	}
}
