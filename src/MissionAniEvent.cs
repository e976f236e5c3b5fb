/*
 * Drives the mission banner and its coin reward. ShowInfo fills the mission text from
 * DataManager.EMissionWork and switches the text animator between its in and out states.
 * changeMission resets progress, picks the next mission and shows it, and addCoin credits the
 * reward. A five-second countdown started by timeCount runs in Update and ends on expiry, on
 * closeTimeCount, or when a rewarded video completes. Each ending plays MissionCoinBonus, and
 * isBonus records whether the reward is doubled; addCoin reads isBonus as those endings leave it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MissionAniEvent : MonoBehaviour
{
    [SerializeField]
    private Animator anim_inMissionText;

    [SerializeField]
    private Text missionText;

    [SerializeField]
    [Header("")]
    private Image coinImg;
    [SerializeField]
    private Image mainImg;

    [Header("")]
    [SerializeField]
    private Text txt_timeCount;

    private bool isTimeCount;

    private int count = 5;

    private float cstartTime;

    private bool isBonus;

    public void addCoin()
    {
        // With the bonus from a watched video the reward is doubled, so a reward of 50 adds 100
        // coins.
        if (isBonus)
        {
            DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin + (DataManager.EMissionWork.reward * 2));
        }
        else
        {
            DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin + DataManager.EMissionWork.reward);
        }
        UIManager.Instance.inGamePanelUI.AddTotalCoin();
    }

    public void changeMission()
    {
        // Progress is zeroed and the load bar reset before DataManager switches mission, so the
        // new mission starts from 0.
        DataManager.EMissionWork.currentValue = 0f;
        UIManager.Instance.inGamePanelUI.ResetMissionLoad();
        DataManager.changeMission();
        GameController.instance.selectMission();
        // ShowInfo runs last so the text shows the new mission's description, target and reward.
        ShowInfo();
    }

    /// <summary>
    /// Raises the reward images above the board and sets isRewardShowing while the reward
    /// animation plays; setSortLayerEnd undoes both.
    /// </summary>
    public void setSortLayerStart()
    {
        coinImg.GetComponent<Canvas>().sortingOrder = 4;
        mainImg.GetComponent<Canvas>().sortingOrder = 5;
        GameController.instance.isRewardShowing = true;
    }
    public void setSortLayerEnd()
    {
        coinImg.GetComponent<Canvas>().sortingOrder = -2;
        mainImg.GetComponent<Canvas>().sortingOrder = -1;
        GameController.instance.isRewardShowing = false;
    }

    public void ShowInfo()
    {
        string text = GameLanguage.getText(DataManager.EMissionWork.description);
        // In the localized description ## stands for the target and $$ for the reward; with target
        // 10 and reward 50, "Make ## for $$" becomes "Make 10 for 50".
        text = text.Replace("##", DataManager.EMissionWork.targetValuer.ToString());
        text = text.Replace("$$", DataManager.EMissionWork.reward.ToString());
        // If the in animation is current, the out animation plays; otherwise the in animation
        // plays. Rebind resets the animator first so Play starts from a clean state.
        if (anim_inMissionText.GetCurrentAnimatorStateInfo(0).IsName("missionTextAni"))
        {
            anim_inMissionText.Rebind();
            anim_inMissionText.Play("missionTextOutAni");
        }
        else
        {
            anim_inMissionText.Rebind();
            anim_inMissionText.Play("missionTextAni");
        }
        missionText.text = text;
    }

    public void HideInfo()
    {
        // The hide animation plays only when the in animation is the current state.
        if (anim_inMissionText.GetCurrentAnimatorStateInfo(0).IsName("missionTextAni"))
        {
            anim_inMissionText.Rebind();
            anim_inMissionText.Play("missionTextOutAni");
        }
    }

    public void showTest()
    {
        Debug.Log("Show Test");
    }
    // Update is called once per frame
    void Update()
    {
        if (isTimeCount)
        {
            // Seconds left, truncated toward zero: 1.3 s after the start gives (int)3.7 = 3.
            count = (int)(5f - (Time.time - cstartTime));
            if (count <= 0)
            {
                count = 0;
                isTimeCount = false;
                // Expiry forfeits the bonus and plays the same animation as closeTimeCount.
                isBonus = false;
                GetComponent<Animator>().Play("MissionCoinBonus");
            }
            txt_timeCount.text = "(" + count + ")";
        }
    }

    public void timeCount()
    {
        isTimeCount = true;
        count = 5;
        cstartTime = Time.time;
    }

    public void btnAdsClick()
    {
        // The listener is handed to GlobalFunction.videoButtonClicked, which decides when to
        // invoke it.
        UnityEngine.Events.UnityEvent complete_adsRewarded = new UnityEngine.Events.UnityEvent();
        complete_adsRewarded.AddListener(() =>
        {
            callcompleteadsrewarded();
        });
        GlobalFunction.videoButtonClicked(complete_adsRewarded);
    }

    private void callcompleteadsrewarded()
    {
        // Stopping the countdown first keeps Update from later clearing isBonus.
        isTimeCount = false;
        isBonus = true;
        GetComponent<Animator>().Play("MissionCoinBonus");
    }

    public void closeTimeCount()
    {
        isTimeCount = false;
        isBonus = false;
        GetComponent<Animator>().Play("MissionCoinBonus");
    }
}
