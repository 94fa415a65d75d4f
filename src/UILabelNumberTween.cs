/*
 * Counts a UILabel's number from its current text to a target in equal whole steps, one step per
 * frame.
 */
using UnityEngine;

public class UILabelNumberTween : MonoBehaviour {
	private UILabel uiLabel;
	private bool tween;
	private decimal start;
	private decimal end;
	private float deltaStep;

	private void Start () {
		uiLabel = GetComponent<UILabel>();
	}

	public void StartTweening (decimal target, long steps = 10) {
		if(uiLabel == null) {
			uiLabel = GetComponent<UILabel>();
		}
		// A call during a running tween is ignored.
		if(!tween) {
			tween = true;
			// Label text that is not a number starts the count at 0.
			if(!decimal.TryParse(uiLabel.text,out start)) {
				start = new decimal(0.0);
			}
			end = target;
			// Step = (target − start) / steps, at least 1 in size and truncated: 0→25 in 10 steps
			// gives 2.5 → 2, so 13 frames, the last clamped to 25.
			deltaStep = (float)(target - start) / steps;
			if(deltaStep>0 && deltaStep <1) {
				deltaStep = 1;
			}
			else if(deltaStep <0 && deltaStep >-1) {
				deltaStep = -1;
			}
			deltaStep = ((int)deltaStep);
			// Equal start and target leave nothing to count.
			if(deltaStep == 0) {
				tween = false;
			}
		}
	}

	private void Update () {
		if(tween) {
			start+= (long)deltaStep;
			if(deltaStep >0 && start >=end) {
				start = end;
				tween = false;
			}
			else if(deltaStep <0 && start <=end) {
				start = end;
				tween = false;
			}
			uiLabel.text = start.ToString();
		}
	}

	public bool Tween {
		get {
			return tween;}

		set {tween = value;}

	}
}
