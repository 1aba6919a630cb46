/*
 * Gives the text for a key from a key=value table named after the system language, read once on
 * first use; a missing table or key gives the key itself back.
 */
using System.Collections.Generic;
using UnityEngine;

public static class Localizator {
	static Dictionary<string, string> strings;

	public static string GetString(string key){
		if(strings == null)
			Load();
		string text;
		return strings.TryGetValue(key, out text) ? text : key;
	}

	static void Load(){
		strings = new Dictionary<string, string>();
		TextAsset table = (TextAsset)Resources.Load("Localization/" + Application.systemLanguage);
		if(table == null)
			return;
		foreach(string line in table.text.Split('\n')){
			int i = line.IndexOf('=');
			if(i > 0)
				strings[line.Substring(0, i)] = line.Substring(i + 1).Trim();
		}
	}
}
