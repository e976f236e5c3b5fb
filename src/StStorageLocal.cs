/*
 * Wraps PlayerPrefs so each value goes through Security.Encrypt before storing and
 * Security.Decrypt after reading, saving to disk on every put.
 */
using UnityEngine;

public class StStorageLocal {

	public StStorageLocal(){

	}

	public static void put(string key,string text){
		PlayerPrefs.SetString (key,Security.Encrypt(text));
		PlayerPrefs.Save ();
	}

	public static string get(string key){

		// A missing key gives the empty string, which is returned without decryption.
		string text = PlayerPrefs.GetString (key);
		if (!string.IsNullOrEmpty (text)) {
			return Security.Decrypt (text);
		}
		return text;
	}

	public static bool exist(string key){
		return PlayerPrefs.HasKey (key);
	}

}
