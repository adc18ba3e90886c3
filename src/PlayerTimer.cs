/*
 * Counts down a set number of seconds on the UILabel as mm:ss and calls the registered callback
 * when time runs out. Under the alarm threshold it flashes the label with the TweenAlpha and plays
 * a warning sound once. setTimer sets the duration, startTimer starts counting from now, and pause
 * and resume freeze and release the global time scale.
 */
using UnityEngine;


[RequireComponent(typeof(TweenAlpha))]
[RequireComponent(typeof(UILabel))]
public class PlayerTimer : MonoBehaviour
{
	protected float pStartTime;
	protected bool pRunning;
	protected float pTimerTime;
	
	protected UILabel pLabel;
	protected TweenAlpha pTween;
	
	public UISprite background;
	
	public delegate void callback();
	protected callback pEndTimeCallback;
	
	// Use this for initialization
	void Start()
	{
		pLabel = GetComponent<UILabel>();
		pTween = GetComponent<TweenAlpha>();
	}
	
	public void startTimer()
	{
		pStartTime = Time.time;
		pRunning = true;
		Time.timeScale = 1.0f;
		
		if(pTween != null){
			pTween.enabled = false;
		}
	}
	
	public void pauseTimer()
	{
		pRunning = false;
		// Zeroing Time.timeScale stops Time.time, so elapsed time does not grow while paused and
		// resume continues from the same remaining time.
		Time.timeScale = 0.0f;
	}
	
	public void resumeTimer()
	{
		Time.timeScale = 1.0f;
		pRunning = true;
	}
	
	public void stopTimer()
	{
		pRunning = false;
		if(pTween != null){
			pTween.enabled = false;
		}
	}
	
	public void setTimer(float sec)
	{
		// Only the duration changes; the count still runs from the last startTimer. Example: 125 s
		// shows 02:05.
		pTimerTime = sec;
		
		if(pLabel != null){
			pLabel.alpha = 1;
			int min = (int)pTimerTime/60;
			int seconds = (int)pTimerTime%60;
			pLabel.text = string.Format("{0:00}:{1:00}",min, seconds);
		}
		
		if(pTween != null){
			pTween.ResetToBeginning();
			pTween.enabled = false; //stop whatever animation playing
		}
	}
	
	public void showTimer(bool show = true)
	{
		this.enabled = show;
		this.gameObject.SetActive(show);
		if(pLabel != null)pLabel.alpha = 1;
		if(this.background != null) this.background.enabled = show;
	}
	
	public void setEndTimerCallback(callback endTimeCallback)
	{
		pEndTimeCallback = endTimeCallback;
	}
	
	// Update is called once per frame
	void Update()
	{
		if(pRunning){
			float time = Time.time - pStartTime;
			
			// Once the remaining time reaches zero, the timer stops and the callback fires a
			// single time.
			if(pTimerTime - time <= 0)
			{
				pRunning = false;
				if(pEndTimeCallback!=null)
				{
					pEndTimeCallback();
				}
			}
			else{
				// Remaining time is truncated to whole seconds, so 59.7 s shows 00:59.
				int min = (int)(pTimerTime - time)/60;
				int sec = (int)(pTimerTime - time)%60;
				
				// The tween stays enabled once started, so the flash and the sound trigger once
				// until startTimer, stopTimer or setTimer disables it again.
				if((int)(pTimerTime - time) <  PreferencesManager.timerAlarmTimeSec && pTween != null && pTween.enabled == false){
					pTween.enabled = true;
					pTween.PlayForward();
					MonoSingleton<SoundManager>.Instance.playSFX(PreferencesManager.EVT_TimeWarning);
				}
				
				if(pLabel == null){
					pRunning = false;
				}
				pLabel.text = string.Format("{0:00}:{1:00}",min, sec);
			}
		}
	}
}
