using UnityEngine;

/// <summary>
/// Measures game time (Time.time, so it stands still while timeScale is 0) from its start or last
/// reset.
/// </summary>
public class TimerClass {

	private float startTime;

	public void StartTimer() {
		startTime = Time.time;
	}

	public void ResetTimer() {
		StartTimer();
	}

	/// <summary>
	/// Seconds since StartTimer or ResetTimer.
	/// </summary>
	public float GetDeltaTime() {
		return Time.time - startTime;
	}
}
