/*
 * Persists lists of string dictionaries in local storage as a base64-encoded SimpleJSON document,
 * and maps EMission lists to and from that form under the key mission. Saving turns each mission
 * into a dictionary of ToString values, places the dictionaries in an array under the storage key
 * name, encodes it, and writes it through StStorageLocal. Loading reads the key and, when it is
 * empty, first fills it from a Resources text asset of key:value pairs. Each entry is then parsed
 * back into an EMission, so every field key must be present.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using SimpleJSON;
using System;

/*
 * File format csv example into Resource/Text/NhanVien.txt 
 * HoTen:<name>,Tuổi:<age>
 */
public class SaveGetJsonDataFromLocalStorege{

	public SaveGetJsonDataFromLocalStorege(){
	}

	public static void SaveListEMissionToLocalStorege(List<EMission> _list){
		List<Dictionary<string, string>> data = new List<Dictionary<string, string>> ();
		for (var i = 0; i < _list.Count; i++) {
			Dictionary<string, string> _temp = new Dictionary<string, string> ();
			// Keys here must match the ones GetListEMissionFromLocalStorege reads; description,
			// name and sign must be non-null because ToString is called on them.
			_temp.Add ("accomplished", _list [i].accomplished.ToString());
			_temp.Add ("currentValue", _list [i].currentValue.ToString());
			_temp.Add ("description", _list [i].description.ToString());
			_temp.Add ("loop", _list [i].loop.ToString());
			_temp.Add ("name", _list [i].name.ToString());
			_temp.Add ("received", _list [i].received.ToString());
			_temp.Add ("reward", _list [i].reward.ToString());
			_temp.Add ("sign", _list [i].sign.ToString());
			_temp.Add ("targetValuer", _list [i].targetValuer.ToString());
			_temp.Add ("index", _list [i].index.ToString());
			_temp.Add ("use", _list [i].use.ToString());
			_temp.Add ("rewardAdd", _list [i].rewardAdd.ToString());
			_temp.Add ("targetValuerAdd", _list [i].targetValuerAdd.ToString());
			_temp.Add ("targetMax", _list [i].targetMax.ToString());
			_temp.Add ("targetValuerStart", _list [i].targetValuerStart.ToString());
			_temp.Add ("rewardStart", _list [i].rewardStart.ToString());
			data.Add (_temp);
		}
		SaveListToLocalStorege ("mission", data);
	}

	public static List<EMission> GetListEMissionFromLocalStorege(){
		List<Dictionary<string, string>> data = GetListFromLocalStorege ("mission");
		List<EMission> _list = new List<EMission> ();
		for (var i = 0; i < data.Count; i++) {
			EMission _temp = new EMission ();
			// Each key is looked up directly, so an entry that lacks any of the sixteen fields
			// throws KeyNotFoundException; a seed text file therefore needs all sixteen keys in
			// parseable form.
			_temp.accomplished = bool.Parse(data [i] ["accomplished"]);
			_temp.currentValue = float.Parse (data [i] ["currentValue"]);
			_temp.description = (data [i] ["description"]);
			_temp.loop = bool.Parse(data [i] ["loop"]);
			_temp.name = (data [i] ["name"]);
			_temp.received = bool.Parse(data [i] ["received"]);
			_temp.reward = int.Parse(data [i] ["reward"]);
			_temp.sign = (data [i] ["sign"]);
			_temp.targetValuer = float.Parse (data [i] ["targetValuer"]);
			_temp.use = bool.Parse(data [i] ["use"]);
			_temp.index = int.Parse (data [i] ["index"]);
			_temp.targetValuerAdd = float.Parse (data [i] ["targetValuerAdd"]);
			_temp.rewardAdd = int.Parse(data [i] ["rewardAdd"]);
			_temp.targetMax = float.Parse (data [i] ["targetMax"]);
			_temp.targetValuerStart = int.Parse(data [i] ["targetValuerStart"]);
			_temp.rewardStart = int.Parse(data [i] ["rewardStart"]);
			_list.Add (_temp);
		}
		return _list;
	}

	/// <summary>
	/// Shows the expected shape: two dictionaries with the same keys saved under one storage key.
	/// </summary>
	public static void ExampleSaveListToLocalStorege(){
		List<Dictionary<string, string>> data = new List<Dictionary<string, string>> ();
		Dictionary<string, string> _temp = new Dictionary<string, string> ();
		_temp.Add ("HoTen", "Thu Ha");
		_temp.Add ("Tuổi", "26");
		Dictionary<string, string> _temp2 = new Dictionary<string, string> ();
		_temp2.Add ("HoTen", "Bao Chau");
		_temp2.Add ("Tuổi", "25");
		data.Add (_temp);
		data.Add (_temp2);
		SaveListToLocalStorege ("NhanVien", data);
	}

	public static void SaveListToLocalStorege(string filename , List<Dictionary<string, string>> data){
		// Builds {filename: [{key: value, ...}, ...]}, relying on SimpleJSON to create the missing
		// array and entries when job[filename][i][key] is assigned.
		JSONClass job = new JSONClass ();
		for (var i = 0; i < data.Count; i++) {
			foreach(string key in data[i].Keys){
				job [filename] [i] [key] = data [i] [key];
			}
		}
		string base64 = job.SaveToBase64 ();
		StStorageLocal.put (filename, base64);
	}

	/*
	 * Example get list Dictionary<string, string>
	 */
	public static void ExampleGetListFromLocalStorege(){
		List<Dictionary<string, string>> data = SaveGetJsonDataFromLocalStorege.GetListFromLocalStorege ("NhanVien");
	}

	/// <summary>
	/// When storage is empty for filename and isLoadFile is true, it reads Resources/Text/filename
	/// and saves it, so the asset is read only once. With isLoadFile false it returns null rather
	/// than an empty list, and if the asset also fails the result is an empty list.
	/// </summary>
	public static List<Dictionary<string, string>> GetListFromLocalStorege(string filename, bool isLoadFile =true){
		List<Dictionary<string, string>> data = new List<Dictionary<string, string>> ();
		string stext = StStorageLocal.get (filename);
		if (string.IsNullOrEmpty (stext)) {
			if (isLoadFile) {
				List<Dictionary<string, string>> sdata = SaveGetJsonDataFromLocalStorege.LoadFileTxt (filename);
				if (sdata != null)
					SaveListToLocalStorege (filename, sdata);
				stext = StStorageLocal.get (filename);

			} else {
				return null;
			}

		}

		if (!string.IsNullOrEmpty (stext)) {
			var data_json = JSONNode.LoadFromBase64 (stext);
			for (var i = 0; i < data_json[filename].Count; i++) {
				// Values are read back by position j, pairing the j-th key with the j-th value in
				// the order SimpleJSON keeps the entries.
				ArrayList _key = GetKeys((JSONClass)data_json [filename] [i]);
				Dictionary<string, string> item = new Dictionary<string, string> ();
				for (var j = 0; j < _key.Count; j++) {
					string _value = data_json [filename] [i] [j];
					item.Add (_key [j] + string.Empty, _value);
				}
				data.Add (item);
			}
		}

		return data;
	}

	public static ArrayList GetKeys(JSONClass _data){
		ArrayList _key = new ArrayList ();
		foreach(KeyValuePair<string,JSONNode> key in _data){
			_key.Add (key.Key);
		}
		return _key;
	}
	/// <summary>
	/// Expects CRLF-separated lines, each holding comma-separated key:value pairs, e.g. a:1,b:2
	/// gives {a:1, b:2}. A value containing ':' keeps only its first segment. A pair without ':',
	/// including a blank line, or a repeated key throws, as does a missing asset; any exception
	/// writes the message to the console and returns null.
	/// </summary>
	public static List<Dictionary<string, string>> LoadFileTxt(string path){
		try{
			List<Dictionary<string, string>> data = new List<Dictionary<string, string>>();
			TextAsset textAsset = Resources.Load ("Text/" + path) as TextAsset;
			string[] dataText = textAsset.text.Split (new string[]{"\r\n"},System.StringSplitOptions.None);
			foreach (String text in dataText) {
				Dictionary<string, string> _data_dic = new Dictionary<string, string>();
				string[] csvs = text.Split (',');
				for (var i = 0; i < csvs.Length; i++) {
					string[] csv = csvs [i].Split (':');
					_data_dic.Add (csv[0], csv[1]);
				}
				data.Add (_data_dic);
			}
			return data;
		}catch(Exception e){
			Console.WriteLine("{0}\n", e.Message);
			return null;
		}
	}
}
