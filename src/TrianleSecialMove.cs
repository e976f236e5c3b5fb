/*
 * Places a newly created special piece. Start picks the first slot from 1 upward that is empty or
 * holds a non-boom piece, or slot 1 if none fits. It tweens the piece there over one second, moves
 * any piece already in that slot to slot 0 and parents itself to the slot at once. It then clears
 * WasLoadSpecial and resets the slot angle.
 */
using UnityEngine;

public class TrianleSecialMove : MonoBehaviour {

	void Start () {
		int indexPos = -1;
		for (int i = 1; i < GameController.instance.gridPos.Length; i++) {
			// A slot with only one child has no piece and can be used at once.
			if (GameController.instance.gridPos [i].childCount > 1) {
				TrianleController tri = GameController.instance.gridPos [i].GetChild (1).GetComponent<TrianleController> ();
				if (!tri.checkIsBoom ()) {
					indexPos = i;
					break;
				}
			} else {
				indexPos = i;
				break;
			}
		}
		if (indexPos == -1) {
			// Fallback when every slot holds a boom piece.
			indexPos = 1;
		}
		iTween.MoveTo (gameObject, iTween.Hash (
			"position", GameController.instance.gridPos [indexPos].position,
			"time", 1
		));
		// The piece already in the chosen slot, if any, moves to slot 0 and keeps its rotation
		// angle, so the special piece can take that slot.
		if (indexPos > 1 && GameController.instance.gridPos [indexPos].childCount > 1) {
			GameController.instance.gridPos [0].GetComponent<TrianleRotation> ().Rotation1 = GameController.instance.gridPos [indexPos].GetComponent<TrianleRotation> ().Rotation1;
			GameController.instance.gridPos [indexPos].GetChild (1).SetParent (GameController.instance.gridPos [0]);
			GameController.instance.gridPos [0].GetChild (1).localPosition = new Vector3 (0, 0, 0);
		}
		GetComponent<TrianleController> ().index = indexPos;
		// The parent is set at once while the tween is still moving the piece.
		transform.parent = GameController.instance.gridPos [indexPos];
		UIManager.Instance.inGamePanelUI.WasLoadSpecial = false;
		// The special piece starts unrotated in its slot.
		GameController.instance.gridPos [indexPos].GetComponent<TrianleRotation>().Rotation1 = 0;
	}
}
