/*
 * Shop buttons wrap their reward in a UnityEvent and pass it with the pack index to
 * GlobalFunction.purchase, so coins or ad removal are applied only when that callback is invoked.
 * addCoin saves the new total and animates the label. Clicks on the backdrop or the close button
 * hide the shop through UIManager.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class ShopPanelUI : MonoBehaviour, IPointerClickHandler {

	[SerializeField]
	private Text totalMoney;

	public void btnRemoveAds(int typeKey){

		UnityEvent myEvent = new UnityEvent();
		myEvent.AddListener(() => callremoveads());
		GlobalFunction.purchase(typeKey,myEvent);

	}

	public void callremoveads(){
		PlayerPrefs.SetInt ("removeads", 1);
		GlobalFunction.isRemoveAds = true;
		GlobalFunction.showBannerAds(false);
	}

	public void btnBuyCoin(int typePack){
		UnityEvent myEvent = new UnityEvent();
		myEvent.AddListener(() => addCoin(typePack));
		GlobalFunction.purchase(typePack,myEvent);
	}

	public void addCoin(int typeOfCoin){
		// An index outside the array falls back to pack 0; pack 2 adds 20000 coins.
		int moneyPack = (typeOfCoin >= 0 && typeOfCoin < moneyOfPack.Length) ? moneyOfPack[typeOfCoin] : moneyOfPack[0];
		int curTotalMoney = DataPrefab.TotalCoin;
		DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin + moneyPack);
		// count money
		iTween.ValueTo (gameObject, iTween.Hash ("from", curTotalMoney, "to", curTotalMoney+moneyPack, "onupdate", "UpdateText", "onupdatetarget", gameObject, "time", 0.3f));

		UIManager.Instance.inGamePanelUI.AddTotalCoin();
	}

	/// <summary>
	/// Pads to three digits: 7 shows "007", 42 shows "042", and 150 stays "150".
	/// </summary>
	void UpdateText(int newValue){
		string addValue = string.Empty;
		if(newValue < 10){
			addValue = "00"+newValue;
		}else if (newValue < 100) {
			addValue = "0"+newValue;
		} else {
			addValue = ""+newValue;
		}

		totalMoney.text = addValue;
	}

	private int[] moneyOfPack = { 3000,
						 9500,
						 20000,
						 40000,
						 140000};

	void OnEnable(){
		totalMoney.text = DataPrefab.TotalCoin.ToString();
	}


	public void OnPointerClick(PointerEventData eventData){
		// Only clicks whose entered object is named ShopPanelUI close the shop, so clicks on its
		// children do not.
		if(eventData.pointerEnter.name == "ShopPanelUI"){
			UIManager.Instance.activeShopUI(false);
		}
	}

	public void callrestorepurchase(){
	}

	public void btnRestoreClick(int typePack){
		UnityEvent myEvent = new UnityEvent();
		myEvent.AddListener(() => callrestorepurchase());
		GlobalFunction.purchase(typePack,myEvent);
	}

	public void btnClose(){
		UIManager.Instance.activeShopUI(false);
	}
}
