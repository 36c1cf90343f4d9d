// Stands in for iTween, the tween library: MoveTo and ScaleTo run linearly (easing is not applied) on a small component of the moved object.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeInBack, easeOutBack }

	// One tween of each kind runs on an object; a new MoveTo or ScaleTo replaces that kind's.
	Tween move;
	Tween scale;

	// "position" (world), over "time" seconds or at "speed" units a second; see Tween.
	public static void MoveTo(GameObject target, Hashtable args) {
		On(target).move = new Tween(target, args, (Vector3)args["position"]);
	}

	// "scale" (local), as MoveTo.
	public static void ScaleTo(GameObject target, Hashtable args) {
		On(target).scale = new Tween(target, args, (Vector3)args["scale"]);
	}

	static iTween On(GameObject target) {
		iTween tweens = target.GetComponent<iTween>();
		return tweens != null ? tweens : target.AddComponent<iTween>();
	}

	void Update() {
		Tween tween = move;
		if (tween != null) {
			transform.position = tween.Step(transform.position);
			// The oncomplete method may start the next tween, so the slot is emptied first.
			if (tween.done && move == tween) {
				move = null;
				tween.Complete();
			}
		}
		tween = scale;
		if (tween != null) {
			transform.localScale = tween.Step(transform.localScale);
			if (tween.done && scale == tween) {
				scale = null;
				tween.Complete();
			}
		}
	}

	class Tween {

		public bool done;
		Vector3 from, to;
		float time = 1f, speed, delay, elapsed;
		bool started, ignoreTimeScale, pingPong;
		string onComplete;
		GameObject onCompleteTarget;

		// Keys as iTween reads them; others (such as "easetype") are ignored. "speed" wins over
		// "time" (default 1 s); "delay" waits before starting; "ignoretimescale" runs on real time;
		// "looptype" "pingPong" goes back and forth for ever; "oncomplete" is sent to
		// "oncompletetarget", by default the moved object.
		public Tween(GameObject target, Hashtable args, Vector3 to) {
			this.to = to;
			if (args.Contains("time")) time = Convert.ToSingle(args["time"]);
			if (args.Contains("speed")) speed = Convert.ToSingle(args["speed"]);
			if (args.Contains("delay")) delay = Convert.ToSingle(args["delay"]);
			ignoreTimeScale = args.Contains("ignoretimescale") && (bool)args["ignoretimescale"];
			pingPong = "pingPong".Equals(args["looptype"]);
			onComplete = args["oncomplete"] as string;
			onCompleteTarget = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : target;
		}

		// The value for this frame, starting from the value found once the delay is over.
		public Vector3 Step(Vector3 value) {
			float deltaTime = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
			if (delay > 0f) {
				delay -= deltaTime;
				return value;
			}
			if (!started) {
				started = true;
				from = value;
				if (speed > 0f) time = Vector3.Distance(from, to) / speed;
			}
			elapsed += deltaTime;
			float progress = time > 0f ? Mathf.Min(elapsed / time, 1f) : 1f;
			Vector3 now = from + (to - from) * progress;
			if (progress >= 1f) {
				if (pingPong) {
					to = from;
					from = now;
					elapsed -= time;
				} else {
					done = true;
				}
			}
			return now;
		}

		public void Complete() {
			if (onComplete != null) {
				onCompleteTarget.SendMessage(onComplete);
			}
		}
	}
}
