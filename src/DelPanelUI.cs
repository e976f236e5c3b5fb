using UnityEngine;
using UnityEngine.EventSystems;

public class DelPanelUI : MonoBehaviour,IPointerClickHandler {
	public void OnPointerClick (PointerEventData eventData)
	{
		if(eventData.pointerEnter.name=="DelPanelUI")
		{
			// Backdrop clicks close the panel only while colorChangeSlot is non-zero.
			if(DataManager.colorChangeSlot!=0)
			{
				UIManager.Instance.activeColorChangePanelUI(false);
			}
		}
	}
}
