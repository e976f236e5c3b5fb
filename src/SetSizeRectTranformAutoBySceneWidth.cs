/*
 * Once in Awake, sets this RectTransform's width and/or height to the parent's current height
 * divided by the design height-to-width ratio, then removes the component.
 */
using UnityEngine;

public class SetSizeRectTranformAutoBySceneWidth : MonoBehaviour {
	public RectTransform myParent;
	public float hParentStart;
	public float wParentStart;
	public bool isFixWidth,isFixHeight;
	public bool isByWidthScene;
	// Use this for initialization
	void Awake () {
		RectTransform rectTransform = GetComponent<RectTransform>();
		
		if(rectTransform == null)
			return;

		float rateChange = hParentStart / wParentStart;

		if(isByWidthScene){
			float curwidth = myParent.rect.width;
		}else{
			float curHeight = myParent.rect.height;

			if(isFixWidth){
				// For a 1920 by 1080 design and a 960-high parent, this sets 540.
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,curHeight/rateChange); 
			}
				

			if(isFixHeight){
				rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,curHeight/rateChange);
			}

		}
		Destroy (this);
	}

    
}
