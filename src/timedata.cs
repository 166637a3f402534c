using UnityEngine;

// time-management class for the game
public class timedata {
	public int seconds;
	public int minutes;
	public int hours;

	public bool changed { get { return _changed; }}

	private float delta;
	private bool _changed = true;
	private string timeString;

	// Construct
	public timedata(){
		seconds = 0;
		minutes = 0;
		hours = 0;
		delta = 0;
	}

	// Compare to see whos higher - useful for remembering race times!
	public static bool operator >(timedata a, timedata b){
		if(((a.hours * 3600) + (a.minutes * 60) + a.seconds) > ((b.hours * 3600) + (b.minutes * 60) + b.seconds)){
			return true;
		} else {
			return false;
		}
	}
	public static bool operator <(timedata a, timedata b){
		return b>a;
	}

	// API
	public void addSeconds(int s){
		seconds += s;
		_changed = true;
		// Only one wrap per call, which holds for the single-second steps addDelta makes.
		if(seconds > 59){
			seconds -= 60;
			minutes++;
		}
		if(minutes > 59){
			minutes -= 60;
			hours++;
		}
	}

	// Called by the game loop. This is accurate enough. Or as accurate as torches and pitchforks time.
	public void addDelta(float deltaTime){
		delta += deltaTime;

		// this can be rewritten into if, with an fmod, for calls larger than 1s,
		// but this version is easier to read
		while(delta >= 1){
			delta--;
			addSeconds(1);
		}
	}

	// Get the formatted time string
	public override string ToString() {
		// Builds the string only after a change and clears the flag, which the manager's
		// once-per-second checks depend on.
		if(_changed) {
			timeString = hours.ToString("D2") + ":" + minutes.ToString("D2") + ":" + seconds.ToString("D2");
			_changed = false;
		}
		
		return timeString;
	}
}
