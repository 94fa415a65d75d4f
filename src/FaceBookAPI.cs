/*
 * A singleton wraps Facebook login. OnFBLogin stores a callback and starts FB.Init, but only when
 * the network is reachable. When init completes, FB.Login runs with fixed permissions if the
 * PlayerPrefs flag IsFBLoggedIn is 0; otherwise a coroutine runs the callback if the user is
 * already logged in. The callback runs at most once and is then cleared. While Facebook hides the
 * game, time is paused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Facebook;
public class FaceBookAPI : MonoBehaviour
{
	#region Private Vars	
	public static FaceBookAPI fbmanager;
	public static bool IsFbInitDone;
	public static bool confirm;
	public static bool isFBDataCollected;
	public static string[] fids;
	private System.Action callback;
	#endregion

	#region Public Vars
	public bool checkdata;
	public static FacebookMyData OnDataRecieved = null;
	#endregion
	void Start ()
	{
		// The flag is reset every time Start runs, so the first init of a session goes down the
		// Login path.
		PlayerPrefs.SetInt ("IsFBLoggedIn", 0);
		
		if (fbmanager == null) {
			
			fbmanager = this;
			
			DontDestroyOnLoad (gameObject);
			if (PlayerPrefs.GetInt ("IsFBLoggedIn") == 1) {
				NGUIDebug.Log ("data initialized");
				if (Application.internetReachability != NetworkReachability.NotReachable) {
					InitializeFB ();			
				}
				
			}

		}
		
		
	}

	public void OnFBLogin (System.Action callback)
	{
		this.callback = callback;
		InitializeFB ();
	}
	/// <summary>
	/// Without a network this does nothing, and the stored callback stays waiting for a later call.
	/// </summary>
	public void InitializeFB ()
	{
		if (Application.internetReachability != NetworkReachability.NotReachable) {
			FB.Init (OnInitComplete, OnHideUnity, null);
		}
	}
	private  void OnInitComplete ()
	{
		
		NGUIDebug.Log ("OnInitCompleteinside" + PlayerPrefs.GetInt ("IsFBLoggedIn"));
		IsFbInitDone = true;
		if (PlayerPrefs.GetInt ("IsFBLoggedIn") == 0) {
			FB.Login ("email,public_profile,user_friends,publish_actions", LoginCallBack);
		} else {
			StartCoroutine (WaitAndCall ());
		}
		NGUIDebug.Log ("OnInitCompleteOutside");
	}
	
	/// <summary>
	/// A timeScale of 0 stops scaled time while the Facebook overlay covers the game; 1 resumes it.
	/// </summary>
	private  void OnHideUnity (bool isGameShown)
	{
		
		
		Debug.Log ("OnHideUnity");
		if (!isGameShown) {
			// Pause the game - we will need to hide
			Time.timeScale = 0;
		} else {
			// Start the game
			Time.timeScale = 1;
		}
	}
	
	private void LoginCallBack (FBResult result)
	{
		
		Debug.Log ("result" + result.Text);
		NGUIDebug.Log ("LoginCallBack" + FB.IsLoggedIn);
		
		NGUIDebug.Log ("checkdata" + checkdata);
		
		if (FB.IsLoggedIn) {
			// Saving 1 makes later inits in this session skip Login and go straight to the
			// callback.
			PlayerPrefs.SetInt ("IsFBLoggedIn", 1);
			
			if (callback != null) {
				callback ();
				callback = null;
			}
			
			
		}
		
	
	}

	IEnumerator WaitAndCall ()
	{
		Debug.Log ("WaitAndCall");
		if (FB.IsLoggedIn) {
			if (callback != null) {
				callback ();
				callback = null;
			}
		}
		yield return null;
	}
	
	
}
