/*
 * Runs one board of a puzzle game: pieces are dealt into slots, the player places them on grid
 * cells, and any six-cell node whose cells all match the placed color is cleared, scored and
 * counted toward the current mission. Game flow is driven by four static events that the button
 * handlers raise and that this component subscribes to while enabled. Pieces are created at the
 * spawn point gridPos[0] and slid into slots 1 to 3 by MoveToPosition, which reparents them only
 * when the move ends. setCenterTrianle records the last placement so undo can rebuild it. After
 * each random deal, waiCheckOverGame tests every waiting piece against the free cells. A tutorial
 * mode replaces dealing with fixed boards.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Linq;
using System;

public class GameController : MonoBehaviour {
	public delegate void voidHandler ();
	/// <summary>
	/// Static, so UI and other scripts can raise or subscribe without a reference; this component
	/// adds its handlers in OnEnable and removes them in OnDisable.
	/// </summary>
	public static event voidHandler onStartGame;
	public static event voidHandler onPauseGame;
	public static event voidHandler onUnpauseGame;
	public static event voidHandler onOverGame;

	/// <summary>
	/// Indexed by the roll in initTrianle (0 to 7), by the tutorial's fixed indexes and by
	/// undoPrefabIndex.
	/// </summary>
	[SerializeField] GameObject[] trianlePrefabs;
	/// <summary>
	/// Element 0 is the spawn point where new pieces are instantiated and where a piece may wait;
	/// elements 1 and up are the slots. In a slot, child 0 is the slot's own marker (toggled by
	/// onShowDel) and child 1 is the piece, which is why many loops start at 1 and read
	/// GetChild(1).
	/// </summary>
	public Transform[] gridPos;
	public Transform imgGridBg;
	public GridBg gridBg;
	public Transform gridTranform;
	/// <summary>
	/// Filled in Start from gridTranform's children in hierarchy order. setColorIndex uses a Grid's
	/// id as its index here, and the tutorial's fixed cell numbers rely on this order.
	/// </summary>
	public Grid[] grids;
	public Transform nodeTranform;
	/// <summary>
	/// Filled in Start from nodeTranform's children; the fit checks scan every node's grids.
	/// </summary>
	public Node[] hexaNodes;

    public bool isPlaying = false;
    public bool isGameOver = false;
    public bool isPaused = false;
    public bool isRewardShowing=false;

    [SerializeField] SpriteRenderer[] bgSprites;
    [SerializeField] Transform highlightRoot;
    /// <summary>
    /// Collected in Start from highlightRoot; made fully transparent on each game start.
    /// </summary>
    SpriteRenderer[] highlightSprites;

    public Transform specialSprite;
    public Transform boomSprite;

    [SerializeField] Transform colorChangePanel;
    [SerializeField] Transform[] decorations;

    [SerializeField] GameObject hexaEffectPrefab;
    public GameObject colorChangeEffect;
    /// <summary>
    /// Zero means there is no placement to undo. It is set by setCenterTrianle and reset to zero by
    /// every clear (checkWin, doSpecial, doBoom) and by undo itself, so only a placement that
    /// cleared nothing can be undone.
    /// </summary>
    Vector3 undoPosition=Vector3.zero;
    /// <summary>
    /// The undo fields are filled by setCenterTrianle and setTrianleColor; the last fields are
    /// written by setTrianleUndo.
    /// </summary>
    int undoPrefabIndex = -1, undoColorIndex=-1, undoSlot=-1, lastPrefabIndex=-1, lastColorIndex=-1;
    float undoRotation;

    public static GameController instance;

    /// <summary>
    /// Current tutorial step; checkWin raises it by one for each clear while the tutorial runs.
    /// </summary>
    int tutorialStep;

    /// <summary>
    /// Cumulative thresholds on a 0 to 100 roll, giving prefab weights 16, 16, 17, 15, 5, 15, 6 and
    /// 10. A roll of 40 fails the tests below 16 and 32 and passes the one below 49, so prefab 2 is
    /// chosen.
    /// </summary>
    float[] spawnChances = new float[] { 16, 32, 49, 64, 69, 84, 90, 100 };

    Grid[] lastPlacedGrids;

    /// <summary>
    /// Makes the mission info appear at most once per game, on the first clear; reset on start.
    /// </summary>
    bool missionInfoShown;

    /// <summary>
    /// Sets the shared instance and loads saved data in Awake, so both are ready before any Start
    /// runs.
    /// </summary>
    void Awake()
    {
        instance=this;
        DataPrefab.loadDataAll();
        DataManager.loadData ();
    }

    /// <summary>
    /// These handlers only raise the static events; every subscriber runs, including this
    /// component's own handlers.
    /// </summary>
    public void onUnPauseClick(){
		onUnpauseGame();
	}

	public void onStartGameClick(){
		onStartGame();
	}

	public void onPauseGameClick(){
		onPauseGame();
	}

	public void onOverGameClick(){
		onOverGame();
	}

	void OnEnable(){
		onStartGame +=GameController_onStartGame;
		onPauseGame +=GameController_onPauseGame;
		onOverGame +=GameController_onOverGame;
		onUnpauseGame +=GameController_onUnpauseGame;
	}

	/// <summary>
	/// Unsubscribing here keeps the static events from calling a disabled or destroyed controller.
	/// </summary>
	void OnDisable(){
		onStartGame -=GameController_onStartGame;
		onPauseGame -=GameController_onPauseGame;
		onOverGame -=GameController_onOverGame;
		onUnpauseGame -=GameController_onUnpauseGame;
	}

    void GameController_onUnpauseGame()
    {
        isPaused = false;
    }

	/// <summary>
	/// Ends the run: stops play, saves the best score if the current one is higher, adds this run's
	/// coins to the saved total, shows the game-over UI and posts the high score.
	/// </summary>
	void GameController_onOverGame(){
        isGameOver = true;
        isPlaying = false;
        if (DataPrefab.CurentScore > DataPrefab.BestScore) {
            DataPrefab.SaveBestScore(DataPrefab.CurentScore);
        }
        DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin + DataPrefab.CurentCoin);
        UIManager.Instance.activeOverGameUI(true);
        GoogleplaygamesService.API.callposthighscore();
    }

    /// <summary>
    /// Moves every slot sprite back to the Default sorting layer, undoing the "UI" layer that
    /// onShowDel, onColorChange and onColorIndexClick set.
    /// </summary>
    void GameController_onPauseGame()
    {
        isPaused = true;
        Debug.Log("pause");
        for (int i = 1; i < gridPos.Length; i++)
        {
            SpriteRenderer[] child = gridPos[i].GetComponentsInChildren<SpriteRenderer>();
            if (child != null)
            {
                for (int j = 0; j < child.Length; j++)
                {
                    child[j].sortingLayerName = "Default";
                }
            }
        }
    }

	

	/// <summary>
	/// In tutorial mode the handler hands off to StartTutorial and leaves the play flags untouched.
	/// </summary>
	void GameController_onStartGame(){
        if (DataPrefab.Tutorial) {
            StartTutorial();
            return;
        }
        isPlaying = true;
        isGameOver = false;
        isPaused = false;
        missionInfoShown = false;

        // Every cell is emptied; -1 is the empty color throughout the class.
        for (int j = 0; j < grids.Length; j++)
        {
            grids[j].colorIndex = -1;
        }

        // Destroys the piece left in each slot (child 1), keeping the slot's own child 0, before
        // three new pieces are dealt.
        for (int i = 1; i < gridPos.Length; i++)
        {
            if (gridPos[i].childCount > 1)
            {
                Destroy(gridPos[i].GetChild(1).gameObject);
            }
        }

        initTrianleAll();

        setShowStype(DataPrefab.StypeGame);

        for (int j = 0; j < highlightSprites.Length; j++)
        {
            highlightSprites[j].color=new Color(0,0,0,0);
        }
        for (int i = 0; i < decorations.Length; i++) {
            decorations[i].gameObject.SetActive(true);
        }

        // Builds a DateTimeOffset from the local clock fields with a zero offset and compares it
        // to DataPrefab.TimeSubmit. A gap of one day or more opens the daily bonus; 23 hours 59
        // minutes does not.
        string now = System.DateTime.Now.ToString("yyyy,MM,dd,HH,mm,ss");
		string[] nowArr=now.Split (',');
        DateTimeOffset currentDate = new DateTimeOffset(int.Parse(nowArr[0]), int.Parse(nowArr[1]), int.Parse(nowArr[2]), int.Parse(nowArr[3]), int.Parse(nowArr[4]), int.Parse(nowArr[5]), TimeSpan.Zero);
        if ((currentDate - DataPrefab.TimeSubmit).TotalDays >= 1)
        {
            UIManager.Instance.activeDailyBonusPanelUI(true);
        }

        // Reset comes before selectMission so the new mission starts from fresh data.
        DataManager.reset ();
		selectMission ();
	}

    public void selectMission()
    {
        // Missions are drawn without replacement. The drawn entry is removed from the list; once
        // all are drawn, the list is built again from the saved missions.
        if (DataManager.ListEMissionAt.Count == 0)
            DataManager.ConvertFromListEMissionToEMissionTemp();
        // The integer overload of Random.Range excludes its upper bound, so index falls in 0 to
        // Count-1.
        int  index= UnityEngine.Random.Range(0, DataManager.ListEMissionAt.Count);
        // The entry is converted before RemoveAt; reversing these two lines would convert the next
        // entry instead.
        DataManager.EMissionWork = DataManager.ConvertEMissionToEMissionAt(index);
        DataManager.ListEMissionAt.RemoveAt(index);
        // Progress starts at zero, so the == target test in waitAddScore fires exactly once.
        DataManager.EMissionWork.currentValue = 0;
        UIManager.Instance.inGamePanelUI.ResetMissionLoad();
    }

    /// <summary>
    /// Ends the tutorial and starts a normal game. The flag is cleared before onStartGameClick,
    /// otherwise the start handler would open the tutorial again.
    /// </summary>
    public void letGoFinishTuto() {
        if (DataPrefab.Tutorial)
        {
            TutorialScript.instance.activeTutorialCompleteUI(false);
            StopTutorial();
            DataPrefab.Tutorial = false;
            DataPrefab.SaveTutorial(false);
        }
        onStartGameClick();
    }

	/// <summary>
	/// Runs after Awake; it collects the cell, node and highlight arrays that every other method
	/// indexes, then applies the saved style and starts the music.
	/// </summary>
	void Start () {
        Application.targetFrameRate = 60;
        grids = gridTranform.GetComponentsInChildren<Grid>();
        hexaNodes = nodeTranform.GetComponentsInChildren<Node>();
        highlightSprites=highlightRoot.GetComponentsInChildren<SpriteRenderer>();
        isPlaying = true;
        isGameOver = false;
        isPaused = false;
        DataPrefab.reStartDataAll();
        setShowStype(DataPrefab.StypeGame);
        SoundManager.Play_Bg();
	}

    /// <summary>
    /// Escape closes the topmost open panel in a fixed priority order. On the home panel it closes
    /// the shop or quits; with no panel open it opens pause. It is ignored during the tutorial.
    /// </summary>
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (DataPrefab.Tutorial) {
                return;
            }
            if (UIManager.Instance.homePanelUI.gameObject.activeSelf)
            {
                if (UIManager.Instance.shopPanelUI.gameObject.activeSelf)
                {
                    UIManager.Instance.activeShopUI(false);
                }
                else {
                    Application.Quit();
                }
            }
            else if (UIManager.Instance.delPanelUI.gameObject.activeSelf)
            {
                UIManager.Instance.activeDelPanelUI(false);
                UIManager.Instance.activeHammerPanelUI(false);
                UIManager.Instance.activeColorChangePanelUI(false);
            }
            else if (UIManager.Instance.tutorialPanelUI.gameObject.activeSelf)
            {
                UIManager.Instance.inGamePanelUI.btnHelpClick();
            }
            else if (UIManager.Instance.shopPanelUI.gameObject.activeSelf)
            {
                UIManager.Instance.activeShopUI(false);
            }
            else if (UIManager.Instance.pausePanelUI.gameObject.activeSelf)
            {
                UIManager.Instance.inGamePanelUI.btnPauseClick(false);
            }
            else if (UIManager.Instance.dailyBonusPanelUI.gameObject.activeSelf) {
                UIManager.Instance.dailyBonusPanelUI.btnOk();
            }
            else {
                UIManager.Instance.inGamePanelUI.btnPauseClick(true);
            }
        }
    }

    /// <summary>
    /// Deals all three slots with move times 0.2, 0.35 and 0.5 seconds, so the pieces arrive one
    /// after another.
    /// </summary>
    void initTrianleAll()
    {
        initTrianle(1, 0.2f);
        initTrianle(2, 0.35f);
        initTrianle(3, 0.5f);
    }

    /// <summary>
    /// Deals one random piece into a slot. Each call schedules waiCheckOverGame one second later,
    /// after the piece has settled, so initTrianleAll schedules three checks.
    /// </summary>
    void initTrianle(int slot,float t)
    {
        int index = 0;
        // The float overload of Random.Range includes 100, which passes no threshold and reaches
        // the final else, giving prefab 0.
        float random = UnityEngine.Random.Range(0f, 100f);
        if (random < spawnChances[0]) {
            index = 0;
        }else if (random < spawnChances[1])
        {
            index = 1;
        }
        else if (random < spawnChances[2])
        {
            index = 2;
        }
        else if (random < spawnChances[3])
        {
            index = 3;
        }
        else if (random < spawnChances[4])
        {
            index = 4;
        }
        else if (random < spawnChances[5])
        {
            index = 5;
        }
        else if (random < spawnChances[6])
        {
            index = 6;
        }
        else if (random < spawnChances[7])
        {
            index = 7;
        }
        else {
            index = 0;
        }
        // The piece is created at the spawn point already parented to the slot, and MoveToPosition
        // slides it into place.
        Transform prefab = Instantiate(trianlePrefabs[index], gridPos[0].position, Quaternion.identity, gridPos[slot]).GetComponent<Transform>();
        prefab.GetComponent<TrianleController>().index = slot;
        // With icons turned off, the first child of each Trianle part is hidden.
        if (!DataPrefab.ShowIcon)
        {
            Trianle[] tri = prefab.GetComponentsInChildren<Trianle>();

            for (int i = 0; i < tri.Length; i++)
            {
                tri[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        // A new piece starts unrotated, so the slot's rotation is reset.
        gridPos[slot].GetComponent<TrianleRotation>().Rotation1 = 0;

        StartCoroutine(MoveToPosition(prefab, gridPos[slot], t));

        Invoke("waiCheckOverGame", 1.0f);
    }

    /// <summary>
    /// Deals a fixed prefab; the tutorial uses it. Unlike the random overload, it schedules no
    /// game-over check.
    /// </summary>
    void initTrianle(int slot, int index, float t)
    {
        Transform prefab = Instantiate(trianlePrefabs[index], gridPos[0].position, Quaternion.identity, gridPos[slot]).GetComponent<Transform>();
        prefab.GetComponent<TrianleController>().index = slot;
        if (!DataPrefab.ShowIcon)
        {
            Trianle[] tri = prefab.GetComponentsInChildren<Trianle>();

            for (int i = 0; i < tri.Length; i++)
            {
                tri[i].transform.GetChild(0).gameObject.SetActive(false);
            }
        }

        gridPos[slot].GetComponent<TrianleRotation>().Rotation1 = 0;

        StartCoroutine(MoveToPosition(prefab, gridPos[slot], t));
    }

    public void setColorIndex(int id, int index){
		grids[id].colorIndex = index;
	}

	/// <summary>
	/// Collects each node completed by any placed cell, with no duplicates: two placed cells can
	/// share a node, and that node must be cleared and scored once. If nothing clears, the waiting
	/// pieces shift at once through posChange.
	/// </summary>
	public void checkWin(Grid[] placedGrids){
        lastPlacedGrids = placedGrids;
		List<Node> nodesWin = new List<Node> ();
		for (int j = 0; j < placedGrids.Length; j++)
		{
			List<Node> nodes = checkHexa (placedGrids[j]);
			if (nodes.Count != 0) {
				for (int i = 0; i < nodes.Count; i++)
				{
					bool isInside = false;
					for (int j2 = 0; j2 < nodesWin.Count; j2++)
					{
						if (nodesWin [j2] == nodes [i]) {
							isInside = true;
							break;
						}
					}
					if (!isInside) {
						nodesWin.Add (nodes [i]);
					}
				}
			}
		}
		if (nodesWin.Count != 0) {
            // A clear cannot be undone, so the undo record is dropped.
            undoPosition = Vector2.zero;
			Debug.Log ("Win:" + nodesWin.Count);
            StopCoroutine("waitIntanceMakeHexaEffect");
			StartCoroutine (waitIntanceMakeHexaEffect (nodesWin, true));

            if (nodesWin.Count >1) {
                UIManager.Instance.inGamePanelUI.setTalkShow(nodesWin.Count);
            }

            if (!DataPrefab.Tutorial) {
                StopCoroutine("waitAddScore");
                // Scoring waits 0.25 seconds per cleared node (for example 0.5 seconds for two),
                // letting the staggered clear effects play first. waitAddScore then calls
                // posChange.
                StartCoroutine(waitAddScore(nodesWin, nodesWin.Count * 0.25f));
            }
            else
            {
                // In the tutorial each clear moves to the next step instead of scoring.
                tutorialStep++;
                StartCoroutine(waitTutorialNext(tutorialStep));
            }

            if (nodesWin.Count > 2)
            {
                leaderboard(nodesWin.Count);
            }
            if (!missionInfoShown && !DataPrefab.Tutorial) {
                UIManager.Instance.inGamePanelUI.ShowMissionInfo();
                missionInfoShown = true;
            }
        }
        else
        {
            posChange(DataManager.lastPlacedSlot);
        }
    }

    /// <summary>
    /// DataPrefab.HexaCombo holds three comma-separated counts, for clears of 3, 4 and 5 nodes.
    /// Example: "2,0,1" with count 4 is saved as "2,1,1", and 1 is posted as the combo4 value. A
    /// count of 6 or more raises no counter but still saves and logs the string.
    /// </summary>
    void leaderboard(int count) {
        string[] combo = DataPrefab.HexaCombo.Split(',');
        int hexa3 = int.Parse(combo[0]);
        int hexa4 = int.Parse(combo[1]);
        int hexa5 = int.Parse(combo[2]);
        switch (count)
        {
            case 3:
                hexa3++;
                break;
            case 4:
                hexa4++;
                break;
            case 5:
                hexa5++;
                break;
        }
        DataPrefab.SaveComboHexa(hexa3 + "," + hexa4 + "," + hexa5);
        Debug.Log(hexa3 + "," + hexa4 + "," + hexa5);

        switch (count)
        {
            case 3:
                GoogleplaygamesService.API.callpostcombo3(hexa3);
                break;
            case 4:
                GoogleplaygamesService.API.callpostcombo4(hexa4);
                break;
            case 5:
                GoogleplaygamesService.API.callpostcombo5(hexa5);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Clears one node every 0.2 seconds. Each node's effect color comes from its first colored
    /// cell, or white if none is colored; that color is read before the cells are emptied. isWin
    /// false is used by doSpecial and doBoom: it plays the ring sound and skips the combo effects.
    /// </summary>
    IEnumerator waitIntanceMakeHexaEffect(List<Node> nodesWin,bool isWin)
    {
        if (isWin)
            SoundManager.Play_MakeHexa();
        else
            SoundManager.Play_Ring();

        for (int j = 0; j < nodesWin.Count; j++)
        {
            int colorIndex=-1;
            for (int i = 0; i < nodesWin[j].grids.Length; i++)
            {
                if (nodesWin[j].grids[i].colorIndex != -1)
                {
                    colorIndex = nodesWin[j].grids[i].colorIndex;
                    break;
                }
            }

            Transform hexaEffect = Instantiate (hexaEffectPrefab, nodesWin[j].transform.position, Quaternion.identity).GetComponent<Transform>();
            for (int i = 0; i < hexaEffect.childCount; i++) {
                if (colorIndex == -1)
                {
                    hexaEffect.GetChild(i).GetComponent<SpriteRenderer>().color = Color.white;
                }
                else {
                    hexaEffect.GetChild(i).GetComponent<SpriteRenderer>().color = DataManager.listColor[colorIndex];
                }
            }

			// Empties the node's cells both on screen (gridBg color 0) and in the model
			// (colorIndex -1), then clears their connector sprites.
			for (int i = 0; i < nodesWin[j].grids.Length; i++)
			{
				gridBg.setColor (nodesWin[j].grids[i].id, 0);
				setColorIndex (nodesWin[j].grids[i].id, -1);
			}

			destroyBgNext (nodesWin[j].grids);

			if (nodesWin.Count > 2 && isWin) {
				UIManager.Instance.inGamePanelUI.intanceBoomMakeEffect (nodesWin[j].transform.position);
			}
			if (nodesWin.Count > 1 && isWin) {
				UIManager.Instance.inGamePanelUI.intanceSpecially (nodesWin[j].transform.position);
            }
            yield return new WaitForSeconds(0.2f);
        }
    }

    /// <summary>
    /// Adds 60·n² score and 10·n² coins for n cleared nodes; n=3 gives 540 and 90. Multi-node
    /// clears add n/6 to the special gauge (n=2 adds 0.333), and clears of three or more add a
    /// third of the boom gauge. The mission cases then need exactly 2, 3, 4 or 5 nodes in a single
    /// clear.
    /// </summary>
    IEnumerator waitAddScore(List<Node> nodesWin,float t) {
        yield return new WaitForSeconds(t);
        DataPrefab.CurentScore += 60 * nodesWin.Count * nodesWin.Count;
        DataPrefab.CurentCoin += 10 * nodesWin.Count * nodesWin.Count;
        UIManager.Instance.inGamePanelUI.AddScore(60 * nodesWin.Count * nodesWin.Count);

        if (nodesWin.Count > 1)
        {
            UIManager.Instance.inGamePanelUI.setAddSpecial(nodesWin.Count / 6.0f);
        }
        if (nodesWin.Count > 2)
        {
            UIManager.Instance.inGamePanelUI.setAddBoomLoad(0.333333f);
        }

        // The pieces shift only after scoring, using the slot saved in DataManager.lastPlacedSlot.
        posChange(DataManager.lastPlacedSlot);
        switch (DataManager.EMissionWork.sign)
        {
            case "mission1":
                if (nodesWin.Count == 2 && !DataManager.EMissionWork.accomplished)
                {
                    DataManager.EMissionWork.currentValue++;
                    UIManager.Instance.inGamePanelUI.UpdateMissionLoad();
                    if (DataManager.EMissionWork.currentValue == DataManager.EMissionWork.targetValuer)
                    {
                        missionComplete();
                    }
                }
                break;
            case "mission2":
                if (nodesWin.Count == 3 && !DataManager.EMissionWork.accomplished)
                {
                    DataManager.EMissionWork.currentValue++;
                    UIManager.Instance.inGamePanelUI.UpdateMissionLoad();
                    if (DataManager.EMissionWork.currentValue == DataManager.EMissionWork.targetValuer)
                    {
                        missionComplete();
                    }
                }
                break;
            case "mission3":
                if (nodesWin.Count == 4 && !DataManager.EMissionWork.accomplished)
                {
                    DataManager.EMissionWork.currentValue++;
                    UIManager.Instance.inGamePanelUI.UpdateMissionLoad();
                    if (DataManager.EMissionWork.currentValue == DataManager.EMissionWork.targetValuer)
                    {
                        missionComplete();
                    }
                }
                break;
            case "mission4":
                if (nodesWin.Count == 5 && !DataManager.EMissionWork.accomplished)
                {
                    DataManager.EMissionWork.currentValue++;
                    UIManager.Instance.inGamePanelUI.UpdateMissionLoad();
                    if (DataManager.EMissionWork.currentValue == DataManager.EMissionWork.targetValuer)
                    {
                        missionComplete();
                    }
                }
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Marks the mission done immediately, so later clears cannot count toward it, and delays its
    /// animation by 0.5 seconds with a name-based Invoke.
    /// </summary>
    public void missionComplete() {
        Invoke("checkMissionCompleteAni", 0.5f);
        DataManager.EMissionWork.accomplished = true;
    }

    void checkMissionCompleteAni() {
        UIManager.Instance.inGamePanelUI.missionCompleteAni();
    }

    /// <summary>
    /// For each placed cell, every neighbor with the same color has its matching connector sprite
    /// tinted. nextGrid and bgNextGrid are read at the same index, so they must line up. All
    /// connectors take placedGrids[0]'s color. With an empty array nothing is collected and
    /// placedGrids[0] is never read, which is how the tutorial's per-cell calls with empty lists
    /// get through.
    /// </summary>
    public void setBgNext(Grid[] placedGrids){
		List<Transform> posNexts = new List<Transform> ();
		for (int j = 0; j < placedGrids.Length; j++)
		{
			for (int i = 0; i < placedGrids [j].nextGrid.Length; i++) {
				if (placedGrids [j].nextGrid [i].colorIndex == placedGrids [j].colorIndex) {
					bool isIn = false;
					for (int i2 = 0; i2 < posNexts.Count; i2++) {
						if (placedGrids [j].bgNextGrid [i] == posNexts [i2]) {
							isIn = true;
							break;
						}
					}
					if (!isIn) {
						posNexts.Add (placedGrids [j].bgNextGrid [i]);
					}
				}
			}
		}
		if (posNexts.Count > 0) {
			for (int i = 0; i < posNexts.Count; i++) {
				posNexts [i].GetComponent<SpriteRenderer> ().color = DataManager.listColor [placedGrids[0].colorIndex];
			}
		}
	}

	/// <summary>
	/// Makes every connector sprite of the given cells transparent.
	/// </summary>
	void destroyBgNext(Grid[] targetGrids){
		for (int j = 0; j < targetGrids.Length; j++)
		{
			for (int i = 0; i < targetGrids [j].bgNextGrid.Length; i++) {
				targetGrids [j].bgNextGrid [i].GetComponent<SpriteRenderer> ().color =new Color(0,0,0,0);
			}
		}
	}

    public void destroyBgNext(int id)
    {
        for (int i = 0; i < grids[id].bgNextGrid.Length; i++)
        {
            grids[id].bgNextGrid[i].GetComponent<SpriteRenderer>().color = new Color(0, 0, 0, 0);
        }
    }

    /// <summary>
    /// Clears a single node by its index in hexaNodes, worth a fixed 60 score and 10 coins, and
    /// drops the undo record.
    /// </summary>
    public void doSpecial(int id) {
        undoPosition = Vector2.zero;
        List<Node> nodes = new List<Node>();
        nodes.Add(hexaNodes[id]);
        StopCoroutine("waitIntanceMakeHexaEffect");
        StartCoroutine(waitIntanceMakeHexaEffect (nodes, false));
        DataPrefab.CurentScore += 60;
        DataPrefab.CurentCoin += 10;
        UIManager.Instance.inGamePanelUI.AddScore(60);
	}

    /// <summary>
    /// Clears every node that touches the chosen cell, worth 100 score and no coins, and drops the
    /// undo record.
    /// </summary>
    public void doBoom(int id) {
        undoPosition = Vector2.zero;
        StopCoroutine("waitIntanceMakeHexaEffect");
        StartCoroutine(waitIntanceMakeHexaEffect (grids [id].nodes.ToList(), false));
        DataPrefab.CurentScore += 100;
        UIManager.Instance.inGamePanelUI.AddScore(100);
    }

    /// <summary>
    /// A node counts as complete when exactly six of its cells carry the placed cell's color.
    /// </summary>
    List<Node> checkHexa(Grid grid){
		List<Node> nodesWin = new List<Node> ();
		for (int i = 0; i < grid.nodes.Length; i++) {
			int count = 0;
			for (int j = 0; j < grid.nodes[i].grids.Length; j++) {
				if (grid.nodes [i].grids [j].colorIndex == grid.colorIndex) {
					count++;
				}
			}
			if (count == 6) {
				nodesWin.Add (grid.nodes [i]);
			}
		}
		return nodesWin;
	}

	/// <summary>
	/// Runs only when coins cover the current price and a placement is recorded. The placed cells
	/// are emptied, then the pieces in slots 1 to undoSlot each move down one position, with slot
	/// 1's piece returning to the spawn point; this reverses the shift made by posChange. The
	/// removed piece is rebuilt at its recorded center and angle and slides back into undoSlot.
	/// </summary>
	public void undo(){
        SoundManager.Play_Click();

        if (DataPrefab.TotalCoin >= DataPrefab.Undo && undoPosition != Vector3.zero)
        {
            for (int j = 0; j < lastPlacedGrids.Length; j++)
            {
                gridBg.setColor(lastPlacedGrids[j].id, 0);
                setColorIndex(lastPlacedGrids[j].id, -1);
                destroyBgNext(lastPlacedGrids);
            }
            for (int i = 1; i <= undoSlot; i++)
            {
                Transform prefabCur = gridPos[i].GetChild(1);
                prefabCur.GetComponent<TrianleController>().index = i - 1;
                gridPos[i - 1].GetComponent<TrianleRotation>().Rotation1 = gridPos[i].GetComponent<TrianleRotation>().Rotation1;
                StartCoroutine(MoveToPosition(prefabCur, gridPos[i - 1], 0.2f));
            }
            Transform prefab = Instantiate(trianlePrefabs[undoPrefabIndex], undoPosition, Quaternion.Euler(new Vector3(0, 0, undoRotation))).GetComponent<Transform>();
            StartCoroutine(MoveToPosition(prefab, gridPos[undoSlot], 0.5f));
            if (!DataPrefab.ShowIcon)
            {
                Trianle[] tri = prefab.GetComponentsInChildren<Trianle>();

                for (int i = 0; i < tri.Length; i++)
                {
                    tri[i].transform.GetChild(0).gameObject.SetActive(false);
                }
            }
            undoPosition = Vector3.zero;
            // Calls rotation() when the recorded angle's remainder by 120 is above 5: 60 gives 60
            // and calls it, while 240 gives 0 and does not.
            if (undoRotation % 120 > 5)
            {
                prefab.GetComponent<TrianleController>().rotation();
            }
            gridPos[undoSlot].GetComponent<TrianleRotation>().rotation = undoRotation;
            prefab.GetComponent<TrianleController>().index = undoSlot;
            prefab.GetComponent<TrianleController>().setColor(undoColorIndex);

            // Charges the current price, then doubles it for the next undo; for example a price of
            // 10 becomes 20.
            DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin - DataPrefab.Undo);

            UIManager.Instance.inGamePanelUI.AddTotalCoin();
            DataPrefab.SaveUndoPrice(DataPrefab.Undo * 2);
            UIManager.Instance.inGamePanelUI.setUndoText(DataPrefab.Undo);
        }
	}

	/// <summary>
	/// count is the slot the last piece was placed from. Pieces below it move up one slot, from the
	/// top down. GetChild(1) still finds each piece under its old parent because MoveToPosition
	/// reparents only when it finishes. The tutorial skips this.
	/// </summary>
	public void posChange(int count){
        if (DataPrefab.Tutorial) {
            return;
        }
		int lowest = 0;
		// If a piece waits at the spawn point, lowest is 0 and that piece fills slot 1; otherwise
		// lowest is 1 and a new piece is dealt to slot 1.
		if (gridPos [0].childCount > 1) {
			lowest = 0;
		} else {
			lowest = 1;
		}
        // While special or boom is loaded, the shift stops at slot 2, and no piece is dealt or
        // taken from the spawn point.
        if (UIManager.Instance.inGamePanelUI.WasLoadSpecial ||UIManager.Instance.inGamePanelUI.WasLoadBoom) {
            for (int i = count; i > 1; i--)
            {
                Transform prefabCur = gridPos[i-1].GetChild(1);
                prefabCur.GetComponent<TrianleController>().index = i;
                gridPos[i].GetComponent<TrianleRotation>().Rotation1 = gridPos[i - 1].GetComponent<TrianleRotation>().Rotation1;
                StartCoroutine(MoveToPosition(prefabCur, gridPos[i], 0.2f));
            }
        }
        else
        {
            // Example: count 3 with lowest 1 moves slot 2 to 3 and slot 1 to 2, then deals a new
            // piece into slot 1.
            for (int i = count; i > lowest; i--)
            {
                Transform prefabCur = gridPos[i - 1].GetChild(1);
                prefabCur.GetComponent<TrianleController>().index = i;
                gridPos[i].GetComponent<TrianleRotation>().Rotation1 = gridPos[i - 1].GetComponent<TrianleRotation>().Rotation1;
                StartCoroutine(MoveToPosition(prefabCur, gridPos[i], 0.2f));
            }

            if (lowest == 1)
            {
                initTrianle(1, 0.2f);
            }
        }
	}

	/// <summary>
	/// Interpolates from the starting position over duration seconds of frame time. Vector3.Lerp
	/// clamps t, so an overshoot on the last frame still lands exactly on the destination. A zero
	/// duration makes t infinite and finishes in one frame. The target is reparented only at the
	/// end.
	/// </summary>
	public IEnumerator MoveToPosition(Transform target, Transform destination, float duration)
	{
		Vector3 startPosition= target.position;
		float t = 0.0f;
		while (t < 1f) {
			t += Time.deltaTime/duration;
			target.position=Vector3.Lerp(startPosition,destination.position,t);
			yield return null;
		}
		target.parent=destination;
	}

    /// <summary>
    /// Shows or hides each slot's delete marker, sets its del flag, and moves its sprites to the
    /// "UI" layer so they draw above the overlay, or back to Default.
    /// </summary>
    public void onShowDel(bool show) {
        for (int i = 1; i < gridPos.Length; i++)
        {
            gridPos[i].GetChild(0).gameObject.SetActive(show);
            TrianleRotation slot = gridPos[i].GetComponent<TrianleRotation>();
            slot.del = show;
            SpriteRenderer[] child = gridPos[i].GetComponentsInChildren<SpriteRenderer>();
            if (child != null)
            {
                if (show)
                {
                    for (int j = 0; j < child.Length; j++)
                    {
                        child[j].sortingLayerName = "UI";
                    }
                }
                else
                {
                    for (int j = 0; j < child.Length; j++)
                    {
                        child[j].sortingLayerName = "Default";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Hides the color picker, records the mode and resets the chosen slot to 0. Pieces with _id 10
    /// or 11 are left out; every other slot piece gets ChangeColor, ReadyChange opposite to active,
    /// and the matching sorting layer.
    /// </summary>
    public void onColorChange(bool active) {
        colorChangePanel.gameObject.SetActive(false);
        DataManager.openColorMobile = active;
        DataManager.colorChangeSlot = 0;
        for (int i = 1; i < gridPos.Length; i++)
        {
            TrianleRotation slot = gridPos[i].GetComponent<TrianleRotation>();
            slot.ChangeColor = false;
            TrianleController trian = slot.GetComponentInChildren<TrianleController>();
            if (trian._id != 10 && trian._id != 11)
            {
                slot.ReadyChange = !active;
                slot.ChangeColor = true;
                SpriteRenderer[] child = gridPos[i].GetComponentsInChildren<SpriteRenderer>();
                if (child != null)
                {
                    if (active)
                    {
                        for (int j = 0; j < child.Length; j++)
                        {
                            child[j].sortingLayerName = "UI";
                        }
                    }
                    else
                    {
                        for (int j = 0; j < child.Length; j++)
                        {
                            child[j].sortingLayerName = "Default";
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Opens the picker for one slot. Each button is first made opaque and clickable, then the
    /// button for the piece's current color is dimmed to alpha 100/255 (about 0.39) and disabled.
    /// Color is 1-based, so Color 3 maps to buttons[2] in child order. Only the chosen slot keeps
    /// ChangeColor and the "UI" layer.
    /// </summary>
    public void onColorIndexClick(int slotIndex) {
        colorChangePanel.gameObject.SetActive(true);
        ColorChangeScript[] buttons = colorChangePanel.GetComponentsInChildren<ColorChangeScript>();
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].GetComponent<SpriteRenderer>().color = new Color(buttons[i].GetComponent<SpriteRenderer>().color.r, buttons[i].GetComponent<SpriteRenderer>().color.g, buttons[i].GetComponent<SpriteRenderer>().color.b, 1);
            buttons[i].GetComponent<CircleCollider2D>().enabled = true;
        }

        TrianleController trian = gridPos[slotIndex].GetComponentInChildren<TrianleController>();
        buttons[trian.Color - 1].GetComponent<SpriteRenderer>().color = new Color(buttons[trian.Color - 1].GetComponent<SpriteRenderer>().color.r, buttons[trian.Color - 1].GetComponent<SpriteRenderer>().color.g, buttons[trian.Color - 1].GetComponent<SpriteRenderer>().color.b, 100 / 255.0f);
        buttons[trian.Color - 1].GetComponent<CircleCollider2D>().enabled = false;

        DataManager.colorChangeSlot = slotIndex;
        for (int i = 1; i < gridPos.Length; i++)
        {
            SpriteRenderer[] child = gridPos[i].GetComponentsInChildren<SpriteRenderer>();
            if (child != null)
            {
                if (i == slotIndex)
                {
                    TrianleRotation slot = gridPos[i].GetComponent<TrianleRotation>();
                    slot.ChangeColor = true;

                    for (int j = 0; j < child.Length; j++)
                    {
                        child[j].sortingLayerName = "UI";
                    }
                }
                else
                {
                    TrianleRotation slot = gridPos[i].GetComponent<TrianleRotation>();
                    slot.ChangeColor = false;
                    for (int j = 0; j < child.Length; j++)
                    {
                        child[j].sortingLayerName = "Default";
                    }
                }
            }
        }
    }

    /// <summary>
    /// Does nothing unless at least one cell is colored. Otherwise it toggles the hammer panel,
    /// raises the board sprites to the "UI" layer or returns them to Default, sets HammerOpen on
    /// each slot, and toggles hammer markers on the colored cells only.
    /// </summary>
    public void onShowHammer(bool show) {
        bool hasColor = false;
        for (int i = 0; i < grids.Length; i++) {
            if (grids [i].colorIndex != -1) {
                hasColor = true;
                break;
            }
        }
        if (hasColor) {
            UIManager.Instance.delPanelUI.gameObject.SetActive(show);
            SpriteRenderer[] child = gridBg.GetComponentsInChildren<SpriteRenderer>();
            if (show) {
                imgGridBg.GetComponent<SpriteRenderer>().sortingLayerName = "UI";
                for (int j = 0; j < child.Length; j++)
                {
                    child[j].sortingLayerName = "UI";
                }
            } else {
                imgGridBg.GetComponent<SpriteRenderer>().sortingLayerName = "Default";
                for (int j = 0; j < child.Length; j++)
                {
                    child[j].sortingLayerName = "Default";
                }
            }
            for (int i = 1; i < gridPos.Length; i++)
            {
                TrianleRotation slot = gridPos[i].GetComponent<TrianleRotation>();
                slot.HammerOpen = show;
            }
            for (int i = 0; i < grids.Length; i++)
            {
                if (grids[i].colorIndex != -1)
                {
                    gridBg.activeHammer(i, show);
                }
            }
        }
    }

    /// <summary>
    /// Passes the flag to every slot's DisplayOpen.
    /// </summary>
    public void onShowDislay(bool show) {
        for (int i = 1; i < gridPos.Length; i++)
        {
            TrianleRotation slot = gridPos[i].GetComponent<TrianleRotation>();
            slot.DisplayOpen = show;
        }
    }

    /// <summary>
    /// Counts slot pieces whose shape fits nowhere on the board and ends the game when exactly
    /// three do.
    /// </summary>
    void waiCheckOverGame(){
        int count = 0;
        for (int j = 1; j < gridPos.Length; j++)
        {
            TrianleController[] trian = gridPos[j].GetComponentsInChildren<TrianleController>();
            for (int i = 0; i < trian.Length; i++)
            {
                if (!checkTrianle(trian[i]._id))
                {
                    count++;
                    Debug.Log("Over id: " + trian[i]._id);
                }
            }
        }
		if (count == 3) {
			onOverGameClick ();
		}
    }

    /// <summary>
    /// Toggles and saves the icon setting, then applies it to colored cells and to pieces in
    /// occupied slots. The childCount check skips parts that have no icon child.
    /// </summary>
    public void setShowIcon() {
        DataPrefab.ShowIcon = !DataPrefab.ShowIcon;
        DataPrefab.SaveShowIcon(DataPrefab.ShowIcon);
        for (int i = 0; i < grids.Length; i++)
        {
            if (grids[i].colorIndex != -1)
            {
                gridBg.showIcon(i, DataPrefab.ShowIcon);
            }
        }
        for (int i = 1; i < gridPos.Length; i++)
        {
            if (gridPos[i].childCount > 1)
            {
                Trianle[] tri = gridPos[i].GetComponentsInChildren<Trianle>();
                for (int j = 0; j < tri.Length; j++)
                {
                    if(tri[j].transform.childCount!=0)
                        tri[j].transform.GetChild(0).gameObject.SetActive(DataPrefab.ShowIcon);
                }
            }
        }
    }

    /// <summary>
    /// Style 1 sets a light palette and any other id a dark one. The first five bgSprites take the
    /// background color and the rest a second tone, so the array needs that layout. Decorations get
    /// alpha 0 in both styles. Empty cells are then redrawn with color 0.
    /// </summary>
    public void setShowStype(int id) {
        if (id == 1)
        {
            Camera.main.backgroundColor = new Color(238 / 255f, 245 / 255f, 207 / 255f, 1);
            for (int i = 0; i < bgSprites.Length; i++)
            {
                if (i < 5)
                {
                    bgSprites[i].color = new Color(238 / 255f, 245 / 255f, 207 / 255f, 1);
                }
                else
                {
                    bgSprites[i].color = new Color(180 / 255f, 180 / 255f, 180 / 255f, 1);
                }
            }
            for (int i = 0; i < decorations.Length; i++)
            {
                decorations[i].GetComponent<SpriteRenderer>().color=new Color(0,0,0,0);
            }
        }
        else{
			Camera.main.backgroundColor = new Color (30 / 255f, 10 / 255f, 51 / 255f, 1);
            for (int i = 0; i < bgSprites.Length; i++)
            {
                if (i < 5)
                {
                    bgSprites[i].color = new Color(30 / 255f, 10 / 255f, 51 / 255f, 1);
                }
                else
                {
                    bgSprites[i].color = new Color(48 / 255f, 32 / 255f, 55 / 255f, 1);
                }
            }

            for (int i = 0; i < decorations.Length; i++)
            {
                decorations[i].GetComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
            }
        }
        for (int i = 0; i < grids.Length; i++) {
            if (grids[i].colorIndex == -1) {
                gridBg.setColor(i,0);
            }
        }
        UIManager.Instance.setGameStypeUI(id);
    }

    /// <summary>
    /// Moves every sprite under the slots' parent, plus the first five bgSprites, to the "Boom"
    /// sorting layer or back to Default; this loop needs at least five bgSprites.
    /// </summary>
    public void setLayoutBoom(bool active) {
        SpriteRenderer[] child = gridPos[0].parent.GetComponentsInChildren<SpriteRenderer>();
        if (active)
        {
            for (int i = 0; i < child.Length; i++)
            {
                child[i].sortingLayerName = "Boom";
            }
            for (int i = 0; i < 5 ; i++)
            {
                bgSprites[i].sortingLayerName = "Boom";
            }
        }
        else
        {
            for (int i = 0; i < child.Length; i++)
            {
                child[i].sortingLayerName = "Default";
            }
            for (int i = 0; i < 5 ; i++)
            {
                bgSprites[i].sortingLayerName = "Default";
            }
        }
    }

	/// <summary>
	/// Maps a piece's _id to its fit test: 10 and 11 always fit, and any id not listed never fits.
	/// </summary>
	public bool checkTrianle(int index){
		//t1 t2 t2_2 t2_3 t3 t3_2 t4 t5
		if (index == 10 || index == 11) {
			return true;
		}else if (index == 0) {
			return checktrianle1 ();
		}else if (index == 1) {
			return checktrianle2 ();
		}else if (index == 5) {
			return checktrianle2_2 ();
		}else if (index == 6) {
			return checktrianle2_3 ();
		}else if (index == 2) {
			return checktrianle3 ();
		}else if (index == 7) {
			return checktrianle3_2 ();
		}else if (index == 3) {
			return checktrianle4 ();
		}else if (index == 4) {
			return checktrianle5 ();
		}else {
			return false;
		}
	}

	/// <summary>
	/// A single cell fits if any node has an empty cell.
	/// </summary>
	public bool checktrianle1(){
        for (int j = 0; j < hexaNodes.Length; j++)
        {
            for (int i = 0; i < hexaNodes[j].grids.Length; i++)
            {
                if (hexaNodes[j].grids[i].colorIndex == -1)
                {
                    return true;
                }
            }
        }
        return false;
	}

	/// <summary>
	/// Looks for two neighboring empty cells around a node, with the last cell wrapping to cell 0;
	/// with six cells, i=5 pairs with 0.
	/// </summary>
	public bool checktrianle2(){
        for (int j = 0; j < hexaNodes.Length; j++)
        {
            for (int i = 0; i < hexaNodes[j].grids.Length; i++)
            {
                if (i < hexaNodes[j].grids.Length - 1)
                {
                    if (hexaNodes[j].grids[i].colorIndex == -1 && hexaNodes[j].grids[i + 1].colorIndex == -1)
                    {
                        return true;
                    }
                }
                else
                {
                    if (hexaNodes[j].grids[i].colorIndex == -1 && hexaNodes[j].grids[0].colorIndex == -1)
                    {
                        return true;
                    }
                }
            }
        }
        return false;
	}

	/// <summary>
	/// Looks for empty cells two apart with wraparound; with six cells, i=5 pairs with k=1.
	/// </summary>
	public bool checktrianle2_2(){
        for (int j = 0; j < hexaNodes.Length; j++)
        {
            for (int i = 0; i < hexaNodes[j].grids.Length; i++)
            {
                // Subtracting the length once is enough while the offset is smaller than the
                // node's cell count.
                int k = i + 2 > hexaNodes[j].grids.Length - 1 ? i + 2 - hexaNodes[j].grids.Length : i + 2;
                if (hexaNodes[j].grids[i].colorIndex == -1 && hexaNodes[j].grids[k].colorIndex == -1)
                {
                    return true;
                }
            }
        }
        return false;
	}

	/// <summary>
	/// Looks for empty cells three apart, the opposite positions in a six-cell node; i=4 pairs with
	/// k=1.
	/// </summary>
	public bool checktrianle2_3(){
        for (int j = 0; j < hexaNodes.Length; j++)
        {
            for (int i = 0; i < hexaNodes[j].grids.Length; i++)
            {
                int k = i + 3 > hexaNodes[j].grids.Length - 1 ? i + 3 - hexaNodes[j].grids.Length : i + 3;
                if (hexaNodes[j].grids[i].colorIndex == -1 && hexaNodes[j].grids[k].colorIndex == -1)
                {
                    return true;
                }
            }
        }
        return false;
	}

	/// <summary>
	/// Looks for three consecutive empty cells around a node, with wraparound.
	/// </summary>
	public bool checktrianle3(){
        for (int j = 0; j < hexaNodes.Length; j++)
        {
            for (int i = 0; i < hexaNodes[j].grids.Length; i++)
            {
                int k = i + 1 > hexaNodes[j].grids.Length - 1 ? i + 1 - hexaNodes[j].grids.Length : i + 1;
                int k2 = i + 2 > hexaNodes[j].grids.Length - 1 ? i + 2 - hexaNodes[j].grids.Length : i + 2;
                if (hexaNodes[j].grids[i].colorIndex == -1 && hexaNodes[j].grids[k].colorIndex == -1 && hexaNodes[j].grids[k2].colorIndex == -1)
                {
                    return true;
                }
            }
        }
        return false;
	}

	/// <summary>
	/// Looks for every second cell being empty; with six cells, i=3 checks 3, 5 and 1.
	/// </summary>
	public bool checktrianle3_2(){
        for (int j = 0; j < hexaNodes.Length; j++)
        {
            for (int i = 0; i < hexaNodes[j].grids.Length; i++)
            {
                int k = i + 2 > hexaNodes[j].grids.Length - 1 ? i + 2 - hexaNodes[j].grids.Length : i + 2;
                int k2 = i + 4 > hexaNodes[j].grids.Length - 1 ? i + 4 - hexaNodes[j].grids.Length : i + 4;
                if (hexaNodes[j].grids[i].colorIndex == -1 && hexaNodes[j].grids[k].colorIndex == -1 && hexaNodes[j].grids[k2].colorIndex == -1)
                {
                    return true;
                }
            }
        }
        return false;
    }

	/// <summary>
	/// Looks for four consecutive empty cells around a node, with wraparound.
	/// </summary>
	public bool checktrianle4(){
        for (int j = 0; j < hexaNodes.Length; j++)
        {
            for (int i = 0; i < hexaNodes[j].grids.Length; i++)
            {
                int k = i + 1 > hexaNodes[j].grids.Length - 1 ? i + 1 - hexaNodes[j].grids.Length : i + 1;
                int k2 = i + 2 > hexaNodes[j].grids.Length - 1 ? i + 2 - hexaNodes[j].grids.Length : i + 2;
                int k3 = i + 3 > hexaNodes[j].grids.Length - 1 ? i + 3 - hexaNodes[j].grids.Length : i + 3;
                if (hexaNodes[j].grids[i].colorIndex == -1 && hexaNodes[j].grids[k].colorIndex == -1 && hexaNodes[j].grids[k2].colorIndex == -1 && hexaNodes[j].grids[k3].colorIndex == -1)
                {
                    return true;
                }
            }
        }
        return false;
	}

	/// <summary>
	/// Looks for five consecutive empty cells around a node; with six cells, i=2 checks 2, 3, 4, 5
	/// and 0.
	/// </summary>
	public bool checktrianle5(){
        for (int j = 0; j < hexaNodes.Length; j++)
        {
            for (int i = 0; i < hexaNodes[j].grids.Length; i++)
            {
                int k = i + 1 > hexaNodes[j].grids.Length - 1 ? i + 1 - hexaNodes[j].grids.Length : i + 1;
                int k2 = i + 2 > hexaNodes[j].grids.Length - 1 ? i + 2 - hexaNodes[j].grids.Length : i + 2;
                int k3 = i + 3 > hexaNodes[j].grids.Length - 1 ? i + 3 - hexaNodes[j].grids.Length : i + 3;
                int k4 = i + 4 > hexaNodes[j].grids.Length - 1 ? i + 4 - hexaNodes[j].grids.Length : i + 4;
                if (hexaNodes[j].grids[i].colorIndex == -1 && hexaNodes[j].grids[k].colorIndex == -1 && hexaNodes[j].grids[k2].colorIndex == -1 && hexaNodes[j].grids[k3].colorIndex == -1 && hexaNodes[j].grids[k4].colorIndex == -1)
                {
                    return true;
                }
            }
        }
        return false;
	}

    /// <summary>
    /// True when any cell is colored, the same test onShowHammer uses, but this loop scans every
    /// cell without stopping early.
    /// </summary>
    public bool checkIsHammerClick(){
        bool isHammer = false;
        for (int i = 0; i < grids.Length; i++)
        {
            if (grids[i].colorIndex != -1)
            {
                isHammer = true;
            }
        }
        return isHammer;
    }

    /// <summary>
    /// Hides the game and home panels, shows the tutorial panel and disables slots 1 and 3, so the
    /// tutorial deals only into slot 2.
    /// </summary>
    void StartTutorial() {
        if (DataPrefab.Tutorial) {
            UIManager.Instance.activeInGamePanelUI(false);
            UIManager.Instance.activeHomePanelUI(false);
            UIManager.Instance.tutorialStartPanelUI.gameObject.SetActive(true);
            gridPos[1].gameObject.SetActive(false);
            gridPos[3].gameObject.SetActive(false);
            tutorialStep = 1;
            Tutorial(tutorialStep);
        }
    }

    /// <summary>
    /// Restores the in-game panel and both slots, then reactivates and empties every cell, undoing
    /// the tutorial boards.
    /// </summary>
    void StopTutorial() {
        UIManager.Instance.activeInGamePanelUI(true);
        gridPos[1].gameObject.SetActive(true);
        gridPos[3].gameObject.SetActive(true);
        for (int j = 0; j < grids.Length; j++)
        {
            gridBg.activeGrid(j, true);
            grids[j].colorIndex = -1;
            gridBg.setColor(j, 0);
        }
    }

    /// <summary>
    /// Waits one second after a tutorial clear before building the next step.
    /// </summary>
    IEnumerator waitTutorialNext(int id) {
        yield return new WaitForSeconds(1f);
        Tutorial(id);
    }

    /// <summary>
    /// Steps 1 to 3 build fixed boards. Listed cells are colored or left empty, and every other
    /// cell is hidden and given color 5, so the fit checks and matching treat it as filled. The
    /// lists are rebuilt for each cell, so each setBgNext call gets at most one cell. Any later
    /// step closes the tutorial panel and shows the completion UI.
    /// </summary>
    void Tutorial(int id)
    {
        UIManager.Instance.tutorialStartPanelUI.showText(id);
        if (id == 1)
        {
            for (int j = 0; j < grids.Length; j++)
            {
                List<Grid> gs = new List<Grid>();
                if (j == 29 || j == 34 || j == 39 || j == 44)
                {
                    gridBg.activeGrid(j, true);
                    gridBg.setColor(j, 1);
                    grids[j].colorIndex = 1;
                    gs.Add(grids[j]);
                }
                else if (j == 35 || j == 40)
                {
                    gridBg.activeGrid(j, true);
                    gridBg.setColor(j, 0);
                    grids[j].colorIndex = -1;
                }
                else
                {
                    gridBg.activeGrid(j, false);
                    grids[j].colorIndex = 5;
                }
                setBgNext(gs.ToArray());
            }
            initTrianle(2, 1, 0.35f);
            TutorialScript.instance.Play_Hand_Tutorial1();
        }
        else if (id == 2)
        {
            decorations[1].gameObject.SetActive(true);
            for (int j = 0; j < grids.Length; j++)
            {
                List<Grid> gs = new List<Grid>();
                List<Grid> gs2 = new List<Grid>();
                if (j == 29 || j == 34 || j == 39)
                {
                    gridBg.activeGrid(j, true);
                    gridBg.setColor(j, 1);
                    grids[j].colorIndex = 1;
                    gs.Add(grids[j]);
                }
                else if (j == 30 || j == 36 || j == 41 || j == 45)
                {
                    gridBg.activeGrid(j, true);
                    gridBg.setColor(j, 2);
                    grids[j].colorIndex = 2;
                    gs2.Add(grids[j]);
                }
                else if (j == 35 || j == 40 || j == 44)
                {
                    gridBg.activeGrid(j, true);
                    gridBg.setColor(j, 0);
                    grids[j].colorIndex = -1;
                }
                else
                {
                    gridBg.activeGrid(j, false);
                    grids[j].colorIndex = 5;
                }
                setBgNext(gs.ToArray());
                setBgNext(gs2.ToArray());
            }
            initTrianle(2, 2, 0.35f);
            TutorialScript.instance.Play_Hand_Tutorial2();
            // The step-2 piece starts turned: the slot's Rotation1 is set to -240 while the
            // piece's own transform is set to 120 degrees.
            gridPos[2].GetComponent<TrianleRotation>().Rotation1 = -240;
            gridPos[2].GetChild(1).rotation = Quaternion.Euler(new Vector3(0,0, 120));
        }
        else if (id == 3) {
            decorations[1].gameObject.SetActive(false);
            for (int j = 0; j < grids.Length; j++)
            {
                List<Grid> gs = new List<Grid>();
                if (j == 29 || j == 34 || j == 39 || j == 44 || j == 30 || j == 36 || j == 41 || j == 45)
                {
                    gridBg.activeGrid(j, true);
                    gridBg.setColor(j, 1);
                    grids[j].colorIndex = 1;
                    gs.Add(grids[j]);
                }
                else if (j == 35 || j == 40)
                {
                    gridBg.activeGrid(j, true);
                    gridBg.setColor(j, 0);
                    grids[j].colorIndex = -1;
                }
                else
                {
                    gridBg.activeGrid(j, false);
                    grids[j].colorIndex = 5;
                }
                setBgNext(gs.ToArray());
            }
            initTrianle(2, 1, 0.35f);
            TutorialScript.instance.Play_Hand_Tutorial3();
        }
        else
        {
            // Reached after the third clear, when tutorialStep becomes 4.
            UIManager.Instance.tutorialStartPanelUI.gameObject.SetActive(false);
            TutorialScript.instance.activeTutorialCompleteUI(true);
        }
    }

	public void setTrianleUndo(int prefabIndex,int colorIndex){
		lastPrefabIndex = prefabIndex;
		lastColorIndex = colorIndex;
	}

    /// <summary>
    /// Records the last placement for undo: the piece's center, prefab, color, angle and slot. A
    /// non-zero center is what allows undo to run.
    /// </summary>
    public void setCenterTrianle(Transform center, int prefabIndex, int colorIndex,float rotation,int slot){
        undoPosition = center.position;
        undoPrefabIndex = prefabIndex;
        undoColorIndex = colorIndex;
        undoRotation = rotation;
        undoSlot = slot;
    }

    /// <summary>
    /// Updates only the undo color.
    /// </summary>
    public void setTrianleColor(int colorIndex) {
        undoColorIndex = colorIndex;
    }
}
