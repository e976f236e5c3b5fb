using UnityEngine;

/// <summary>
/// One colour button of the colour-change panel; button k-1 under the panel holds colour k.
/// </summary>
public class ColorChangeScript : MonoBehaviour {

	[SerializeField] int color;

	/// <summary>
	/// Gives this colour to the piece in tray slot colorChangeSlot, charges the colour-change price
	/// and doubles it for the next use, then closes the panel.
	/// </summary>
	void OnMouseDown(){
		TrianleController trian = GameController.instance.gridPos[DataManager.colorChangeSlot].GetComponentInChildren<TrianleController>();
		trian.colorChange(color);
		SoundManager.Play_ColorChange();
		Instantiate(GameController.instance.colorChangeEffect, trian.transform.position, Quaternion.identity);
		DataPrefab.SaveTotalCoin(DataPrefab.TotalCoin - DataPrefab.ColorChange);
		UIManager.Instance.inGamePanelUI.AddTotalCoin();
		DataPrefab.SaveColorChangePrice(DataPrefab.ColorChange * 2);
		UIManager.Instance.inGamePanelUI.setColorChangeText(DataPrefab.ColorChange);
		UIManager.Instance.activeColorChangePanelUI(false);
	}
}
