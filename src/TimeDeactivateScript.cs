/*
 * The deactivateObject coroutine waits time seconds, then deactivates this object.
 */
using UnityEngine;
using System.Collections;

public class TimeDeactivateScript : MonoBehaviour {
	public float time;
	// Use this for initialization
	void Start () {
	
	}
	
	void OnEnable(){
	}

	IEnumerator deactivateObject(){
		// WaitForSeconds counts scaled game time.
		yield return new WaitForSeconds(time);
		gameObject.SetActive (false);

	}
}
