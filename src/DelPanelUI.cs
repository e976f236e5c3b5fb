using UnityEngine;
using UnityEngine.EventSystems;

public class DelPanelUI : MonoBehaviour,IPointerClickHandler {
	public void OnPointerClick (PointerEventData eventData)
	{
		if(eventData.pointerEnter.name=="DelPanelUI")
		{
			// Backdrop clicks close the panel only while numDel is non-zero.
			if(DataManager.numDel!=0)
			{
				UIManager.Instance.activeColorChangePanelUI(false);
			}
		}
	}
}
