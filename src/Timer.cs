/*
 * One object tagged "timer" is found or made by InstantiateTimer, set up by SetTimer or Reset,
 * then counted down by Update while TimerRunning is true; listeners attach to TimerEvent. tempTime
 * holds the time left and tempTick the time to the next tick, both refilled from time and tick.
 */
using UnityEngine;



/// <summary>
/// Counts down time seconds and raises FIRED when a full countdown starts, TICK roughly every tick seconds and ENDED when it runs out.
/// </summary>
public class Timer : MonoBehaviour {

	private float 		time;
	private float 		remainingTime;
	private float 		tempTime;

	private float 		tick;
	private float 		tempTick;

	private bool 		isRunning;
	private bool 		isTicking;
	
	public class TimerEventArgs : System.EventArgs {
		public TimerEventType eventType;
		public float totalTimeElapsed;
		
		public TimerEventArgs(TimerEventType eventType, float totalTimeElapsed) {
			this.eventType 			= eventType;
			this.totalTimeElapsed 	= totalTimeElapsed;
		}
	}
	
	public event System.EventHandler<TimerEventArgs> TimerEvent;

	/// <summary>
	/// Stops at once; tempTime is refilled first, so ENDED carries 1.
	/// </summary>
	public void FireEmergencyEvent () {
		isRunning = false;
		tempTime = time;

		if(TimerEvent!=null) {
			TimerEvent(this,new TimerEventArgs(TimerEventType.ENDED,(tempTime / time)));
		}
	}

	public bool TimerRunning {
		get {return isRunning;}
		set {isRunning = value;}
	}

	public float RemainingTime {
		get {return remainingTime;}
		set {remainingTime = value;}
	}

	public bool TimerTicking {
		get {return isTicking;}
		set {isTicking = value;}
	}

	public  static Timer InstantiateTimer (float time, float tick = 0) {
		// An existing timer is reused and the passed time and tick are ignored; setting the tag
		// needs "timer" to exist in the project's tag list.
		var obj = GameObject.FindGameObjectWithTag("timer");
		if(obj==null) {
			GameObject timerGo = new GameObject();
			Timer timer  = timerGo.AddComponent<Timer>();
			timerGo.name = "Timer";
			timerGo.tag = "timer";
			
			timer.time = time;
			timer.tempTime = time;
			timer.tick = tick;
			timer.tempTick = tick;
			return timer;
		}
		return obj.GetComponent<Timer>();
	}

	// Use this for initialization
	void Start () {
	
	}

	public void Reset () {
		// A positive RemainingTime is used up once: with 7 left and time 15, the next run counts
		// from 7.
		if (remainingTime > 0) {
			tempTime = remainingTime;
			remainingTime = 0;
		}
		else {
			tempTime = time;
		}

		tempTick = tick;
	}

	public void SetTimer (float time, float tick, bool isTimeRemaining = false) {
		if(isTimeRemaining){
			// Needs a current game in TeenPattiFactory to read its remaining extra time.
			this.time =  float.Parse(TeenPattiFactory.game.joinTable.remainingExtraTime.ToString());
		}else{
			this.time = time;
		}

		// With isTimeRemaining the countdown starts from the remaining extra time just set.
		tempTime = this.time;
		this.tick = tick;
		tempTick = tick;
	}

	public void SetTimerName (string name) {
		gameObject.name = name;
	}

	// Update is called once per frame
	void Update () {			
		if (isRunning) {
			// FIRED goes out only while tempTime is at least time, so a run resumed from less time
			// raises none.
			if(TimerEvent!=null && tempTime >= time) {
				TimerEvent(this,new TimerEventArgs(TimerEventType.FIRED,(time - tempTime)));
			}
			if(tempTime > 0) {
				tempTime-= Time.deltaTime;
				// When the tick runs out it refills, and TICK (only if TimerTicking) reports the
				// share left, e.g. 6 of 15 → 0.4.
				if(tempTick > 0) {
					tempTick -= Time.deltaTime;
				}
				else {
					tempTick = tick;
					if(TimerEvent!=null && isTicking) {
						TimerEvent(this,new TimerEventArgs(TimerEventType.TICK,(tempTime / time)));
					}
				}
			}
			else {
				// On expiry the countdown refills to time, so ENDED carries 1.
				isRunning = false;
				tempTime = time;
				if(TimerEvent!=null) {
					TimerEvent(this,new TimerEventArgs(TimerEventType.ENDED,(tempTime / time)));
				}
			}
		}
	}
}
