/*
 * Seat animation handlers: a timer sprite drains in steps, a side-show win swaps which of two card
 * children is shown, and a notice label toggles on each game start.
 */
using UnityEngine;

public class AnimationTest : MonoBehaviour {

	public UISprite timer;
	public GameObject packed;
	public GameObject NoticeLabel;
	public int ChaalAmount;

	public void Animate () {
		// Runs anim at once and then every second, each run taking 0.1 off the fill.
		InvokeRepeating ("anim", 0, 1);
	}

	void anim () {
		timer.fillAmount = timer.fillAmount - 0.1f;
		if (timer.fillAmount == 0) {
			CancelInvoke ("anim");
			timer.gameObject.SetActive(false);
		}
	}

	public void MakeMove () {
		MyDebug.Log("make move called");
	}

	public void Pack () {
	}

	public void Left () {
	}

	public void SideShowWin () {
		// Takes the next sibling of this object's parent, under the grandparent; its first child
		// is shown and its second hidden.
		GameObject cards = transform.parent.parent.GetChild(transform.parent.GetSiblingIndex()+1).gameObject;
		Debug.Log(cards.transform.GetChild(1));
		cards.transform.GetChild(0).gameObject.SetActive(true);
		cards.transform.GetChild(1).gameObject.SetActive(false);
	}

	public void SideShowLoose () {
		Pack ();
	}

	public void GameStarted () {
		NoticeLabel.SetActive(!NoticeLabel.activeSelf);
	}
}
