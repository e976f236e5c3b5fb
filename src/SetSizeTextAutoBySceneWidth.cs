/*
 * Once in Awake, scales the Text font size by the parent's current height over hParentStart, then
 * removes itself; size 40 with a 1920 design and 960 height becomes 20.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetSizeTextAutoBySceneWidth : MonoBehaviour {
	public RectTransform myParent;
	public float hParentStart;
	// Use this for initialization
	void Awake () {
		Text textvalue = GetComponent<Text>();
		
		if(textvalue == null)
			return;

		float oldSize = textvalue.fontSize;

		float rateChange = hParentStart / oldSize;

		float curHeight = myParent.rect.height;

		textvalue.fontSize = (int)(curHeight/rateChange); 

		Destroy (this);
	}
}
