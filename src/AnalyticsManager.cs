/*
 * Keeps one scene-wide analytics component. Start publishes it as Instance, creates the NerdFlurry
 * wrapper and opens a session, and each session call goes out only when
 * API.IsInternetAvailable(true) reports a connection. Callers set startTime and endTime before
 * FlurryLogTimePlaying, which builds its duration from them. IapFlurryEvent files a purchase
 * amount under a bracket of the player's chip balance.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class AnalyticsManager : MonoBehaviour {
	private NerdFlurry mNerdFlurry;
	public static AnalyticsManager Instance;
	public DateTime startTime;
	public DateTime endTime;
	public DateTime iapBuyTime;

	void Start () {
        Instance = this;
        mNerdFlurry = new NerdFlurry();
        StartSession();
	
	}


    public void StartSession()
    {
		if (API.IsInternetAvailable (true)) {
						mNerdFlurry.StartSession (GameConfig.flurryId);
				}
    }

    public void EndSession()
    {
		if (API.IsInternetAvailable (true)) {
				mNerdFlurry.EndSession();
		}
    }

	public void FlurryLog(string eventname)
	{
		if (API.IsInternetAvailable (true)) {
				}
	}

	public void FlurryLogTimePlaying(string eventname)
	{
		// TotalMinutes is fractional, so a start at 10:00:00 and an end at 10:01:30 gives "1.5".
		string timespent = ((endTime - startTime).TotalMinutes).ToString();
		Dictionary<string, string> dictionaryNative = new Dictionary<string, string>();
		dictionaryNative.Add("timespent", timespent);
		
		if (API.IsInternetAvailable (true)) {
				}

	}

	public void IapFlurryEvent(string iapAmount)
	{
        
        string chips = "playerChipsiap";
        // The brackets are checked in order and do not overlap, so the starting label is replaced
        // for every balance. For example, 7500 chips gives "5001-10000" and exactly 2000 gives
        // "0-2000".
        if (ProfileData.playerChips <= 2000)
            chips = "0-2000";

        if (ProfileData.playerChips > 2000 && ProfileData.playerChips <= 5000)
            chips = "2001-5000";
        if (ProfileData.playerChips > 5000 && ProfileData.playerChips <= 10000)
            chips = "5001-10000";
        if (ProfileData.playerChips > 10000 && ProfileData.playerChips <= 20000)
            chips = "10001-20000";
        if (ProfileData.playerChips > 20000 && ProfileData.playerChips <= 40000)
            chips = "20001-40000";
        if (ProfileData.playerChips > 40000)
            chips = "40001-above";
        Dictionary<string, string> dictionaryNative = new Dictionary<string, string>();
        // The bracket is the key and the amount is the value, so the event carries a single pair.
        dictionaryNative.Add(chips, iapAmount);
		
		if (API.IsInternetAvailable (true)) {
				}

	}

    public void SessionFlurryEvent(string iapAmount)
    {
    }

}
