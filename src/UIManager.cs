/*
 * Acts as the scene's panel hub, which other scripts reach through the static Instance set in
 * Awake. The daily bonus, tutorial, shop and pause popups share one pattern: child 0 slides with
 * iTween to local y 0 or 1100, while a ValueTo tween on this object drives an update method that
 * sets the backdrop's black alpha and keeps the backdrop active only while the value is at least
 * 3. The delete, colour change, hammer and display modes share delPanelUI, moving their button
 * into it while on and back to inGamePanelUI when off. setGameStypeUI recolours images and texts
 * for one of two themes.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour {

	public static UIManager Instance;

	public InGamePanelUI inGamePanelUI;
	public PausepanelUI pausePanelUI;
	public HomePanelUI homePanelUI;
	public ShopPanelUI shopPanelUI;
	public OverGamePanelUI overGamePanelUI;
	public TutorialPanelUI tutorialPanelUI;
    public DailyBonusPanelUI dailyBonusPanelUI;
	public TutorialStartPanelUI tutorialStartPanelUI;
    public Transform delPanelUI,btnDel,btnHammer,btnHelp,btnDislay,btnColorChange;
    private bool isOpenDislay;
    [SerializeField]
    private Image[] changeImages;
    [SerializeField]
    private Text[] changeTexts;
    [SerializeField]
    private Transform imageBg;
    // Use this for initialization
	void Awake(){
		// Set in Awake so it exists before other objects' Start methods use it; when several
		// UIManagers wake, the last one wins.
		Instance = this;
	}

	void Start () {
		// Subscribed in Start and removed in OnDestroy, so a destroyed manager is no longer called
		// when a game starts.
		GameController.onStartGame += GameController_onStartGame;
	}

	void OnDestroy () {
		GameController.onStartGame -= GameController_onStartGame;
	}

	void GameController_onStartGame ()
	{
		activeHomePanelUI(false);
	}

	public void activeInGamePanelUI(bool active){
		inGamePanelUI.gameObject.SetActive (active);
	}

    public void activeDailyBonusPanelUI(bool active){
		// Backdrop alpha target out of 255: 235 (about 0.92) when isBanner is 1, otherwise 150
		// (about 0.59).
		float valueEnd;
		if (DataPrefab.isBanner == 1) {
			valueEnd = 235;
		} else {
			valueEnd = 150;
		}

        if (active)
        {
			// The game stays paused while the bonus popup is open and resumes as it closes.
			GameController.instance.onPauseGameClick();
			iTween.MoveTo(dailyBonusPanelUI.transform.GetChild(0).gameObject, iTween.Hash("y", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
			// The tween runs on this object, so UIManager must stay active for the fade to
			// complete.
			iTween.ValueTo(gameObject, iTween.Hash ("from", 0f, "to", valueEnd, "onupdate", "dailyBonusPanelUIUpdate", "onupdatetarget", gameObject, "time", 0.5f));
		}else{
            GameController.instance.onUnPauseClick();
			iTween.MoveTo(dailyBonusPanelUI.transform.GetChild(0).gameObject, iTween.Hash("y", 1100, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
			iTween.ValueTo(gameObject, iTween.Hash ("from", valueEnd, "to", 0f, "onupdate", "dailyBonusPanelUIUpdate", "onupdatetarget", gameObject, "time", 0.5f));
		 }
    }

    /// <summary>
    /// Alpha is value/255; below 3 the backdrop is deactivated, so it disappears as a fade-out
    /// reaches 0 and appears once a fade-in passes 3.
    /// </summary>
    void dailyBonusPanelUIUpdate(float value){
        dailyBonusPanelUI.GetComponent<Image>().color = new Color(0f,0f,0f,value/255f);
        if(value<3)
            dailyBonusPanelUI.gameObject.SetActive(false);
        else
            dailyBonusPanelUI.gameObject.SetActive(true);
	}
    
    public void activeTutorialPanelUI(bool active){
		float valueEnd;
		if (DataPrefab.isBanner == 1) {
			valueEnd = 235;
		} else {
			valueEnd = 150;
		}

        if (active)
        {
			// Unlike the bonus and pause popups, the tutorial does not pause the game.
			iTween.MoveTo(tutorialPanelUI.transform.GetChild(0).gameObject, iTween.Hash("y", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
			iTween.ValueTo(gameObject, iTween.Hash ("from", 0f, "to", valueEnd, "onupdate", "TotorialPanelUpdate", "onupdatetarget", gameObject, "time", 0.5f));
		}else{

				iTween.MoveTo (tutorialPanelUI.transform.GetChild (0).gameObject, iTween.Hash ("y", 1100, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
				iTween.ValueTo (gameObject, iTween.Hash ("from", valueEnd, "to", 0f, "onupdate", "TotorialPanelUpdate", "onupdatetarget", gameObject, "time", 0.5f));
		 }
    }

    void TotorialPanelUpdate(float value){
        tutorialPanelUI.GetComponent<Image>().color = new Color(0f,0f,0f,value/255f);
        if(value<3)
            tutorialPanelUI.gameObject.SetActive(false);
        else
            tutorialPanelUI.gameObject.SetActive(true);
	}
    
    public void activeShopUI(bool active){
		// The shop always fades to 150 whatever the banner state, and it does not pause the game.
		float valueEnd = 150;

        if(active){
			iTween.MoveTo(shopPanelUI.transform.GetChild(0).gameObject, iTween.Hash("y", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
			iTween.ValueTo(gameObject, iTween.Hash ("from", 0f, "to", valueEnd, "onupdate", "ShowShop", "onupdatetarget", gameObject, "time", 0.5f));
        }else{
			iTween.MoveTo(shopPanelUI.transform.GetChild(0).gameObject, iTween.Hash("y", 1100, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
			iTween.ValueTo(gameObject, iTween.Hash ("from", valueEnd, "to", 0f, "onupdate", "ShowShop", "onupdatetarget", gameObject, "time", 0.5f));
        }
    }

    void ShowShop(float value){
        shopPanelUI.GetComponent<Image>().color = new Color(0f,0f,0f,value/255f);
        if(value<3){
            shopPanelUI.gameObject.SetActive(false);
        }else{
            shopPanelUI.gameObject.SetActive(true);
        }
    }

	public void activeHomePanelUI(bool active){
		homePanelUI.gameObject.SetActive (active);
	}
	public void activeOverGameUI(bool active){
        // Game over pauses and shows its panel at once, without a tween.
        if(active)
          GameController.instance.onPauseGameClick();
        else
          GameController.instance.onUnPauseClick();
		overGamePanelUI.gameObject.SetActive (active);
	}

	public void activeDelPanelUI(bool active){
        // Returns early while display mode is open; the tutorial flag blocks delete and hammer
        // modes but not colour change.
        if(isOpenDislay)
            return;

		if(DataPrefab.Tutorial)
			return;

        GameController.instance.onShowDel(active);
		delPanelUI.gameObject.SetActive (active);
		if(active){
			btnDel.parent = delPanelUI;
		}else{
			btnDel.parent = inGamePanelUI.transform;
		}
    }
	public void activeColorChangePanelUI(bool active){
        if(isOpenDislay)
            return;
        
		GameController.instance.onColorChange(active);

		// Shares delPanelUI with delete mode, so turning either mode off hides the panel for both.
		delPanelUI.gameObject.SetActive (active);
		if(active){
			btnColorChange.parent = delPanelUI;
		}else{
			btnColorChange.parent = inGamePanelUI.transform;
		}
	}

	public void activeHammerPanelUI(bool active){
        if(isOpenDislay)
            return;
        
		if(DataPrefab.Tutorial)
			return;

        GameController.instance.onShowHammer(active);

		// The button is moved only if checkIsHammerClick is true after onShowHammer; delPanelUI
		// itself is not toggled here.
		if(GameController.instance.checkIsHammerClick()){
			if(active){
				btnHammer.parent = delPanelUI;
			}else{
				btnHammer.parent = inGamePanelUI.transform;
			}
        }
    }

	public void activePausePanelUI(bool active){
		float valueEnd;
		if (DataPrefab.isBanner == 1) {
			valueEnd = 235;
		} else {
			valueEnd = 150;
		}

        if(active){
			// Each opening of pause shows an interstitial ad before pausing.
			GlobalFunction.showInterAds();
            GameController.instance.onPauseGameClick();

			iTween.MoveTo(pausePanelUI.transform.GetChild(0).gameObject, iTween.Hash("y", 0, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
			iTween.ValueTo(gameObject, iTween.Hash ("from", 0f, "to", valueEnd, "onupdate", "UpdateValue", "onupdatetarget", gameObject, "time", 0.5f));
        }else{
			GameController.instance.onUnPauseClick();
			iTween.MoveTo(pausePanelUI.transform.GetChild(0).gameObject, iTween.Hash("y", 1100, "time", 0.5f, "easetype", iTween.EaseType.easeInOutBack, "islocal", true));
			iTween.ValueTo(gameObject, iTween.Hash ("from", valueEnd, "to", 0f, "onupdate", "UpdateValue", "onupdatetarget", gameObject, "time", 0.5f));
		 }
	}

	void UpdateValue(float value){
		pausePanelUI.GetComponent<Image>().color = new Color(0f,0f,0f,value/255f);
		if(value<3f)
			pausePanelUI.gameObject.SetActive(false);
		else
			pausePanelUI.gameObject.SetActive(true);
	}

    public void activeDislayPanelUI(bool active){
        // Set first so the delete, colour change and hammer methods return early while display
        // mode is open; the game stays paused for its duration.
        isOpenDislay = active;
        delPanelUI.gameObject.SetActive (active);
        GameController.instance.onShowDislay(active);
        if(active){
            GameController.instance.onPauseGameClick();
            btnDislay.parent = delPanelUI;
        }else{
            GameController.instance.onUnPauseClick();
            btnDislay.parent = inGamePanelUI.transform;
        }
    }

    /// <summary>
    /// styleNumber 1 hides imageBg and applies dark tints; any other value shows imageBg and
    /// applies light tints.
    /// </summary>
    public void setGameStypeUI(int styleNumber){
        if(styleNumber == 1){
			imageBg.gameObject.SetActive (false);
            // Images 0 to 10 get alpha 0.3 and later ones 0.15, then indexes 14 and 15 are
            // overridden with their own colours.
            for(int i = 0;i<changeImages.Length;i++){
                changeImages[i].color = new Color(0f,0f,0f,0.3f);
                if(i>10)
                changeImages[i].color = new Color(0f,0f,0f,0.15f);

                if(i == 14)
                    changeImages[i].color = new Color(0.23529412f, 0.24313726f, 0.20392157f, 0.64705884f);
                if(i == 15)
                    changeImages[i].color = new Color(1f, 1f, 1f, 0.15686275f);
                }         
            // The first two texts are drawn translucent and the rest opaque.
            for(int i = 0;i<changeTexts.Length;i++){
                if(i<2)
                    changeTexts[i].color = new Color(0.36078432f, 0.3254902f, 0.3254902f,0.5882353f);
                else
                    changeTexts[i].color = new Color(0.36078432f, 0.3254902f, 0.3254902f,1f);
                }
        }else{
			imageBg.gameObject.SetActive (true);
            for(int i = 0;i<changeImages.Length;i++){
                changeImages[i].color = new Color(1f,1f,1f,0.3f);
                if(i>10)
                changeImages[i].color = new Color(1f,1f,1f,0.15f);

                if(i == 14)
                    changeImages[i].color = new Color(0.13725491f, 0.0627451f, 0.16078432f, 0.64705884f);
                if(i == 15)
                    changeImages[i].color = new Color(1f, 1f, 1f, 1f);
                }    
                
             for(int i = 0;i<changeTexts.Length;i++){
                
                if(i<2)
                    changeTexts[i].color = new Color(0.98039216f, 0.98039216f, 0.98039216f,0.5882353f);
                else
                    changeTexts[i].color = new Color(0.98039216f, 0.98039216f, 0.98039216f,1);
                }  
        }
    }
}
