/*
 * Shows one of three hand guides at a time, each with its own animation state. Stop hides all
 * three, which TrianleController calls when a drop lands in the tutorial. The complete panel is
 * hidden at Start and then shown or hidden on request.
 */
using UnityEngine;

public class TutorialScript : MonoBehaviour {

	public static TutorialScript instance;
	/// <summary>
	/// Needs at least three entries, one for each tutorial step.
	/// </summary>
	[SerializeField] Transform[] hand;
	[SerializeField] Transform CompleteUI;
	Animator anim;

	void Awake(){
		// Set in Awake, so the last instance to wake replaces any earlier one.
		instance = this;
	}

	void Start () {
		anim = GetComponent<Animator> ();
		CompleteUI.gameObject.SetActive (false);
	}

	public void Play_Hand_Tutorial1(){
		hand [0].gameObject.SetActive (true);
		hand [1].gameObject.SetActive (false);
		hand [2].gameObject.SetActive (false);
		anim.Play ("TutorialAni1");
	}

	public void Play_Hand_Tutorial2(){
		hand [1].gameObject.SetActive (true);
		hand [0].gameObject.SetActive (false);
		hand [2].gameObject.SetActive (false);
		anim.Play ("TutorialAni2");
	}

	public void Play_Hand_Tutorial3(){
		hand [2].gameObject.SetActive (true);
		hand [0].gameObject.SetActive (false);
		hand [1].gameObject.SetActive (false);
		anim.Play ("TutorialAni3");
	}

	public void Stop(){
		hand [2].gameObject.SetActive (false);
		hand [0].gameObject.SetActive (false);
		hand [1].gameObject.SetActive (false);
	}

	public void activeTutorialCompleteUI(bool active){
		CompleteUI.gameObject.SetActive (active);
	}

}
