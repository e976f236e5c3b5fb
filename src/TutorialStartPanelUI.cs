/*
 * Shows at most one of three tutorial-start texts.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialStartPanelUI : MonoBehaviour {
	[SerializeField]
	private Text textTutorialStart1;
	[SerializeField]
	private Text textTutorialStart2;
	[SerializeField]
	private Text textTutorialStart3;

	/// <summary>
	/// Hides all three first, then shows text 1, 2 or 3; any other index, such as 0, leaves all
	/// three hidden.
	/// </summary>
	public void showText(int indexText){
		textTutorialStart1.gameObject.SetActive(false);
		textTutorialStart2.gameObject.SetActive(false);
		textTutorialStart3.gameObject.SetActive(false);
		switch (indexText) {
		case 1:
			textTutorialStart1.gameObject.SetActive(true);
			break;
		case 2:
			textTutorialStart2.gameObject.SetActive(true);
			break;
		case 3:
			textTutorialStart3.gameObject.SetActive(true);
			break;
		}
	}
}
