/*
 * Gives a pressed UI element a grow effect: pointer down tweens it to 1.2 scale in 0.2 seconds,
 * and pointer up tweens it back to 1.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ButtonScale : EventTrigger {
	public override void OnPointerDown (PointerEventData eventData)
	{
		iTween.ScaleTo (this.gameObject, iTween.Hash ("Scale", new Vector3 (1.2f, 1.2f, 1.2f), "time", 0.2f, "easetype", iTween.EaseType.easeInQuad));
	}

	public override void OnPointerUp (PointerEventData data)
	{
		iTween.ScaleTo (this.gameObject, iTween.Hash ("Scale", new Vector3 (1, 1, 1), "time", 0.2f, "easetype", iTween.EaseType.easeOutQuad));
	}
}
