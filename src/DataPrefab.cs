/*
 * Keeps player settings, scores, coins, item prices and daily data in static fields backed by
 * StStorageLocal under fixed string keys. Each SaveX writes both its field and storage, while each
 * GetX only reads storage and returns a built-in default when the key is missing or empty.
 * loadDataAll copies those Get results into the fields at startup. The plain properties change
 * only the fields, so a value set through them is lost on restart unless the matching Save is
 * called. Values are stored as ToString text and read back with int.Parse or bool.Parse, so stored
 * text that does not parse throws.
 */
using UnityEngine;
using System;

public class DataPrefab {

	private static int _bestScore;
	private static int _totalCoin;
	private static int _curentScore;
	private static int _curentCoin;
	private static bool _music = true;
	private static bool _sound = true;
	private static bool _showIcon = true;
	/// <summary>
	/// Starts at 1, but GetStypeGame returns 2 when nothing is stored, so after loadDataAll an
	/// unset style reads 2.
	/// </summary>
	private static int _stypeGame = 1;
	private static bool _tutorial = true;
	/// <summary>
	/// These initial prices hold only until loadDataAll, which replaces them with stored values or
	/// the Get defaults.
	/// </summary>
	private static int _undo = 150;
	private static int _hammerPrice = 200;
	private static int _delPrice = 100;
	private static int _colorChange = 1000;
	/// <summary>
	/// No initializer; after loadDataAll it is the stored value or 600 when unset.
	/// </summary>
	private static int _mission;
	private static int _coinMission = 0;
	/// <summary>
	/// Holds default(DateTimeOffset) until getDateTime or setDateTime runs.
	/// </summary>
	private static DateTimeOffset _timeSubmit ;
	private static int _dailyCount;
	/// <summary>
	/// Three comma-separated values kept as one string and stored verbatim under the key Combo.
	/// </summary>
	private static string _hexaCombo ="0,0,0";
	public static int countFix;
	public static int isBanner;

	/// <summary>
	/// Loads every persisted value into its field; the current score and coin are session-only and
	/// are not read here. getDateTime fills _timeSubmit as a side effect rather than returning a
	/// value.
	/// </summary>
	public static void loadDataAll(){
		_bestScore = GetBesScore();
		_totalCoin = GetTotalCoin();
		_music = GetMusic();
		_sound = GetSound();
		_stypeGame = GetStypeGame();
		_showIcon = GetShowIcon();
		_tutorial = GetTutorial ();
		_mission = GetMission ();
		_coinMission = GetCoinMission ();
		_hexaCombo = GetComboHexa ();

		_dailyCount = GetDailyCount ();
		getDateTime ();
		_undo = GetUndoPrice ();
		_colorChange = GetColorChangePrice();
		_hammerPrice = GetHammerPrice();
		_delPrice = GetDelPrice();

	}

	/// <summary>
	/// Zeroes the session score and coin and writes the four prices through their Save methods, so
	/// fields and storage agree afterwards.
	/// </summary>
	public static void reStartDataAll(){
		_curentCoin = 0;
		_curentScore = 0;

		SaveHammerPrice (200);
		SaveColorChangePrice (400);
		SaveUndoPrice (150);
		SaveDelPrice (100);
	}

	public static void setDateTime(DateTime date){
		// Stores six comma-separated parts but builds _timeSubmit from year, month and day only,
		// at midnight UTC, so the time of day is kept in storage but dropped in memory.
		var text = date.ToString ("yyyy,MM,dd,HH,mm,ss");
		string[] words = text.Split(',');
		_timeSubmit = new DateTimeOffset (int.Parse(words[0]),int.Parse(words[1]),int.Parse(words[2]), 0, 0, 0, TimeSpan.Zero);

		StStorageLocal.put ("DateTime", text);

	}

	public static void getDateTime(){ 
		// A missing key comes back as the empty string, because PlayerPrefs.GetString defaults to
		// it and StStorageLocal.get returns empty text as is; that selects a fixed built-in
		// fallback time. Otherwise only the first three parts are used, at midnight UTC.
		string csv = StStorageLocal.get ("DateTime");

		if (csv != string.Empty) {
			string[] words = csv.Split (',');
			_timeSubmit = new DateTimeOffset (int.Parse (words [0]), int.Parse (words [1]), int.Parse (words [2]), 0, 0, 0, TimeSpan.Zero);
		} else {
			_timeSubmit = new DateTimeOffset (2017, 5, 12, 10, 40, 27, TimeSpan.Zero);

		}
	}

	public static void SaveStypeGame(int value){
		_stypeGame = value;
		StStorageLocal.put ("StypeGame",value.ToString());
	}

	public static int GetStypeGame(){
		string csv_data = StStorageLocal.get ("StypeGame");
		if (string.IsNullOrEmpty (csv_data)) {
			return 2;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveDailyCount(int value){
		_dailyCount = value;
		StStorageLocal.put ("dailyCount",value.ToString());
	}

	public static int GetDailyCount(){
		string csv_data = StStorageLocal.get ("dailyCount");
		if (string.IsNullOrEmpty (csv_data)) {
			// A count that was never saved reads -1 rather than 0.
			return -1;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveShowIcon(bool value){
		_showIcon = value;
		StStorageLocal.put ("ShowIcon",value.ToString());
	}

	public static bool GetShowIcon(){
		string csv_data = StStorageLocal.get ("ShowIcon");
		if (string.IsNullOrEmpty (csv_data)) {
			return true;
		} 

		// bool.Parse accepts the True or False text that bool.ToString writes in SaveShowIcon;
		// Music, Sound and Tutorial follow the same pattern.
		return bool.Parse(csv_data);
	}

	public static void SaveBestScore(int value){
		_bestScore = value;
		StStorageLocal.put ("BestScore",value.ToString());
	}

	public static int GetBesScore(){
		string csv_data = StStorageLocal.get ("BestScore");
		if (string.IsNullOrEmpty (csv_data)) {
			return 0;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveTotalCoin(int value){
		_totalCoin = value;
		StStorageLocal.put ("TotalCoin",value.ToString());
	}

	public static int GetTotalCoin(){
		string csv_data = StStorageLocal.get ("TotalCoin");
		if (string.IsNullOrEmpty (csv_data)) {
			return 0;
		} 

		return int.Parse(csv_data);
	}

	public static void SaveMusic(bool value){
		_music = value;
		StStorageLocal.put ("Music",value.ToString());
	}

	public static bool GetMusic(){
		string csv_data = StStorageLocal.get ("Music");
		if (string.IsNullOrEmpty (csv_data)) {
			return true;
		} 
		return bool.Parse(csv_data);
	}

	public static void SaveSound(bool value){
		_sound = value;
		StStorageLocal.put ("Sound",value.ToString());
	}

	public static bool GetSound(){
		string csv_data = StStorageLocal.get ("Sound");
		if (string.IsNullOrEmpty (csv_data)) {
			return true;
		} 
		return bool.Parse(csv_data);
	}

	public static void SaveTutorial(bool value){
		_tutorial = value;
		StStorageLocal.put ("Tutorial",value.ToString());
	}

	public static bool GetTutorial(){
		string csv_data = StStorageLocal.get ("Tutorial");
		if (string.IsNullOrEmpty (csv_data)) {
			return true;
		} 
		return bool.Parse(csv_data);
	}

	public static void SaveMission(int value){
		_mission = value;
		StStorageLocal.put ("Mission",value.ToString());
	}

	public static int GetMission(){
		string csv_data = StStorageLocal.get ("Mission");
		if (string.IsNullOrEmpty (csv_data)) {
			return 600;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveCoinMission(int value){
		_coinMission = value;
		StStorageLocal.put ("CoinMission",value.ToString());
	}

	public static int GetCoinMission(){
		string csv_data = StStorageLocal.get ("CoinMission");
		if (string.IsNullOrEmpty (csv_data)) {
			return 0;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveUndoPrice(int value){
		_undo = value;
		StStorageLocal.put ("Undo",value.ToString());
	}

	public static int GetUndoPrice(){
		string csv_data = StStorageLocal.get ("Undo");
		if (string.IsNullOrEmpty (csv_data)) {
			return 150;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveColorChangePrice(int value){
		_colorChange = value;
		StStorageLocal.put ("colorChange",value.ToString());
	}

	public static int GetColorChangePrice(){
		string csv_data = StStorageLocal.get ("colorChange");
		if (string.IsNullOrEmpty (csv_data)) {
			return 1000;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveHammerPrice(int value){
		_hammerPrice = value;
		StStorageLocal.put ("hammerPrice",value.ToString());
	}

	public static int GetHammerPrice(){
		string csv_data = StStorageLocal.get ("hammerPrice");
		if (string.IsNullOrEmpty (csv_data)) {
			return 200;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveDelPrice(int value){
		_delPrice = value;
		StStorageLocal.put ("DelPrice",value.ToString());
	}

	public static int GetDelPrice(){
		string csv_data = StStorageLocal.get ("DelPrice");
		if (string.IsNullOrEmpty (csv_data)) {
			return 100;
		} 
		return int.Parse(csv_data);
	}

	public static void SaveComboHexa(string value){
		_hexaCombo = value;
		// Stores the string as given, with no parsing or checks on its shape.
		StStorageLocal.put ("Combo",value);
	}

	public static string GetComboHexa(){
		string csv_data = StStorageLocal.get ("Combo");
		if (string.IsNullOrEmpty (csv_data)) {
			return "0,0,0";
		} 
		return csv_data;
	}

	/// <summary>
	/// This property and the ones below change only the in-memory field; nothing is written to
	/// storage.
	/// </summary>
	public static int BestScore {
		get {
			return _bestScore;
		}
		set {
			_bestScore = value;
		}
	}

	public static int TotalCoin {
		get {
			return _totalCoin;
		}
		set {
			_totalCoin = value;
		}
	}

	/// <summary>
	/// The current score and coin have no storage key and no Save method; reStartDataAll sets both
	/// to zero.
	/// </summary>
	public static int CurentScore {
		get {
			return _curentScore;
		}
		set {
			_curentScore = value;
		}
	}

	public static int CurentCoin {
		get {
			return _curentCoin;
		}
		set {
			_curentCoin = value;
		}
	}

	public static bool Music {
		get {
			return _music;
		}
		set {
			_music = value;
		}
	}

	public static bool Sound {
		get {
			return _sound;
		}
		set {
			_sound = value;
		}
	}

	public static bool ShowIcon {
		get {
			return _showIcon;
		}
		set {
			_showIcon = value;
		}
	}

	public static int StypeGame {
		get {
			return _stypeGame;
		}
		set {
			_stypeGame = value;
		}
	}

	public static bool Tutorial {
		get {
			return _tutorial;
		}
		set {
			_tutorial = value;
		}
	}

	public static int Undo {
		get {
			return _undo;
		}
		set {
			_undo = value;
		}
	}

	public static int HammerPrice {
		get {
			return _hammerPrice;
		}
		set {
			_hammerPrice = value;
		}
	}

	public static int DelPrice {
		get {
			return _delPrice;
		}
		set {
			_delPrice = value;
		}
	}

	public static int ColorChange {
		get {
			return _colorChange;
		}
		set {
			_colorChange = value;
		}
	}

	public static int Mission {
		get {
			return _mission;
		}
		set {
			_mission = value;
		}
	}

	public static int CoinMisson {
		get {
			return _coinMission;
		}
		set {
			_coinMission = value;
		}
	}

	/// <summary>
	/// Setting the time here skips storage; only setDateTime persists a new time.
	/// </summary>
	public static DateTimeOffset TimeSubmit {
		get {
			return _timeSubmit;
		}
		set {
			_timeSubmit = value;
		}
	}

	public static int DailyCount {
		get {
			return _dailyCount;
		}
		set {
			_dailyCount = value;
		}
	}

	public static string HexaCombo {
		get {
			return _hexaCombo;
		}
		set {
			_hexaCombo = value;
		}
	}
}
