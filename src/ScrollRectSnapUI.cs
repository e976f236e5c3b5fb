/*
 * Drives a paged tutorial strip whose pages sit side by side in panel, one page width apart. Start
 * derives that width from the parent's current height and sizes the mask to it. StartDrag and
 * EndDrag switch between free dragging and snapping, and Update eases panel toward page curBtn
 * whenever no drag is in progress. EndDrag also marks the current page's bar green and shows its
 * title.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScrollRectSnapUI : MonoBehaviour {
	public RectTransform panel;
	public Image[] bttn; 
	public Image[] imgBars;
	public Text  lbHelp;
	public RectTransform mask;
	public Text[] lbTitles;
	bool isMoving;
	float panelWidth;
	int curBtn;
	bool isSwipe;
	float xPosStart;
	public RectTransform myParent;
	public float hParentStart;
	public float wParentStart;
	float lerpTime;
	string[] strTitle = { "lb_Tut_Title1",
						  "lb_Tut_Title2",
						  "lb_Tut_Title3",
						  "lb_Tut_Title4",
						  "lb_Tut_Title5",
						  "lb_Tut_Title6",
						  "lb_Tut_Title7",
						  "lb_Tut_Title8",
						  "lb_Tut_Title9",
						  "lb_Tut_Title10"};
	float helpLerpTime = 0.5f;
	// Use this for initialization
	void Start () {
		
		// With hParentStart 1920, wParentStart 1080 and a current height of 1600, rateChange is
		// about 1.78 and panelWidth is 900.
		float rateChange = hParentStart / wParentStart;
		
		float curHeight = myParent.rect.height;

		panelWidth = curHeight / rateChange;

		Debug.Log(bttn[1].GetComponent<RectTransform>().anchoredPosition.x + " 00000: "+bttn[0].GetComponent<RectTransform>().anchoredPosition.x);

		mask.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, panelWidth); 
	}


	void OnEnable(){
		curBtn = 0;

		panel.anchoredPosition = new Vector2(0f,panel.anchoredPosition.y);
		for(int i=0;i<imgBars.Length;i++){
			imgBars[i].color = new Color(1f, 1f, 1f, 1f);
			if(i==0){
				imgBars[i].color = new Color(18f/255, 249f/255, 49f/255, 1f);
				lbHelp.text = GameLanguage.getText(strTitle[0]);
			}
				
		}
	}

	// Update is called once per frame
	void Update () {
		if(!isMoving){
			LerpToBttn(- curBtn * panelWidth);
		}
	}

	void LerpToBttn(float position){


		// The blend factor reaches 1 half a second after EndDrag, where Lerp clamps and the panel
		// lands exactly; before any drag, lerpTime is 0, so the panel snaps at once.
		float newX = Mathf.Lerp(panel.anchoredPosition.x,position, (Time.time - lerpTime) / helpLerpTime);

		Vector2 newPosition = new Vector2(newX,panel.anchoredPosition.y);
		panel.anchoredPosition = newPosition;
	}

	public void StartDrag()
	{
		xPosStart = panel.anchoredPosition.x;
		isMoving = true;
		isSwipe = true;
	}

	public void EndDrag()
	{
	    lerpTime = Time.time;
		// A drag of more than 70 units changes page; moving from 0 to -120 gives +120, so the next
		// page.
		if(Mathf.Abs(xPosStart-panel.anchoredPosition.x) > 70){
			if(xPosStart-panel.anchoredPosition.x >0){
				NextButton();
			}else{
				PrewButton();
			}
		}
		   
			for(int i=0;i<imgBars.Length;i++){
				imgBars[i].color = new Color(1f, 1f, 1f, 1f);
				// strTitle holds ten keys, so the highlighted index must stay below 10.
				if(i==curBtn){
					imgBars[i].color = new Color(18f/255, 249f/255, 49f/255, 1f);
						lbHelp.text = GameLanguage.getText(strTitle[i]);
				}
			}
		   
		   isMoving = false;
	}

     
	public void NextButton()
	{
		// bttn's length sets the page count, so curBtn stays between 0 and bttn.Length - 1.
		if (curBtn < bttn.Length - 1)
		{
			curBtn++;
		}
		isSwipe = false;
   }
 
    public void PrewButton()
	{
		if (curBtn > 0)
		{
			curBtn--;
		}
		isSwipe = false;
   }

	public void GotoButton(int index){
		isSwipe = false;

		curBtn = index;
		// Jumps straight to the page without lerping and leaves the bars and title as they were.
		panel.anchoredPosition = new Vector2(curBtn*-panelWidth,panel.anchoredPosition.y);
	}

}
