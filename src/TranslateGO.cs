/*
 * Moves this object toward a target in world or local space each frame with one of three MOTION
 * modes. Once it is within offset, it snaps onto the target and calls the callback with stored
 * data. Translate records the current position as the start, clears prior state through Reset,
 * then stores target, speed and the full displacement.
 */
using UnityEngine;



public class TranslateGO : MonoBehaviour {
	private Vector3 target;
	private bool translate;
	private System.Action<object> callback;
	private float speed;
	private bool valuesSet;
	private float offset;
	private object callBackData;
	public AnimationCurve speedCurve;
	[SerializeField]
	public MOTION motion;
	private Vector3 resetPosition;
	private bool isLocal;

	public void Translate (Vector3 target, float speed, float offset, System.Action<object> callback, object callBackData = null, bool isLocal = false) {
		this.isLocal = isLocal;
		if(isLocal) {
			resetPosition = transform.localPosition;
		}
		else {
			resetPosition = transform.position;
		}
		// Reset runs before the new values are stored because it clears them; it snaps back to the
		// start just recorded, dropping any earlier move without its callback.
		Reset ();
		this.target = target;
		this.callBackData = callBackData;
		this.speed = speed;
		this.offset = offset;
		this.callback = callback;
		translate = true;
		if (isLocal) {
			// change is the full start-to-target displacement that CURVE scales.
			change = target - transform.localPosition;
		}else {
			change = target - transform.position;
		}

	}

	public void Reset () {
		
		target = resetPosition;
		speed = 0;
		offset = 0;
		callback = null;
		translate = false;
		deltaTime = 0;
		if(isLocal) {
			transform.localPosition = resetPosition;
		}
		else {
			transform.position = resetPosition;
		}
	}

	private Vector3 change;
	private float deltaTime;
	// Update is called once per frame
	void Update () {
		if (translate) {
			float dist = 0;
			if(isLocal) {
				dist = (target - transform.localPosition).magnitude;
			}
			else{
				dist = (target - transform.position).magnitude;
			}
			if (dist > offset) {
				switch (motion) {
				case MOTION.CURVE:
					deltaTime += Time.deltaTime;
					if(!isLocal) {
						// CURVE sets start + change × curve(speed × elapsed); for a curve going 0
						// to 1 over 0 to 1, speed 2 arrives after 0.5 s.
						transform.position = (resetPosition + (change * speedCurve.Evaluate (speed * deltaTime)));
					}
					else{
						transform.localPosition = (resetPosition + (change * speedCurve.Evaluate (speed * deltaTime)));
					}

					break;
				case MOTION.LERP:
					if(!isLocal) {
						// LERP covers a fixed share of the remaining gap each frame, slowing near
						// the target; a positive offset ends it sooner.
						transform.position = Vector3.Lerp(transform.position, target, speed * Time.deltaTime);
					}
					else{
						transform.localPosition = Vector3.Lerp(transform.localPosition, target, speed * Time.deltaTime);
					}
					break;
				case MOTION.MOVETOWARDS:
					if(!isLocal) {
						// MOVETOWARDS goes speed units per second in a straight line.
						transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
					}
					else{
						transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, speed * Time.deltaTime);
					}
					break;
				}
			}
			else {
				// Within offset: snap onto target and stop before the callback, so the callback
				// may start a new Translate.
				translate = false;
				if(isLocal) {
					transform.localPosition = target;
				}
				else {
					transform.position = target;
				}
				if(callback != null)
					callback(callBackData);
			}
		}
	}
}
