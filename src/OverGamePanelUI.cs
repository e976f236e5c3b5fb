/*
 * Fills the game-over panel each time it is enabled. The score, best score and coins count up from
 * 0 through iTween callbacks, and a title is chosen: the new-best title and badge when the score
 * equals the stored best, otherwise one of the first two at random. The home and replay buttons
 * play a click and call GlobalFunction.showInterAds, then switch panels through UIManager; replay
 * also restarts the game through GameController.
 */
using UnityEngine;
using UnityEngine.UI;

public class OverGamePanelUI : MonoBehaviour
{

	[SerializeField]
	private Text txtScore;
	[SerializeField]
	private Text txtBestScore;
	[SerializeField]
	private Text txtCoin;
	[SerializeField]
	private Text txtBestScoreText;
	[SerializeField]
	private Text txtCointext;
	[SerializeField]
	private Text[] titleText;
	[SerializeField]
	private Image imgNewBestScore;


	void OnEnable ()
	{
		// The score counts up over 1 s, and best and coins over 0.7 s, each calling its update
		// method by name.
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", DataPrefab.CurentScore, "onupdate", "UpdateScoreText", "onupdatetarget", gameObject, "time", 1f));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", DataPrefab.BestScore, "onupdate", "UpdateBestScoreText", "onupdatetarget", gameObject, "time", 0.7f));
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", DataPrefab.CurentCoin, "onupdate", "UpdateCurrentCoinText", "onupdatetarget", gameObject, "time", 0.7f));
        // Equality picks the new-best title, so a score that only ties an earlier best, or 0
        // against a best of 0, shows it too.
        if (DataPrefab.CurentScore == DataPrefab.BestScore)
        {
            titleText[0].gameObject.SetActive(false);
            titleText[1].gameObject.SetActive(false);
            titleText[2].gameObject.SetActive(true);
            imgNewBestScore.gameObject.SetActive(true);
        }
        else
        {
            titleText[0].gameObject.SetActive(false);
            titleText[1].gameObject.SetActive(false);
            titleText[2].gameObject.SetActive(false);
            // Range excludes 2, so only title 0 or 1 is drawn.
            int index = UnityEngine.Random.Range(0,2);
            titleText[index].gameObject.SetActive(true);
            imgNewBestScore.gameObject.SetActive(false);
        }
	}
	/// <summary>
	/// Pads to three digits: 7 shows 007, 42 shows 042.
	/// </summary>
	void UpdateScoreText(int value)
	{
		string result = string.Empty;
		if (value < 10)
		{
			result = "00" + value;
		}else if (value < 100)
		{
			result = "0" + value;
		}else
			result = string.Empty + value;
		txtScore.text = result;
	}

	void UpdateBestScoreText(int value)
	{
		string result = string.Empty;
		if (value < 10)
		{
			result = "00" + value;
		}else if (value < 100)
		{
			result = "0" + value;
		}else
			result = string.Empty + value;
		txtBestScore.text = result;
		// Runs on every tween step, as does the coin update.
		setPosText();

	}

	void UpdateCurrentCoinText(int value)
	{
		string result = string.Empty;
		if (value < 10)
		{
			result = "00" + value;
		}else if (value < 100)
		{
			result = "0" + value;
		}else
			result = string.Empty + value;
		txtCoin.text = result;
        setPosText();
    }
    private void setPosText()
    {
        // Measures the label texts txtBestScoreText and txtCointext, not the counters. It moves
        // both counters right 17 units per character past five in the longer label: an 8-character
        // label gives 3 * 17 = 51, so x 174. Labels of five characters or fewer leave the
        // positions as they are.
        float posX = 123;
        if (txtBestScoreText.text.Length > 5 || txtCointext.text.Length > 5)
        {
            int space = 0;
            if (txtBestScoreText.text.Length > txtCointext.text.Length)
            {
                space = (txtBestScoreText.text.Length - 5) * 17;

            }
            else
            {
                space = (txtCointext.text.Length - 5) * 17;
            }
            txtBestScore.GetComponent<RectTransform>().localPosition = new Vector3(posX + space, 44, 0);
            txtCoin.GetComponent<RectTransform>().localPosition = new Vector3(posX + space, -45, 0);
        }
    }

	public void btnHome()
	{
		SoundManager.Play_Click();
        GlobalFunction.showInterAds();
		UIManager.Instance.activeHomePanelUI(true);
		UIManager.Instance.activeOverGameUI(false);
	}
	public void btnRelay()
	{
		SoundManager.Play_Click();
		GlobalFunction.showInterAds();
		GameController.instance.onStartGameClick();
		UIManager.Instance.activeOverGameUI(false);
	}

}
