/*
 * Closes the tutorial through the in-game panel's btnHelpClick, either from the close button or
 * from a click landing on the object named TutorialPanelUI.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class TutorialPanelUI : MonoBehaviour, IPointerClickHandler {

	public void OnPointerClick(PointerEventData eventData){
		if(eventData.pointerEnter.name == "TutorialPanelUI"){
			UIManager.Instance.inGamePanelUI.btnHelpClick();
		}
	}

	public void btnClose(){
		UIManager.Instance.inGamePanelUI.btnHelpClick();
	}
}
