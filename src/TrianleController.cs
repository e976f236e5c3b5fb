/*
 * Runs a draggable piece from grab to release. TrianleRotation sets held and posAdd when a slot is
 * pressed. While the piece is held, Update moves it after the pointer, and LateUpdate lights the
 * board cells under it when checkOkAll passes; otherwise it clears each child's Child_num. On
 * mouse-up the piece is placed only if every child still has a Child_num: _id 10 and 11 call
 * GameController's special and boom actions and destroy themselves, and other ids paint their
 * cells, score them and run checkWin 0.2 s later. A drop that fails puts the piece back at its
 * slot origin with its slot scale.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A draggable piece made of Trianle children; while held it follows the pointer and on release
/// either lands on the board or falls back to its slot.
/// </summary>
public class TrianleController : MonoBehaviour {

	/// <summary>
	/// Chooses the behavior: 10 runs doSpecial, 11 runs doBoom, both skip colouring and preview,
	/// and 0 skips the adjacency count in checkOkAll.
	/// </summary>
	public int _id;
	/// <summary>
	/// Number of neighbouring child pairs that checkOkAll must count exactly when _id is not 0.
	/// </summary>
	[SerializeField] int nextCount;
	/// <summary>
	/// Indexed by color-1, so colour 1 uses element 0 and colour 6 needs at least six sprites.
	/// </summary>
	[SerializeField] Sprite[] triColorSprite;

	/// <summary>
	/// True from the start of waitCheckWin until the piece is destroyed; TrianleRotation ignores
	/// presses while it is set.
	/// </summary>
	[HideInInspector] public bool isCheckwinning;
	/// <summary>
	/// Offset added to the pointer's world position; it is the grab offset at first and becomes
	/// (0,1) once lifted, which holds the piece one unit above the pointer.
	/// </summary>
	Vector2 pos;
	bool isHeld;
	bool isLifted = false;
	int indexPos = 1;
	/// <summary>
	/// Stays -1 for _id 10 and 11 unless setColor or colorChange is called, because colorRandom
	/// skips them.
	/// </summary>
	int color=-1;
	Trianle[] tri;

	void Awake(){
		tri = transform.GetComponentsInChildren<Trianle> ();
		colorRandom ();
	}

	public void rotation(){
		for (int i = 0; i < tri.Length;i++) {
			tri [i].setIsUp ();
		}
	}

	void Update () {
		// Release is handled before the drag code, so on the release frame isHeld is already false
		// and the piece does not follow the pointer.
		if (Input.GetMouseButtonUp (0)) {
			// For regular pieces LateUpdate resets Child_num to -1 whenever checkOkAll fails, so a
			// drop lands only where the last preview was valid.
			if (checkSetColor ()) {
				if (isHeld) {
					if (DataPrefab.Tutorial) {
						TutorialScript.instance.Stop ();
					}
					if (_id == 10) {
						GameController.instance.specialSprite.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
						GameController.instance.doSpecial (tri [0].Child_num);
						GameController.instance.posChange (indexPos);
						if (DataManager.EMissionWork.sign == "mission6" && DataManager.EMissionWork.accomplished == false) {
							DataManager.EMissionWork.currentValue += 1;
							UIManager.Instance.inGamePanelUI.UpdateMissionLoad ();
							// Uses ==, so the mission completes only on the exact step that
							// reaches targetValuer.
							if (DataManager.EMissionWork.currentValue == DataManager.EMissionWork.targetValuer) {
								GameController.instance.missionComplete ();
							}
						}
						Destroy (gameObject);
					} else if (_id == 11) {
						GameController.instance.boomSprite.GetComponent<SpriteRenderer>().color = new Color(1,1,1,0);
						GameController.instance.doBoom (tri [0].Child_num);
						GameController.instance.setLayoutBoom (false);
						GameController.instance.posChange (indexPos);
						if (DataManager.EMissionWork.sign == "mission5" && DataManager.EMissionWork.accomplished == false) {
							DataManager.EMissionWork.currentValue += 1;
							UIManager.Instance.inGamePanelUI.UpdateMissionLoad ();
							if (DataManager.EMissionWork.currentValue == DataManager.EMissionWork.targetValuer) {
								GameController.instance.missionComplete ();
							}
						}
						Destroy (gameObject);
					} else {
						// Collects only the cells whose child colour is not -1; only these cells
						// are scored and checked for a win.
						List<Grid> setColorMain = new List<Grid> ();
						for (int i = 0; i < tri.Length; i++) {
							GameController.instance.gridBg.setColor (tri [i].Child_num, tri [i].Color_num);
							GameController.instance.setColorIndex (tri [i].Child_num, tri [i].Color_num);
							if (tri [i].Color_num != -1) {
								setColorMain.Add (GameController.instance.grids [tri [i].Child_num]);
							}
							// Children are hidden at once; the piece itself is destroyed by
							// waitCheckWin.
							tri [i].gameObject.SetActive (false);
						}
						if (setColorMain.Count != 0) {
							SoundManager.Play_Trianle ();
							GameController.instance.setCenterTrianle (gameObject.transform, _id, color, gameObject.transform.eulerAngles.z, indexPos);
							// Score and countFix both rise by the number of coloured cells, e.g. 3
							// for three coloured children; countFix widens the colour range in
							// colorRandom.
							UIManager.Instance.inGamePanelUI.AddScore (setColorMain.Count);
							DataPrefab.countFix += setColorMain.Count;
							StopCoroutine ("waitCheckWin");
							StartCoroutine (waitCheckWin (setColorMain.ToArray ()));
							GameController.instance.setBgNext (setColorMain.ToArray ());
						}
					}
					DataManager.lastPlacedSlot = indexPos;
				}
			} else if (isHeld) {
				SoundManager.Play_TrianleFall ();
				// Puts the piece back at its slot centre with its resting scale: 0.5 for id 10,
				// 0.9 for id 11, 0.75 otherwise.
				transform.localPosition = new Vector3 (0, 0, 0);
				if (_id == 10) {
					transform.localScale = new Vector3 (0.5f, 0.5f, 1);
				} else if (_id == 11) {
					transform.localScale = new Vector3 (0.9f, 0.9f, 1);
				} else {
					transform.localScale = new Vector3 (0.75f, 0.75f, 1);
				}
				for (int i = 0; i < tri.Length; i++) {
					tri [i].Move = false;
				}
				if (_id == 11) {
					GameController.instance.setLayoutBoom (false);
				}
			}
			// Cleared on every mouse-up, even when this piece was not held.
			isHeld = false;
			isLifted = false;
		}

		if (isHeld) {
			// Past 0.3 local units from the slot the piece counts as lifted: it is scaled up,
			// raised above the pointer, and its children are told to move.
			if (transform.localPosition.magnitude > 0.3f) {
				isLifted = true;
				pos = new Vector2 (0,1f);
				if (_id == 10) {
					transform.localScale = new Vector3 (0.6f, 0.6f, 1);
				} else {
					transform.localScale = new Vector3 (1, 1, 1);
				}
				for (int i = 0; i < tri.Length; i++) {
					tri [i].Move = true;
				}
			}

			Vector2 mouse = Camera.main.ScreenToWorldPoint (Input.mousePosition);
			// Within 0.17 world units of its slot's position the piece stays where it is instead
			// of following the pointer.
			if (Vector2.Distance (mouse + pos, GameController.instance.gridPos[indexPos].position) > 0.17f) {
				transform.position = mouse + pos;
			}
		}
	}

	void LateUpdate(){
		if (isHeld) {
			if (_id != 10 && _id != 11) {
				// A valid spot tints each cell with the piece colour; an invalid one clears the
				// tint to 0 and unassigns the cell.
				if (checkOkAll ()) {
					for (int i = 0; i < tri.Length; i++) {
						GameController.instance.gridBg.setColorOver (tri [i].Child_num, color);
					}
				} else {
					for (int i = 0; i < tri.Length; i++) {
						if (tri [i].Child_num != -1) {
							GameController.instance.gridBg.setColorOver (tri [i].Child_num, 0);
							tri [i].Child_num = -1;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Waits 0.2 s before checkWin and then destroys the piece, so the placed colours are on the
	/// board before the check.
	/// </summary>
	IEnumerator waitCheckWin(Grid[] mainGrid){
		isCheckwinning = true;
		yield return new WaitForSeconds (0.2f);
		GameController.instance.checkWin (mainGrid);
		Destroy (gameObject);
	}

	void colorRandom(){
		if (_id != 10 && _id != 11) {
			int ran = 1;
			// The upper bound of Random.Range is exclusive: countFix ≤600 gives 1–4, 601–3200
			// gives 1–5, and above 3200 gives 1–6; the tutorial forces 1.
			if (DataPrefab.countFix > 3200) {
				ran = Random.Range (1, 7);
			} else if (DataPrefab.countFix > 600) {
				ran = Random.Range (1, 6);
			} else {
				ran = Random.Range (1, 5);
			}
			if (DataPrefab.Tutorial) {
				ran = 1;
			}
			Trianle[] tri = GetComponentsInChildren<Trianle> ();
			for (int i = 0; i < tri.Length; i++) {
				tri [i].setColor (ran);
				tri [i].transform.GetChild(0).GetComponent<SpriteRenderer> ().sprite = triColorSprite [ran-1];
			}
			color = ran;
			// Records this id and colour with GameController.
			GameController.instance.setTrianleUndo (_id, ran);
		}
	}

	/// <summary>
	/// Does no range check: color must be between 1 and the length of triColorSprite.
	/// </summary>
	public void setColor(int color){
		this.color = color;
		Trianle[] tri = GetComponentsInChildren<Trianle> ();
		for (int i = 0; i < tri.Length; i++) {
			tri [i].setColor (color);
			tri [i].transform.GetChild(0).GetComponent<SpriteRenderer> ().sprite = triColorSprite [color-1];
		}
	}

	public void colorChange(int newColor){
		for (int t = 0; t < tri.Length; t++) {
			// listColor is indexed by newColor, while the sprites use newColor-1.
			tri [t].GetComponent<SpriteRenderer> ().color = DataManager.listColor [newColor];
			tri [t].setColor (newColor);
			color = newColor;
			tri [t].transform.GetChild(0).GetComponent<SpriteRenderer> ().sprite = triColorSprite [newColor-1];
			tri [t].gameObject.SetActive (false);
			// Children are hidden and shown again 1.5 s later; one Invoke is queued for each
			// child.
			Invoke ("waitEnableTriSprite", 1.5f);
		}
	}

	void waitEnableTriSprite(){
		for (int i = 0; i < tri.Length; i++) {
			tri [i].gameObject.SetActive (true);
		}
	}

	bool checkSetColor(){
		for (int i = 0; i < tri.Length; i++) {
			if (tri [i].Child_num == -1) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Passes only when every child is Correct and on a cell and, for _id other than 0, the
	/// adjacency count equals nextCount.
	/// </summary>
	public bool checkOkAll(){
		for (int i = 0; i < tri.Length; i++) {
			if (!tri [i].Correct || tri [i].Child_num == -1) {
				return false;
			}
		}
		if (_id != 0) {
			int pass = 0;
			for (int i = 0; i < tri.Length; i++) {
				// Counts each pair once, from the earlier child's neighbour list: for cells A-B-C
				// in a row in child order, A→B and B→C give 2.
				for (int n = 0; n < GameController.instance.grids[tri [i].Child_num].nextGrid.Length; n++) {
					for (int n2 = i + 1; n2 < tri.Length; n2++) {
						if (GameController.instance.grids[tri [i].Child_num].nextGrid[n].id == GameController.instance.grids[tri [n2].Child_num].id) {
							pass++;
						}
					}
				}
			}
			if (pass != nextCount) {
				return false;
			}
		}
		return true;
	}

	public bool checkIsBoom(){
		// Reads only the first child, so that child alone decides whether the piece counts as
		// boom.
		return tri [0].isBoom;
	}

	public bool held{
		get{ return isHeld; }
		set{ isHeld = value; }
	}

	public bool IsLifted{
		get{ return isLifted; }
		set{ isLifted = value; }
	}

	public Vector2 posAdd{
		get{ return pos; }
		set{ pos = value; }
	}

	public int index{
		get{ return indexPos; }
		set{ indexPos = value; }
	}

	public int Color{
		get{ return color; }
	}
}
