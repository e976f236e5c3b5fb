/*
 * Shows a seven-day login streak each time the panel is enabled. It compares now with the saved
 * DataPrefab.TimeSubmit, then advances, keeps or restarts DataPrefab.DailyCount, restyles the day
 * slots to match, and stores the current day in dayBonus. btnOk, or a click on the panel's own
 * backdrop, pays bonusCoins[dayBonus], refreshes the in-game coins and closes the panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;

public class DailyBonusPanelUI : MonoBehaviour,IPointerClickHandler {
	[SerializeField] Transform[] dailyBonusBgs;
	[SerializeField]
	Sprite[] dailyBonusSprites;

	[SerializeField] RectTransform contentTransform;
	/// <summary>
	/// Coins per streak day, indexed by dayBonus; the count cycles 0 to 6, so day 6 pays 1200.
	/// </summary>
	private int[] bonusCoins = {400, 480, 580, 700, 840, 1000, 1200};
	private int dayBonus = 0;
	void  OnEnable (){
		loadDailyBonus ();
	}

	private void loadDailyBonus()
	{
		string dateString = DateTime.Now.ToString("yyyy,MM,dd,HH,mm,ss");
		string[] dateTime =  dateString.Split(new char[]{','});
			
		// Rebuilds the local wall-clock time with a zero offset; this is the value the saved
		// submit time is subtracted from.
		DateTimeOffset now = new DateTimeOffset(int.Parse(dateTime[0]),int.Parse(dateTime[1]),int.Parse(dateTime[2]),int.Parse(dateTime[3]),int.Parse(dateTime[4]),int.Parse(dateTime[5]),TimeSpan.Zero);
		
		// Past the last day the count goes to -1, so the one-day increment wraps it to 0: 6
		// becomes -1, then 0.
		if(DataPrefab.DailyCount>5)
		{
			DataPrefab.SaveDailyCount(-1);
		}
		if((now-DataPrefab.TimeSubmit).TotalDays>=2)
		{
			DataPrefab.SaveDailyCount(0);
			// A gap of two days or more restarts the streak: slots from index 1 up get the
			// unclaimed look, then slot 0 is highlighted and animated.
			for(int i = 1;i<dailyBonusBgs.Length;i++)
			{
				dailyBonusBgs[i].GetChild(2).gameObject.SetActive(true);
				dailyBonusBgs[i].GetChild(0).gameObject.SetActive(false);
				
				dailyBonusBgs[i].GetChild(1).gameObject.SetActive(true);
				dailyBonusBgs[i].GetChild(3).gameObject.SetActive(false);
				dailyBonusBgs[i].GetChild(4).gameObject.SetActive(false);
				dailyBonusBgs[i].GetComponent<Image>().sprite = dailyBonusSprites[0];
			}	
			dailyBonusBgs[DataPrefab.DailyCount].GetChild(3).gameObject.SetActive(true);

			dailyBonusBgs[DataPrefab.DailyCount].GetChild(2).gameObject.SetActive(true);
			dailyBonusBgs[DataPrefab.DailyCount].GetComponent<Animator>().Play("dailyBonusAni");
			dayBonus=0;
		}else
		{
			if((now-DataPrefab.TimeSubmit).TotalDays>=1)
			{
				DataPrefab.SaveDailyCount(DataPrefab.DailyCount+1);
				// With a gap of one to two days, slots before the new count get the claimed sprite
				// and the rest the unclaimed look.
				for(int i = 0;i<dailyBonusBgs.Length;i++)
				{
					if(i>=DataPrefab.DailyCount)
					{
						dailyBonusBgs[i].GetChild(2).gameObject.SetActive(true);
						dailyBonusBgs[i].GetChild(0).gameObject.SetActive(false);
						
						dailyBonusBgs[i].GetChild(1).gameObject.SetActive(true);
						dailyBonusBgs[i].GetChild(3).gameObject.SetActive(false);
						dailyBonusBgs[i].GetChild(4).gameObject.SetActive(false);
						dailyBonusBgs[i].GetComponent<Image>().sprite = dailyBonusSprites[0];
					}
					else
					{
						dailyBonusBgs[i].GetChild(0).gameObject.SetActive(false);
						dailyBonusBgs[i].GetChild(1).gameObject.SetActive(false);
						dailyBonusBgs[i].GetChild(2).gameObject.SetActive(false);
						dailyBonusBgs[i].GetChild(3).gameObject.SetActive(true);
						dailyBonusBgs[i].GetChild(3).localScale=new Vector3(1,1,1);
						dailyBonusBgs[i].GetChild(4).gameObject.SetActive(false);
						dailyBonusBgs[i].GetComponent<Image>().sprite = dailyBonusSprites[1];
					}
					
				}
				dailyBonusBgs[DataPrefab.DailyCount].GetChild(3).gameObject.SetActive(true);
				dailyBonusBgs[DataPrefab.DailyCount].GetChild(2).gameObject.SetActive(true);
				dayBonus = DataPrefab.DailyCount;
				dailyBonusBgs[DataPrefab.DailyCount].GetComponent<Animator>().Play("dailyBonusAni");
			}
		}
		// The timestamp is rewritten on every opening, so later gaps count from this visit; under
		// a day nothing changes and dayBonus keeps its value.
		DataPrefab.setDateTime(DateTime.Now);
	
	}
	public void btnOk()
	{
		DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin+bonusCoins[dayBonus]);
		UIManager.Instance.inGamePanelUI.AddTotalCoin();
		UIManager.Instance.activeDailyBonusPanelUI(false);
	}
	/// <summary>
	/// Only clicks whose entered object is named DailyBonusPanelUI, the panel rather than a child,
	/// act as OK.
	/// </summary>
	public void OnPointerClick (PointerEventData eventData)
	{
		if(eventData.pointerEnter.name=="DailyBonusPanelUI")
		{
			btnOk();
		}
	}
}
