/*
 * Loads per-language text tables from Resources and looks strings up by key. The chosen language
 * is kept under the PlayerPrefs key "eng" as a bool string. Texts parses the matching file into a
 * GameTexts table and caches it until setLan flips the language and clears the cache. A missing or
 * empty file falls back to the English file.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public static class GameLanguage
{
	private static bool language = getLan();//true: tieng anh, false:vietnam
	private static string path = "Language/";
	private static GameTexts _texts = null;
	
	/// <summary>
	/// The flag is stored through bool's ToString, "True" or "False", which getLan reads back with
	/// bool.Parse.
	/// </summary>
	public static void setLan()
	{
		if(language)
		{
			language = false;
		}else
		{
			language = true;
		}
		PlayerPrefs.SetString("eng",language+"");
		_texts = null;
	}

	public static bool getLan()
	{
		// With no stored choice the flag defaults to English, although Texts then uses the device
		// language instead.
		if(!PlayerPrefs.HasKey("eng"))
		{
			return true;
		}else
		{
			return bool.Parse(PlayerPrefs.GetString("eng"));
		}
	}
	public static GameLanguage.GameTexts Texts
	{
		get
		{
			if(_texts == null) {
				// Loaded from the chosen language, else the device language, and cached until setLan.
				_texts = loadLanguage(PlayerPrefs.HasKey("eng") ? (getLan() ? SystemLanguage.English : SystemLanguage.Vietnamese) : Application.systemLanguage);
			}
			return _texts;
		}
	}
	//get string from text
	//key
	public static string getText(string nameID)
	{
		return Texts.getText(nameID);
	}
	private static GameLanguage.GameTexts loadLanguage(SystemLanguage language)
	{
		string file = loadLanguageFile(language);
		if(file==null || file.Length == 0) {
			file = loadLanguageFile(SystemLanguage.English);
		}
		return new GameLanguage.GameTexts(file);
	}

	private static string loadLanguageFile(SystemLanguage language)
	{
		//path : Resouce/lang cai file txt
		TextAsset textAsset = Resources.Load(path + ((int)language).ToString(), typeof(TextAsset)) as TextAsset;
		if(textAsset != null) {
			return textAsset.text;
		}
		textAsset = (TextAsset)Resources.Load(path + language.ToString().ToLower(), typeof(TextAsset));
		if(textAsset != null) {
			return textAsset.text;
		}
		textAsset = (TextAsset)Resources.Load(path + language.ToString(), typeof(TextAsset));
		if(textAsset != null) {
			return textAsset.text;
		}
		// An empty result makes loadLanguage switch to the English file.
		return string.Empty;
	}
	public class GameTexts
	{
		public string version;
		[SerializeField]
		public GameText[] texts;
		/// <summary>
		/// Each line is "name|text": fields after the second are ignored, lines with an empty name
		/// or text are dropped, and a literal backslash-n becomes a newline. Fonts stay null.
		/// </summary>
		public GameTexts(string fileContent)
		{
			List<GameText> tempText = new List<GameText>();

			string [] lines = fileContent.Replace("\r\n", "\n").Split('\n');
			foreach(string line in lines) 
			{
				if(line.Length > 0) {
					string [] field = line.Split('|');
					if(field.Length >= 2) {
						string name = field[0];
						string text = field[1];

						if(name.Length > 0 && text.Length > 0) {
							text = text.Replace("\\n", "\n");
							tempText.Add(new GameText(null,name, text));
						}
					}
				}
			}
			texts = tempText.ToArray();
		}
		//lay Text theo nameID
		public string getText(string nameID)
		{
			// Matching is case-insensitive and linear, so among duplicate keys the first line
			// wins; an unknown key logs an error and returns an empty string.
			if(nameID == string.Empty || nameID.Length == 0) {
				return string.Empty;
			} 
			foreach(GameText text in this.texts) {
				if(text.name.ToLower().Equals(nameID.ToLower())) {
					return text.text;
				}
			}
			Debug.LogError("Error text at nameID=" + nameID);
			return string.Empty;
		}
		//lay font theo nameID
		public string getFont(string nameID)
		{
			// Entries built by the constructor have a null font, so a found key returns null here.
			foreach(GameText text in this.texts) {
				if(text.name.ToLower().Equals(nameID.ToLower())) {
					return text.font;
				}
			}
			Debug.LogError("Error FONT at nameID=" + nameID);
			return string.Empty;
		}
	}

	[System.Serializable]
	public class GameText
	{
		[SerializeField]
		public string font;
		[SerializeField]
		public string name;
		[SerializeField]
		public string text;
		public GameText(string font, string name, string text)
		{
			this.font = font;
			this.name = name;
			this.text = text;
		}
	}
}
