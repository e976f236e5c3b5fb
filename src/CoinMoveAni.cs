/*
 * On start, tweens this object over half a second to the in-game panel's posCoin local position.
 */
using UnityEngine;

public class CoinMoveAni : MonoBehaviour
{

	void Start()
	{	
		iTween.MoveTo (this.gameObject, iTween.Hash ("position", UIManager.Instance.inGamePanelUI.posCoin.localPosition, "easeType", "easeInOutQuad", "loopType", "none", "time", .5f, "islocal", true));
	}
}
