/*
 * Runs the in-game HUD: the score, best score and coin counters, the mission star panel and
 * progress ring, the special and boom charge bars, and the tool and display buttons. A start-game
 * event resets the counters, bars and price labels and starts a repeating mission animation.
 * AddScore then animates the score; when the new total reaches DataPrefab.Mission, it pays coins,
 * raises the target and sprays coin effects. The counters animate through iTween value tweens that
 * call UpdateText, UpdateBesScoreText and UpdateTotalCoinText by name. The two charge bars fill
 * through setAddSpecial and setAddBoomLoad and spawn prefabs when a finished tween leaves them
 * above 0.9. They also set flags that missionCompleteAni reads to delay its animation.
 */
using Firebase.Analytics;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InGamePanelUI : MonoBehaviour , IPointerClickHandler
{
    [SerializeField]
    private Text txtScore;
    [SerializeField]
    private Text txtBestScore;
    [SerializeField]
    private Text txtTotalCoin;

    [Header("Dislay Panel")]
    [SerializeField]
    private Transform dislayPanel;
    [SerializeField]
    private Transform btnDislayPanel;

    [Header("Special Load")]
    public Image imgSpecial;
    public Image imgBoom;
    public Transform center;
    [SerializeField]
    private GameObject speciallyTran;
    [SerializeField]
    private GameObject boomTran;
    [SerializeField]
    private GameObject boomMakeTran;
    [SerializeField]
    private GameObject speciallyMakeTran;
    [SerializeField]
    [Header("Object Text")]
    private Text txtChangeColorBdObj;
    [SerializeField]
    private Text txtDislayObj;
    [SerializeField]
    private Text txtHammerBdObj;
    [SerializeField]
    private Text txtDelBdObj;
    [Header("Mission Panel")]
    public RectTransform posCoin;
    [Header("Star Panel")]
    [SerializeField]
    private Transform starPanel;
    /// <summary>
    /// False until the first AddScore of a game. That call finds the star panel children and starts
    /// the random star animation, then sets this true.
    /// </summary>
    private bool timeToMakeScore;
    /// <summary>
    /// Score total as soon as a bonus arrives, ahead of the displayed text; it is set back to 0 at
    /// game start.
    /// </summary>
    private int targetScore;
    /// <summary>
    /// These are looked up by child index in the first AddScore of a game. Child 0 holds the star
    /// text animator, with text children 0 and 1; child 1 holds the star animator, with the bonus
    /// image as its child 0.
    /// </summary>
    private Animator starAni;
    private Animator starTextAni;
    private Text txtStarText;
    private Text txtStarTextBonus;
    private Image imgStarTextBonus;
    /// <summary>
    /// starAniRandom picks from this array at random for the bonus image, so it needs at least one
    /// entry for the index lookup to succeed.
    /// </summary>
    [SerializeField]
    private Sprite[] spriteStarTextBonus;
    /// <summary>
    /// Coin effect prefab, spawned at the star panel under goTranCoin by waitIntanCoinBonus.
    /// </summary>
    [SerializeField]
    private GameObject goFaceCoin;
    [SerializeField]
    private Transform goTranCoin;
    [SerializeField]
    private Transform bestScoreG;
    [SerializeField]
    private Transform totalCoinG;
    [SerializeField]
    [Header("Mission")]
    private Transform missionBackGound;
    [SerializeField]
    private Image imgLoadMission;
    [SerializeField]
    private Transform starPostion;
    /// <summary>
    /// Cached in OnEnable and read by missionAniRepeat.
    /// </summary>
    private Animator misionAni;
    /// <summary>
    /// Set as soon as a special bar fill target passes 0.9. missionCompleteAni and
    /// checkInstanceSpecial read it to wait for the charge effects.
    /// </summary>
    private bool wasLoadSpecial=false;
    /// <summary>
    /// Set as soon as a boom bar fill target passes 0.9. missionCompleteAni and
    /// checkInstanceSpecial read it too.
    /// </summary>
    private bool wasLoadBoom;

    public bool WasLoadSpecial
    {
        get { return wasLoadSpecial; }
        set { wasLoadSpecial = value; }
    }
    public bool WasLoadBoom
    {
        get { return wasLoadBoom; }
        set { wasLoadBoom = value; }
    }
    private void OnEnable()
    {
        // Cached here so it is set before missionAniRepeat first runs, 5 s after a game starts.
        misionAni = missionBackGound.GetComponent<Animator>();
     
        // Subscribes on every enable; OnDisable takes the handler off again.
        GameController.onStartGame += GameController_onStartGame;
       
    }
    private void OnDisable()
    {
        GameController.onStartGame -= GameController_onStartGame;
    }
    /// <summary>
    /// Runs on each onStartGame event and puts the HUD back to its starting state.
    /// </summary>
    private void GameController_onStartGame()
    {
        // The labels always hold plain digits, never an empty string: the coin and best score
        // tweens read theirs back with int.Parse.
        txtScore.text = "000";
        // With the target at 0, the next AddScore tweens up from zero.
        targetScore = 0;
        // Both counters tween from the value shown to the stored totals.
        AddTotalCoin();
        AddBestScore();
        // Hidden until the first score; with timeToMakeScore false, AddScore shows it again and
        // looks up its children.
        starPanel.gameObject.SetActive(false);
        timeToMakeScore = false;
        // Both charge bars are emptied.
        imgBoom.fillAmount = 0;
        imgSpecial.fillAmount = 0;
        // Stored data is reset before the tool price labels are read from it.
        DataPrefab.reStartDataAll();
        setColorChangeText(DataPrefab.ColorChange);
        setDelText(DataPrefab.DelPrice);
        setHammerText(DataPrefab.HammerPrice);
        setUndoText(DataPrefab.Undo);
        setPostIcon();
        // Repeats every 10 seconds after a 5 second delay; the last game's repeat is cancelled
        // first.
        CancelInvoke("missionAniRepeat");
        InvokeRepeating("missionAniRepeat", 5, 10f);
        Firebase.Analytics.FirebaseAnalytics.LogEvent("playing game");
    }
    public void btnShop()
    {
        SoundManager.Play_Click();
        UIManager.Instance.activeShopUI(true);
    }

    /// <summary>
    /// Adds the score.
    /// </summary>
    /// <param name="bonus">Bonus.</param>
    public void AddScore(int bonus)
    {
        // The score counts on from the last target, as a tween still running shows an in-between
        // value.
        int currentScore = targetScore;
        targetScore += bonus;
        // Tweens over 0.3 s from currentScore to the new total, calling UpdateText by name on each
        // update.
        iTween.ValueTo(gameObject, iTween.Hash("from", currentScore, "to", (currentScore + bonus), "onupdate", "UpdateText", "onupdatetarget", gameObject, "time",0.3f));
        // Only the first scoring call of a game takes this branch.
        if (!timeToMakeScore)
        {
            starPanel.gameObject.SetActive(true);
            starAni = starPanel.GetChild(1).GetComponent<Animator>();
            starTextAni= starPanel.GetChild(0).GetComponent<Animator>();
            txtStarText = starPanel.GetChild(0).GetChild(0).GetComponent<Text>();
            txtStarTextBonus= starPanel.GetChild(0).GetChild(1).GetComponent<Text>();
            imgStarTextBonus = starPanel.GetChild(1).GetChild(0).GetComponent<Image>();
            txtStarText.text = DataPrefab.Mission.ToString();
            starTalkShow(DataPrefab.Mission);
            // Random star animations start 5 seconds after the first score and repeat every 10
            // seconds, replacing those of the last game.
            CancelInvoke("starAniRandom");
            InvokeRepeating("starAniRandom", 5f, 10f);
            timeToMakeScore = true;
        }
       
        // Compares the new total, and takes at most one target step per call. Example: with
        // Mission at 600, a score of 550 plus a bonus of 60 gives 610, which pays 100 coins and
        // sets the target to 1200.
        if ((currentScore + bonus) >= DataPrefab.Mission)
        {
            // Fixed steps: 600 to 1200 pays 100, 1200 to 2100 pays 150, 2100 to 3300 pays 240, and
            // 3300 to 5000 pays 450 and also stores 450 as CoinMisson.
            switch (DataPrefab.Mission)
            {
                case 600:
                    DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin + 100);
                    DataPrefab.SaveMission(1200);
                    break;
                case 1200:
                    DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin + 150);
                    DataPrefab.SaveMission(2100);
                    break;
                case 2100:
                    DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin + 240);
                    DataPrefab.SaveMission(3300);
                    break;
                case 3300:
                    DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin + 450);
                    DataPrefab.SaveMission(5000);
                    DataPrefab.SaveCoinMission(450);
                    break;
                // Beyond the fixed steps, the award is twice CoinMisson and the target grows by
                // half, truncated to an int. So 5000 becomes 7500, then 11250; with CoinMisson at
                // 450, each step pays 900.
                default:
                    DataPrefab.SaveTotalCoin((DataPrefab.TotalCoin +
                        (DataPrefab.CoinMisson*2)));
                    DataPrefab.SaveMission((int)(DataPrefab.Mission * 1.5f));
                    break;
            }
            // Tweens the coin counter to the new total and moves the icons through setPostIcon.
            AddTotalCoin();
            SoundManager.Play_Coin();
            // DataPrefab.Mission now holds the new target saved above, so the label shows the next
            // goal.
            txtStarText.text = DataPrefab.Mission.ToString();
            starTextAni.Rebind();
            starTextAni.Play("starTextAni");
            // Starts the coin spray.
            StartCoroutine(waitIntanCoinBonus());
        }
    }
    /// <summary>
    /// Faces Coin
    /// </summary>
    /// <returns></returns>
    IEnumerator waitIntanCoinBonus()
    {   
        // Random.Range with ints excludes the top value, so 10 to 14 coins spawn, one every 0.1 s.
        int number = UnityEngine.Random.Range(10, 15);
        for(int i = 0; i<number; i++)
        {
            Instantiate(goFaceCoin, starPanel.position, Quaternion.identity, goTranCoin);
            yield return new WaitForSeconds(0.1f);
        }
    }   
    /// <summary>
    /// Set Text bonus missionstar
    /// </summary>
    /// <param></param>
    private void starTalkShow(int i)
    {
        
    }
    /// <summary>
    /// Set Text talk active special combo
    /// </summary>
    /// <param name="count"></param>
    public void setTalkShow( int count)
    {
        // Maps the combo count to a message: -1, 2, 3 and 4 have their own, while 0, 1 and 5 or
        // more all show Unbelievable!. The text and animator are set by the first AddScore call,
        // so before any score has been added they are unset.
        switch (count)
        {
            case -1:
                txtStarTextBonus.text = "Good Luck!";
                break;
            case 2:
                txtStarTextBonus.text = "Wow!";
                break;
            case 3:
                txtStarTextBonus.text = "Great!";
                break;
            case 4:
                txtStarTextBonus.text = "Perfect!";
                break;
            default:
                txtStarTextBonus.text ="Unbelievable!";
                break;
        }
        // Rebind resets the animator, so Play restarts the clip from its beginning.
        starTextAni.Rebind();
        starTextAni.Play("starTextAni");
    }
    /// <summary>
    /// Pads to at least three digits: 7 shows 007, 42 shows 042 and 1234 stays 1234.
    /// </summary>
    private void UpdateText(int value)
    {
        string result = string.Empty;
        if (value < 10)
        {
            result = "00" + value;
        }
        else if (value < 100)
        {
            result = "0" + value;
        }
        else
            result = string.Empty + value;
        txtScore.text = result;
    }
    /// <summary>
    /// Play Random starAni
    /// </summary>
    private void starAniRandom()
    {
        // Picks one of starAni1 to starAni5, since the int Range excludes 6.
        int index = UnityEngine.Random.Range(1, 6);
        starAni.Play("starAni" + index);
        imgStarTextBonus.sprite = spriteStarTextBonus[UnityEngine.Random.Range(0, spriteStarTextBonus.Length)];
    }
    /// <summary>
    /// Restarts MissionIdle only when layer 0 is already in that state, so any other state is left
    /// to run.
    /// </summary>
    private void missionAniRepeat()
    {
        if (misionAni.GetCurrentAnimatorStateInfo(0).IsName("MissionIdle"))
        {
            misionAni.Rebind();
            misionAni.Play("MissionIdle");
        }
    }
    /// <summary>
    /// Starts from the number on screen, so the count runs from the old best to
    /// DataPrefab.BestScore.
    /// </summary>
    public void AddBestScore()
    {
        int currentBestScore = int.Parse(txtBestScore.text);
        iTween.ValueTo(gameObject, iTween.Hash("from", currentBestScore, "to", (DataPrefab.BestScore), "onupdate", "UpdateBesScoreText", "onupdatetarget", gameObject, "time", 0.3f));
    }
    /// <summary>
    /// Same three-digit padding as UpdateText.
    /// </summary>
    private void UpdateBesScoreText(int value)
    {
        string result = string.Empty;
        if (value < 10)
        {
            result = "00" + value;
        }
        else if (value < 100)
        {
            result = "0" + value;
        }
        else
            result = string.Empty + value;
        txtBestScore.text = result;
    }
    public void AddTotalCoin()
    {
        int currentTotalcoin = int.Parse(txtTotalCoin.text);
        iTween.ValueTo(gameObject, iTween.Hash("from", currentTotalcoin, "to", (DataPrefab.TotalCoin), "onupdate", "UpdateTotalCoinText", "onupdatetarget", gameObject, "time", 0.3f));
        setPostIcon();
    }
    /// <summary>
    /// Shifts the best score group, the coin group and posCoin left by 20 units for each digit past
    /// three in the longer of the two numbers. Example: coins 12345 and best 800 give -26.2 - (5 -
    /// 3) * 20 = -66.2. With both at three digits or fewer, x stays -26.2.
    /// </summary>
    private void setPostIcon()
    {
        float posXBestScore = -26.2f;
        if (DataPrefab.TotalCoin.ToString().Length > 3 || DataPrefab.BestScore.ToString().Length > 3)
        {
            if (DataPrefab.TotalCoin.ToString().Length > DataPrefab.BestScore.ToString().Length)
            {
                posXBestScore = posXBestScore - ((DataPrefab.TotalCoin.ToString().Length - 3) * 20);
            }
            else
            {
                posXBestScore = posXBestScore - ((DataPrefab.BestScore.ToString().Length - 3) * 20);
            }
        }
       bestScoreG.GetComponent<RectTransform>().localPosition =  new Vector2(posXBestScore,17);
        totalCoinG.GetComponent<RectTransform>().localPosition = new Vector2(posXBestScore, -41);
        posCoin.localPosition = new Vector2(posXBestScore, -41);
    }
    /// <summary>
    /// Same three-digit padding, for the coin counter.
    /// </summary>
    private void UpdateTotalCoinText(int value)
    {
        string result = string.Empty;
        if (value < 10)
        {
            result = "00" + value;
        }
        else if (value < 100)
        {
            result = "0" + value;
        }
        else
            result = string.Empty + value;
        txtTotalCoin.text = result;
    }

    /// <summary>
    /// Reset MissionLoad
    /// </summary>
    public void ResetMissionLoad()
    {
        // Empties the mission ring and turns the star marker back to angle 0.
        imgLoadMission.fillAmount = 0;
        starPostion.eulerAngles = new Vector3(0, 0, 0);
    }  
    /// <summary>
    /// Update MissionLoad
    /// </summary>
    public void UpdateMissionLoad( )
    {
        // If currentValue and targetValuer were integers, this division would truncate, and the
        // bar would jump from 0 straight to 1.
        iTween.ValueTo(gameObject, iTween.Hash("from", imgLoadMission.fillAmount, "to", (DataManager.EMissionWork.currentValue /
            DataManager.EMissionWork.targetValuer), "onupdate",
            "WaitUpdateMissinLoad", "onupdatetarget", gameObject, "time", 0.2f));
        // Turns the star marker over 0.2 s to the same fraction of a turn in negative z: 3 done
        // out of 4 gives fill 0.75 and z -270.
        iTween.RotateTo(starPostion.gameObject, iTween.Hash("z", (DataManager.EMissionWork.currentValue /
            DataManager.EMissionWork.targetValuer) * -360f, "time", 0.2f, "easetype", iTween.EaseType.linear));
    }
    /// <summary>
    /// Called by name from the fill tween.
    /// </summary>
    private void WaitUpdateMissinLoad(float value)
    {
        imgLoadMission.fillAmount = value;
    }
    /// <summary>
    /// Plaer AnimationWhenComplete Mission
    /// </summary>
    public void missionCompleteAni()
    {
        // Waits for the charge effects: 3.5 s with both flags set, 2.1 s with one, and no wait
        // with none.
        if (wasLoadBoom || wasLoadSpecial)
        {
            if (wasLoadBoom && wasLoadSpecial)
            {
                Invoke("waitMissionCompleteAni", 3.5f);
            }
            else
            {
                Invoke("waitMissionCompleteAni", 2.1f);
            }
        }else
        {
            waitMissionCompleteAni();
        }    
    }

    private void waitMissionCompleteAni()
    {
        // Rebind first, so MissionComplete plays from its start even if it is already the current
        // state.
        missionBackGound.GetComponent<Animator>().Rebind();
        missionBackGound.GetComponent<Animator>().Play("MissionComplete");
    }

    #region btnTool Click

    /// <summary>
    /// Btns the del click.
    /// </summary>
    public void btnDelClick()
    {
        SoundManager.Play_Click();
        // The tool opens only when the coin total covers that tool's price.
        if (DataPrefab.TotalCoin >= DataPrefab.DelPrice)
        {
            // Opens the del panel if it is closed and closes it if it is open.
            UIManager.Instance.activeDelPanelUI(!UIManager.Instance.delPanelUI.gameObject.activeSelf);
        }
    }
    /// <summary>
    /// Btns the hammer click.
    /// </summary>
    public void btnHammerClick()
    {
        SoundManager.Play_Click();
        // Same coin gate as the del button, using the hammer price.
        if (DataPrefab.TotalCoin >= DataPrefab.HammerPrice)
        {
            UIManager.Instance.activeHammerPanelUI(!UIManager.Instance.delPanelUI.gameObject.activeSelf);
        }
    }
    public void btnPauseClick(bool active)
    {
        SoundManager.Play_Click();
        // True opens the pause panel and false closes it; PausepanelUI calls this with false to
        // close.
        UIManager.Instance.activePausePanelUI(active);
    }
    public void btnHelpClick()
    {
        // Toggles the tutorial panel, with no click sound.
        UIManager.Instance.activeTutorialPanelUI(!UIManager.Instance.tutorialPanelUI.gameObject.activeSelf);
    }
    public void btnDislayClick()
    {
        SoundManager.Play_Click();
        // Ignored while the tutorial flag is on.
        if (DataPrefab.Tutorial)
            return;
        UIManager.Instance.activeDislayPanelUI(!UIManager.Instance.delPanelUI.gameObject.activeSelf);
        // The slide direction follows delPanelUI's active state after the toggle call. Opening
        // moves the panel to local y 100 and its button to 200; closing moves both to 0 and then
        // hides them in unactiveBtnDislay.
        if (UIManager.Instance.delPanelUI.gameObject.activeSelf)
        {
            dislayPanel.gameObject.SetActive(true);
            iTween.MoveTo(dislayPanel.gameObject, iTween.Hash("y", 100, "islocal", true, "time", 0.3f));
            btnDislayPanel.gameObject.SetActive(true);
            iTween.MoveTo(btnDislayPanel.gameObject, iTween.Hash("y", 200, "islocal", true, "time", 0.3f));
        }
        else
        {
            iTween.MoveTo(dislayPanel.gameObject, iTween.Hash("y", 0, "islocal", true, "oncomplete", "unactiveBtnDislay", "oncompletetarget", gameObject, "time", 0.3f));
            iTween.MoveTo(btnDislayPanel.gameObject, iTween.Hash("y", 0, "islocal", true, "oncomplete", "unactiveBtnDislay", "oncompletetarget", gameObject, "time", 0.3f));
        }
    }
    /// <summary>
    /// Same slide as btnDislayClick, without the tutorial check and without calling
    /// activeDislayPanelUI on open. Closing still reaches it through unactiveBtnDislay.
    /// </summary>
    public void btnDislayClick(bool show)
    {
        if (show)
        {
            dislayPanel.gameObject.SetActive(true);
            iTween.MoveTo(dislayPanel.gameObject, iTween.Hash("y", 100, "islocal", true, "time", 0.3f));
            btnDislayPanel.gameObject.SetActive(true);
            iTween.MoveTo(btnDislayPanel.gameObject, iTween.Hash("y", 200, "islocal", true, "time", 0.3f));
        }
        else
        {
            iTween.MoveTo(dislayPanel.gameObject, iTween.Hash("y", 0, "islocal", true, "oncomplete", "unactiveBtnDislay", "oncompletetarget", gameObject, "time", 0.3f));
            iTween.MoveTo(btnDislayPanel.gameObject, iTween.Hash("y", 0, "islocal", true, "oncomplete", "unactiveBtnDislay", "oncompletetarget", gameObject, "time", 0.3f));
        }
    }
    /// <summary>
    /// Both closing tweens name this as their callback, so it runs once for each tween.
    /// </summary>
    private void unactiveBtnDislay()
    {
        UIManager.Instance.activeDislayPanelUI(false);
        dislayPanel.gameObject.SetActive(false);
        btnDislayPanel.gameObject.SetActive(false);
    }
    public void btnColorChangeClick()
    {
        SoundManager.Play_Click();
        // Coins are checked only while the panel is closed, so closing never depends on the price.
        if (!UIManager.Instance.delPanelUI.gameObject.activeSelf)
        {
            if (DataPrefab.TotalCoin < DataPrefab.ColorChange)
            {
                return;
            }
        }
        UIManager.Instance.activeColorChangePanelUI(!UIManager.Instance.delPanelUI.gameObject.activeSelf);
    }
    public void btnDislay2Click()
    {
        SoundManager.Play_Theme();
        GameController.instance.setShowIcon();
    }
    public void btnDislay1Click()
    {
        SoundManager.Play_Theme();
        // Toggles between styles 1 and 2, and any other stored value becomes 1. The new style is
        // applied to the game, then saved.
        if (DataPrefab.StypeGame == 1)
        {
            DataPrefab.StypeGame = 2;
        }
        else
        {
            DataPrefab.StypeGame = 1;
        }
        GameController.instance.setShowStype(DataPrefab.StypeGame);
        DataPrefab.SaveStypeGame(DataPrefab.StypeGame);
    }
    #endregion

    #region Special and Boom
    /// <summary>
    /// InstanceSpecially
    /// </summary>
    /// <param name="position"></param>
    public void intanceSpecially(Vector3 position)
    {
        // Spawned at the given world position with no parent.
        Instantiate(speciallyTran, position, Quaternion.identity);
    }
    /// <summary>
    /// Update SpecialLoad
    /// </summary>
    /// <param name="incremental"></param>
    public void setAddSpecial(float incremental)
    {
        
        // The flag is set at once from the target, while the spawn waits until the tween's
        // oncomplete finds the fill above 0.9. Example: 0.8 plus 0.15 sets wasLoadSpecial now, and
        // 0.3 s later UpdateSpecialComplete schedules checkInstanceSpecial 0.2 s later.
        float current = imgSpecial.fillAmount;
        iTween.ValueTo(gameObject, iTween.Hash("from", current, "to", (current + incremental), "onupdate", "UpdateSpecial", "onupdatetarget", gameObject, "time", 0.3f,
            "oncomplete", "UpdateSpecialComplete", "oncompletetarget", gameObject));
        if (current+incremental > 0.9f)
        {
            wasLoadSpecial = true;
        }
    }
    private void UpdateSpecial(float value)
    {
        imgSpecial.fillAmount = value;
    }
    /// <summary>
    /// WaitInstanceSpecial
    /// </summary>
    private void UpdateSpecialComplete()
    {
        if (imgSpecial.fillAmount > 0.9f)
        {
            Invoke("checkInstanceSpecial", 0.2f);
        }

    }
    private void checkInstanceSpecial()
    {
        // If the boom bar is also charged, the spawn is delayed by 1 s.
        if (wasLoadBoom)
        {
            Invoke("instanceSpecial", 1);
        }
        else
        {
            instanceSpecial();
        }
    }
    //InstanceSpecial
    private void instanceSpecial()
    {
        // Empties the bar, plays the bonus sound and spawns boomTran at the bar's position.
        imgSpecial.fillAmount = 0;
        SoundManager.Play_Bonus();
        Instantiate(boomTran, imgSpecial.rectTransform.position, Quaternion.identity);
    }
    /// <summary>
    /// IntanceEffectBoomMake
    /// </summary>
    /// <param name="pos"></param>
    public void intanceBoomMakeEffect( Vector3 pos)
    {
        Instantiate(boomMakeTran, pos, Quaternion.identity);
    }
    /// <summary>
    /// Update BoomLoad
    /// </summary>
    /// <param name="incremental"></param>
    public void setAddBoomLoad(float incremental)
    {
        float current = imgBoom.fillAmount;
        iTween.ValueTo(gameObject, iTween.Hash("from", current, "to", (current + incremental), 
            "onupdate", "UpdateBoomLoad", "onupdatetarget", gameObject, "time", 0.3f,
            "oncomplete","UpdateBoomLoadComplete", "oncompletetarget", gameObject));
        // Set from the target as soon as the tween starts, the same way as the special flag.
        if (current + incremental > 0.9f)
        {
            wasLoadBoom = true;
        }
    }
    private void UpdateBoomLoad(float value)
    {
        imgBoom.fillAmount = value;
    }
    /// <summary>
    /// Unlike the special bar, the boom bar spawns speciallyMakeTran as soon as its tween finishes,
    /// with no extra delay or flag check.
    /// </summary>
    private void UpdateBoomLoadComplete()
    {
        if (imgBoom.fillAmount > 0.9f)
        {
            imgBoom.fillAmount = 0;
            SoundManager.Play_Bonus();
            Instantiate(speciallyMakeTran, imgBoom.rectTransform.position, Quaternion.identity);
        }
    }
    #endregion
    #region Star
    public void showStarTextAni()
    {
        // Uses starTextAni found in AddScore, then replays the star text clip from its start.
        starTalkShow(0);
        starTextAni.Rebind();
        starTextAni.Play("starTextAni");
    }
    public void ShowMissionInfo()
    {
        // Hands off to the MissionAniEvent on missionBackGound.
        missionBackGound.GetComponent<MissionAniEvent>().ShowInfo();
    }
    private void hideMissionInfo()
    {
        missionBackGound.GetComponent<MissionAniEvent>().HideInfo();
    }
    #endregion

    /// <summary>
    /// Sets the undo text.
    /// </summary>
    /// <param name="undo">Undo.</param>
    public void setUndoText(int undo)
    {
        txtChangeColorBdObj.text = undo.ToString();
    }
    /// <summary>
    /// Sets the color change text.
    /// </summary>
    /// <param name="colorChange">Color change.</param>
    public void setColorChangeText(int colorChange)
    {
        txtDislayObj.text = colorChange.ToString();
    }
    /// <summary>
    /// Sets the hammer text.
    /// </summary>
    /// <param name="hammer">Hammer.</param>
    public void setHammerText(int hammer)
    {
        txtHammerBdObj.text = hammer.ToString();
    }
    /// <summary>
    /// Sets the del text.
    /// </summary>
    /// <param name="del">Del.</param>
    public void setDelText(int del)
    {
        txtDelBdObj.text = del.ToString();
    }
    /// <summary>
    /// True while the display panel object is active. It stays true during the closing slide, until
    /// unactiveBtnDislay runs.
    /// </summary>
    public bool wasShowDislayPanel
    {
        get { return dislayPanel.gameObject.activeSelf; }
    }
    public void OnPointerClick(PointerEventData eventData)
    {
        // Any click landing on an object not named bg closes the mission info.
        if (eventData.pointerEnter.name != "bg")
        {
            hideMissionInfo();
        }
    }
}
