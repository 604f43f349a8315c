// Stand-in for NGUI's Localization (the NGUI plug-in is not part of this project): a dictionary read
// from a text asset of `key = value` lines (`//` comments, `\n` in a value is a line break). Setting
// `language` to another language loads Resources/Localization/<language>. Get answers the key itself
// when it is missing.
using System.Collections.Generic;
using UnityEngine;

public static class Localization {
	static Dictionary<string, string> mDictionary = new Dictionary<string, string>();
	static string mLanguage;

	public static string language {
		get { return mLanguage; }
		set {
			if (mLanguage == value) {
				return;
			}
			TextAsset asset = Resources.Load("Localization/" + value, typeof(TextAsset)) as TextAsset;
			if (asset != null) {
				Load(asset);
			}
			mLanguage = value;
		}
	}

	public static void Load(TextAsset asset) {
		Dictionary<string, string> dict = new Dictionary<string, string>();
		foreach (string raw in asset.text.Split('\n')) {
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (eq <= 0 || line.StartsWith("//")) {
				continue;
			}
			dict[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim().Replace("\\n", "\n");
		}
		mDictionary = dict;
		mLanguage = asset.name;
	}

	public static string Get(string key) {
		string val;
		return key != null && mDictionary.TryGetValue(key, out val) ? val : key;
	}
}
