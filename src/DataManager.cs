/*
 * Holds mission state in static fields shared by the whole game: a base list read from local
 * storage, a play list of copies made from it, and the mission being worked on. loadData must run
 * first to fill the base list, and reset then clears progress on each base mission and rebuilds
 * the play list. Edits made during a level go to the copies, while the base list keeps the stored
 * values. changeMission raises target and reward on matching base missions, and RessetMission and
 * setMissionAt write the base list back through SaveGetJsonDataFromLocalStorege.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager
{
	
	/// <summary>
	/// Persistent mission list, replaced as a whole by loadData or the ListEMission setter, so any
	/// reference held elsewhere no longer tracks it after a reload.
	/// </summary>
	private static List<EMission> _base_listEMission = new List<EMission>();
	/// <summary>
	/// Per-level copies built by ConvertFromListEMissionToEMissionTemp; changing these objects
	/// leaves the base list untouched.
	/// </summary>
	private static List<EMission> _at_list_play = new List<EMission>();

	/// <summary>
	/// Set from outside through EMissionWork; changeMission reads its sign, so it must be set
	/// before that call.
	/// </summary>
	private static EMission _emission_work = null;
	
	public static int TotalDays = 1;

	/// <summary>
	/// Indexed palette where entries 1 to 6 are opaque and the first and last are faint tints;
	/// listColorText keeps the same RGB per index with alpha lowered to about 0.59, so both arrays
	/// must keep the same length and order.
	/// </summary>
	public static Color[] listColor = {
		new Color(0, 0, 0, 0.15f),                    //xám
		new Color(0.07843137f, 0.6313726f, 0.7215686f, 1),    //xanh nhạt
		new Color(0.1372549f, 0.6039216f, 0.2352941f, 1),    //xanh đậm
		new Color(0.9960784f, 0.7960784f, 0.1333333f, 1),    //vàng
		new Color(0.8f, 0.1647059f, 0.2078431f, 1),           //đỏ
		new Color(0.6627451f, 0.2117647f, 0.6862745f, 1),    // tím
		new Color(0.8901961f, 0.5058824f, 0.1294118f, 1),     // cam
		new Color(1, 1, 1, 0.08f)                           //trắng
	};

	public static Color[] listColorText = {
		new Color(0, 0, 0, 0.15f),                    //xám
		new Color(0.07843137f, 0.6313726f, 0.7215686f, 0.5882353f),    //xanh nhạt
		new Color(0.1372549f, 0.6039216f, 0.2352941f, 0.5882353f),    //xanh đậm
		new Color(0.9960784f, 0.7960784f, 0.1333333f, 0.5882353f),    //vàng
		new Color(0.8f, 0.1647059f, 0.2078431f, 0.5882353f),           //đỏ
		new Color(0.6627451f, 0.2117647f, 0.6862745f, 0.5882353f),    // tím
		new Color(0.8901961f, 0.5058824f, 0.1294118f, 0.5882353f),     // cam
		new Color(1, 1, 1, 0.08f)                           //trắng
	};

	public static bool isEffect = false;
	public static int countStartEffect = 0;
	public static int lastPlacedSlot = 1;
	public static bool openColorMobile;
	public static int colorChangeSlot;

	public static void loadData()
	{
		// Replaces the base list only; the play list and working mission are not rebuilt here, so
		// reset is needed before a level reads ListEMissionAt.
		_base_listEMission = SaveGetJsonDataFromLocalStorege.GetListEMissionFromLocalStorege();
	}

	public static void reset()
	{
		// Clears the working mission, then restores each base mission's target and reward from its
		// Start values, e.g. a target raised to 30 goes back to a targetValuerStart of 10;
		// currentValue, use and received are left as they are and nothing is saved.
		_emission_work = null;
		for (int i =0; i < _base_listEMission.Count; i++) {

			_base_listEMission[i].accomplished = false;
			_base_listEMission[i].targetValuer = _base_listEMission[i].targetValuerStart;
			_base_listEMission[i].reward = _base_listEMission[i].rewardStart;
		}
		// chuyen data sang base data play
		ConvertFromListEMissionToEMissionTemp();
	}

	// changeMission when play mission
	public static void changeMission()
	{
		// Steps every base mission whose sign equals the working mission's sign, not just the
		// first; with targetValuer 10, targetValuerAdd 5, reward 20 and rewardAdd 10, one call
		// gives 15 and 30. Changes stay in memory until a later save.
		for (int i =0; i < _base_listEMission.Count; i++) {
			if(_base_listEMission[i].sign == _emission_work.sign)
			{
				_base_listEMission[i].targetValuer += _base_listEMission[i].targetValuerAdd;
				_base_listEMission[i].reward += _base_listEMission[i].rewardAdd;
			}
				
		}

	}

	// chuyen data sang base data play
	public static void ConvertFromListEMissionToEMissionTemp()
	{
		// Builds a new list each call, copying field by field; targetValuerAdd, rewardAdd and
		// targetMax are not copied, so on play copies they hold the type default of zero.
		_at_list_play = new List<EMission>();
		for (int i = 0; i < _base_listEMission.Count; i++) {
			EMission _temp = new EMission();
			_temp.accomplished = _base_listEMission[i].accomplished;
			_temp.currentValue = _base_listEMission[i].currentValue;
			_temp.description = _base_listEMission[i].description;
			_temp.index = _base_listEMission[i].index;
			_temp.loop = _base_listEMission[i].loop;
			_temp.name = _base_listEMission[i].name;
			_temp.received = _base_listEMission[i].received;
			_temp.reward = _base_listEMission[i].reward;
			_temp.sign = _base_listEMission[i].sign;
			_temp.targetValuer = _base_listEMission[i].targetValuer;
			_temp.use = _base_listEMission[i].use;
			_temp.targetValuerStart = _base_listEMission[i].targetValuerStart;
			_temp.rewardStart = _base_listEMission[i].rewardStart;
			_at_list_play.Add(_temp);
		}

	}

	/// <summary>
	/// Returns a detached copy of play entry i, so changes to the result do not reach the play
	/// list; an index outside the play list throws ArgumentOutOfRangeException.
	/// </summary>
	public static EMission ConvertEMissionToEMissionAt(int i)
	{
		EMission _temp = new EMission();
		_temp.accomplished = _at_list_play[i].accomplished;
		_temp.currentValue = _at_list_play[i].currentValue;
		_temp.description = _at_list_play[i].description;
		_temp.index = _at_list_play[i].index;
		_temp.loop = _at_list_play[i].loop;
		_temp.name = _at_list_play[i].name;
		_temp.received = _at_list_play[i].received;
		_temp.reward = _at_list_play[i].reward;
		_temp.sign = _at_list_play[i].sign;
		_temp.targetValuer = _at_list_play[i].targetValuer;
		_temp.use = _at_list_play[i].use;
		_temp.targetValuerStart = _at_list_play[i].targetValuerStart;
		_temp.rewardStart = _at_list_play[i].rewardStart;
		return _temp;
	}

	public static void RessetMission()
	{
		// Clears progress, completion and the use flag on each base mission, keeps received, and
		// saves the whole list at once.
		for( int i = 0 ;i<_base_listEMission.Count;i++) 
		{
			_base_listEMission[i].currentValue = 0;
			_base_listEMission[i].accomplished = false;
			_base_listEMission[i].use = false;
		}
		SaveGetJsonDataFromLocalStorege.SaveListEMissionToLocalStorege(_base_listEMission);
	}
	public static void setMissionAt(int _index) 
	{
		
		// _index is a position in the base list, not the mission's own index field; only progress
		// and completion are reset before the whole list is saved.
		_base_listEMission[_index].currentValue = 0;
		_base_listEMission[_index].accomplished = false;
		
		SaveGetJsonDataFromLocalStorege.SaveListEMissionToLocalStorege(_base_listEMission);
	}

	public static List<EMission> ListEMission{
		get{ return _base_listEMission; }
		set{ _base_listEMission = value; }
	}

	// dùng khi play level
	public static List<EMission> ListEMissionAt{
		// Empty until reset or ConvertFromListEMissionToEMissionTemp has run after loading.
		get{ return _at_list_play; }
		set{ _at_list_play = value; }
	}

	public static EMission EMissionWork{
		get{ return _emission_work; }
		set{ _emission_work = value; }
	}

}
