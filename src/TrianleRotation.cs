/*
 * Handles presses and taps on one slot whose child at index 1 is the piece. A press starts a drag
 * through TrianleController.held and posAdd, or in delete mode removes the piece, charges DelPrice
 * and doubles it. A tap turns the piece 60 degrees, or in colour-change mode selects a colour and
 * confirms on a second tap. Flags set through the properties block all input.
 */
using UnityEngine;

public class TrianleRotation : MonoBehaviour {

	/// <summary>
	/// Set on press; Rotation does nothing while it is null.
	/// </summary>
	Transform hitTri;
	/// <summary>
	/// Passed to onColorIndexClick and to posChange, where TrianleController passes its slot index.
	/// </summary>
	[SerializeField] int color = 1;
	bool isDel;

	bool isHammerOpen;
	bool isDisplayOpen;
	bool changeColor;
	bool readyChange;

	public float rotation;
	Vector3 objectposition;

	void OnMouseUpAsButton(){
		if (!GameController.instance.isPlaying || GameController.instance.isPaused) {
			return;
		}
		if (isHammerOpen) {
			return;
		}
		if (isDisplayOpen) {
			return;
		}
		// The first tap sets readyChange and sends OnColorClick after 0.2 s; the next tap while it
		// is still set confirms with onColorChange(true).
		if (DataManager.openColorMobile && changeColor) {
			if (readyChange) {
				readyChange = false;
				GameController.instance.onColorChange (true);
			} else {
				readyChange = true;
				Invoke ("OnColorClick", 0.2f);
			}
			return;
		}
		if (DataManager.openColorMobile) {
			return;
		}
		if (!isDel) {
			Rotation ();
		}
	}

	void OnColorClick(){
		GameController.instance.onColorIndexClick (color);
	}

	public void Rotation(){
		// Child 0 is not the piece, so at least two children are needed.
		if (transform.childCount > 1 && hitTri != null) {
			TrianleController tri = transform.GetChild (1).GetComponent<TrianleController> ();
			// A piece that is lifted is not rotated.
			if (tri.IsLifted) {
				return;
			}
			SoundManager.Play_Rotate ();
			hitTri = transform.GetChild (1);
			tri.rotation ();
			tri.held = true;
			rotation -= 60;
			// The angle steps -60 … -360, and the next step wraps to -60 rather than -420.
			if (rotation < -360) {
				rotation = -60;
			}
			iTween.RotateTo (hitTri.gameObject, iTween.Hash (
				"z", rotation,
				"time", 0.17f,
				"easetype", iTween.EaseType.linear
			));
		}
	}

	void OnMouseDown () {
		if (!GameController.instance.isPlaying) {
			return;
		}
		if (GameController.instance.isRewardShowing) {
			return;
		}
		if (isHammerOpen) {
			return;
		}
		if (isDisplayOpen) {
			return;
		}
		if (DataManager.openColorMobile) {
			return;
		}
		if (UIManager.Instance.inGamePanelUI.WasLoadBoom || UIManager.Instance.inGamePanelUI.WasLoadSpecial) {
			return;
		}
		// In delete mode the press removes the piece, charges DelPrice and doubles the price for
		// the next delete.
		if (transform.childCount > 1) {
			if (!isDel) {//for Rotate
				if (GameController.instance.isPaused) {
					return;
				}
				objectposition = Camera.main.WorldToScreenPoint (gameObject.transform.position);
				// The gap between the piece and the pointer, so the piece does not jump to the
				// pointer when grabbed.
				Vector2 offset = gameObject.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, objectposition.z));
				hitTri = transform.GetChild (1);
				TrianleController tri = hitTri.GetComponent<TrianleController> ();
				if (tri.isCheckwinning) {
					return;
				}
				tri.held = true;
				tri.posAdd = offset;
				if (tri.checkIsBoom ()) {
					GameController.instance.setLayoutBoom (true);
				}
			}else{// for del
				SoundManager.Play_Del();
				GameController.instance.posChange (color);
				Destroy (transform.GetChild (1).gameObject);
				GameController.instance.onShowDel (false);
				isDel = true;
				DataPrefab.SaveTotalCoin (DataPrefab.TotalCoin - DataPrefab.DelPrice);
				UIManager.Instance.inGamePanelUI.AddTotalCoin ();
				// Each delete doubles the next price, e.g. 100 then 200 then 400.
				DataPrefab.SaveDelPrice (DataPrefab.DelPrice*2);
				UIManager.Instance.inGamePanelUI.setDelText (DataPrefab.DelPrice);
			}
		} 
	}

	public float Rotation1{
		get{ return rotation; }
		set{ rotation = value; }
	}

	public bool del{
		get{ return isDel; }
		set{ isDel = value; }
	}

	public bool HammerOpen{
		get{ return isHammerOpen; }
		set{ isHammerOpen = value; }
	}

	public bool DisplayOpen{
		get{ return isDisplayOpen; }
		set{ isDisplayOpen = value; }
	}

	public bool ReadyChange{
		get{ return readyChange; }
		set{ readyChange = value; }
	}

	public bool ChangeColor{
		get{ return changeColor; }
		set{ changeColor = value; }
	}

}
