/*
 * Counts down the daily bonus on a label once a second. SetTimerController seeds the count from
 * ProfileData.hourlyBonusRemainingTime and starts one coroutine, refusing a second one while
 * startTimer is set. BonusTimerActivated re-reads the remaining time, and when none is left it
 * stops the countdown so it can start again. The static instance is set in Start, and the event
 * subscription is dropped in OnDestroy.
 */
using UnityEngine;
using System.Collections;
using SimpleJson;
using System.Collections.Generic;

public class DailyBonusTimer : MonoBehaviour {

	private int time;
	public static DailyBonusTimer instance;
	private bool startTimer;
	void Start(){
		instance = this;
		TeenPattiEvents.BonusTimerActivated += ResetTimerValue;
	}

	void OnDestroy(){
		TeenPattiEvents.BonusTimerActivated -= ResetTimerValue;
	}

	public void SetTimerController(UILabel remainingTime){
		if (startTimer)
			return;


		time = (int)ProfileData.hourlyBonusRemainingTime;
	
		StartCoroutine (DisplayTimer(remainingTime));
	}

	/// <summary>
	/// Splits seconds into units and shows from the largest nonzero unit down. For example, 3725
	/// gives "01h : 02m : 05s", 65 gives "01min : 05sec" and 7 gives "07 Seconds".
	/// </summary>
	private string TimeLeftString(int value) { 
					string final = string.Empty; 
					int days = (int)( value / 86400); 
					int hours, mins, secs; 
					
					int range = (int)(value % 86400); 
					hours = (int)(range / 3600); 
					range = (int)(range % 3600); 
					mins = (int)(range / 60); 
					secs = (int)(range % 60); 
					
					if (days > 0){
						final = (days<10?"0":string.Empty) + days + "d : " + (hours<10?"0":string.Empty) + hours + "h : " +(mins<10?"0":string.Empty) + mins + "m : " + (secs<10?"0":string.Empty) + secs +"s"; 

					}else if (hours > 0){
						final = (hours<10?"0":string.Empty) + hours + "h : " +(mins<10?"0":string.Empty) + mins + "m : " + (secs<10?"0":string.Empty) + secs +"s"; 
					}else if (mins > 0){
						final = (mins<10?"0":string.Empty) + mins + "min : " + (secs<10?"0":string.Empty) + secs +"sec"; 
					}else if (secs > 0){
						 final = (secs<10?"0":string.Empty) + secs+ " Seconds"; 
					} else {
						// Zero reaches this branch and gives "00d : 00h : 00m : 00s".
						final = "0" +days+"d : " + (hours<10?"0":string.Empty) + hours + "h : " +(mins<10?"0":string.Empty) + mins + "m : " + (secs<10?"0":string.Empty) + secs +"s"; 
					}
					return final; 
							
			}

	IEnumerator DisplayTimer(UILabel label)
	{
		startTimer = true;
		// A count of zero or less restarts at a full day of 86400 seconds.
		if(time <= 0) time = 86400;//24 hours
		while (time > 0)
		{
			
			// The label first changes after one second, and by then it shows one second less than
			// the seeded value.
			yield return new WaitForSeconds(1f);
			time--;
			label.text = TimeLeftString(time);
		}
		startTimer = false;
	}


	private void ResetTimerValue()
	{
		// A positive value changes the running loop's count in place, because the loop reads this
		// shared field on each tick.
		time = (int)ProfileData.hourlyBonusRemainingTime;
		// No time left ends the countdown now, so the next SetTimerController can start it again.
		if (time <= 0)
		{
			StopAllCoroutines();
			startTimer = false;
		}
	}
}
