/*
 * Keeps an elapsed-time counter that advances only in the Run state and is published to
 * ScoreManager as ScoreType.Time each frame. The other methods switch the state. OnTimeup moves to
 * Timeout and calls the single listener set by SetTimeupListener, which replaces any earlier one.
 */
using UnityEngine;

[System.Serializable]
public class GameTimer : BaseManager<GameTimer>
{
	public enum GameTimerState{
		Ready,
		Run,
		Pause,
		Timeout,
	}

	float time;

	System.Action onTimeup;

	GameTimerState timerState;

	public void ReadyTimer(){
		timerState = GameTimerState.Ready;
	}

	public void StartTimer(){
		time = 0;
		timerState = GameTimerState.Run;
	}

	public void PauseTimer(){
		timerState = GameTimerState.Pause;
	}

	public void ResumeTimer(){
		timerState = GameTimerState.Run;
	}

	public void OnTimeup(){
		timerState = GameTimerState.Timeout;
		if( onTimeup != null ){
			onTimeup();
		}
	}

	// Use this for initialization
	void Start () {
	}

	void Update () {
		if( timerState == GameTimerState.Run ){
			time += Time.deltaTime;
			ScoreManager.Instance.UpdateValue( ScoreType.Time, time );
		}
	}

	public void AddTime( float time ){
		if( time == 0 ){
			return;
		}
		// Time counts up, so adding time subtracts from it: 10 seconds elapsed followed by
		// AddTime(3) becomes 7.
		this.time -= time;
	        
		if( timerState == GameTimerState.Run ){
			ScoreManager.Instance.UpdateValue( ScoreType.Time, this.time );
		}
	}

	protected bool IsState( GameTimerState state ){
		if( timerState == state ){
			return true;
		}
		return false;
	}

	public bool IsReady(){
		return IsState( GameTimerState.Ready );
	}

	public void SetTimeupListener( System.Action action ){
		onTimeup = action;
	}

	void OnDisable(){
		// Disabling returns the timer to Ready but keeps the time value; only StartTimer resets it
		// to 0.
		ReadyTimer();
	}
}
