using UnityEngine;

/// <summary>
/// A progress bar: the clipped sprite shows current over max.
/// </summary>
public class MyProcess : MonoBehaviour {

	public tk2dClippedSprite process;
	public tk2dTextMesh txtProcess;

	/// <summary>
	/// A current below 0 shows an empty bar, one past max a full bar. isShowText also writes
	/// "current/max" into the bar's own text; callers that write their own text pass false.
	/// </summary>
	public void LoadProcess(int current, int max, bool isShowText)
	{
		float val = 1;
		if (max > 0) {
			val = Mathf.Clamp01((float)current / max);
		}
		Common.UpdateProgressBar(process, val);
		if (isShowText) {
			DFunction.SetText(txtProcess, current + "/" + max);
		}
	}
}
