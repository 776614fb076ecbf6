// Stand-in for the iTween tween plug-in: only what the game's scripts call (MoveTo, ScaleTo, RotateTo, ColorTo, Hash).
// Each call adds an iTween component to the target; its Update advances the tween by Time.deltaTime.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {

	public enum EaseType { linear, easeOutSine }
	/// <summary>
	/// iTween also has pingPong, which this stub lacks.
	/// </summary>
	public enum LoopType { none, loop }

	private enum Kind { Move, Scale, Rotate, Color }

	private Kind kind;
	private Hashtable args;
	private bool isLocal;
	private float time = 1f;
	private float delay;
	private EaseType easeType = EaseType.linear;
	private LoopType loopType = LoopType.none;
	private string onComplete;
	private GameObject onCompleteTarget;
	private Vector3[] path;

	private float elapsed;
	private bool started;
	private bool finished;
	private Vector3 startVector, endVector;
	private float startAlpha, endAlpha;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			table[args[i]] = args[i + 1];
		}
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }

	private static void Launch(GameObject target, Hashtable args, Kind kind) {
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.isLocal = args.ContainsKey("islocal") && Convert.ToBoolean(args["islocal"]);
		if (args.ContainsKey("time")) tween.time = Convert.ToSingle(args["time"]);
		if (args.ContainsKey("delay")) tween.delay = Convert.ToSingle(args["delay"]);
		// Only an EaseType value is read here, so a string such as "easeOutSine", which iTween
		// also accepts, is ignored; the default is linear, where iTween defaults to easeOutExpo.
		if (args["easetype"] is EaseType) tween.easeType = (EaseType)args["easetype"];
		if (args["looptype"] is LoopType) tween.loopType = (LoopType)args["looptype"];
		tween.onComplete = args["oncomplete"] as string;
		tween.onCompleteTarget = (args["oncompletetarget"] as GameObject) ?? target;
		if (kind == Kind.Move) tween.path = args["path"] as Vector3[];
	}

	void Update () {
		if (finished) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) {
			ReadStart();
			started = true;
		}
		float t = (time <= 0f || elapsed - delay >= time - 0.0001f) ? 1f : Mathf.Clamp01((elapsed - delay) / time);
		Apply(t);
		if (t < 1f) return;
		if (loopType == LoopType.loop) {
			elapsed = delay;
		} else {
			finished = true;
			Destroy(this);
		}
		if (onComplete != null && onCompleteTarget != null) {
			onCompleteTarget.SendMessage(onComplete);
		}
	}

	// The start values are read on the first frame of movement (after the delay).
	private void ReadStart() {
		// Only the alpha is tweened, and only when "a" is given, whereas iTween's ColorTo tweens
		// all colour channels.
		if (kind == Kind.Color) {
			startAlpha = gameObject.renderer.material.color.a;
			endAlpha = args.ContainsKey("a") ? Convert.ToSingle(args["a"]) : startAlpha;
			return;
		}
		startVector = Current();
		if (kind == Kind.Rotate) {
			// Named axes start from the signed angle (-180..180], so 340 -> 0 turns by 20 degrees, not 340.
			startVector.x = SignedAngle(startVector.x);
			startVector.y = SignedAngle(startVector.y);
			startVector.z = SignedAngle(startVector.z);
		}
		endVector = startVector;
		if (args.ContainsKey("x")) endVector.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) endVector.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) endVector.z = Convert.ToSingle(args["z"]);
	}

	private void Apply(float t) {
		float e = (t >= 1f) ? 1f : Ease(t);
		if (kind == Kind.Color) {
			if (!args.ContainsKey("a")) return;
			Material material = gameObject.renderer.material;
			Color color = material.color;
			color.a = (t >= 1f) ? endAlpha : Mathf.Lerp(startAlpha, endAlpha, e);
			material.color = color;
			return;
		}
		if (path != null && path.Length > 0) {
			Write(PathPoint(e));
			return;
		}
		// Only the named axes are written, so timers and tweens of other axes leave the rest alone.
		Vector3 value = (t >= 1f) ? endVector : Vector3.Lerp(startVector, endVector, e);
		Vector3 current = Current();
		bool named = false;
		if (args.ContainsKey("x")) { current.x = value.x; named = true; }
		if (args.ContainsKey("y")) { current.y = value.y; named = true; }
		if (args.ContainsKey("z")) { current.z = value.z; named = true; }
		if (named) Write(current);
	}

	private Vector3 Current() {
		switch (kind) {
		case Kind.Scale: return transform.localScale;
		case Kind.Rotate: return transform.eulerAngles;
		default: return isLocal ? transform.localPosition : transform.position;
		}
	}

	private void Write(Vector3 value) {
		switch (kind) {
		case Kind.Scale: transform.localScale = value; break;
		case Kind.Rotate: transform.eulerAngles = value; break;
		default:
			if (isLocal) transform.localPosition = value; else transform.position = value;
			break;
		}
	}

	// Progress e (0..1) spread evenly over the path's segments.
	private Vector3 PathPoint(float e) {
		int segments = path.Length - 1;
		if (segments <= 0 || e >= 1f) return path[path.Length - 1];
		float scaled = e * segments;
		int index = Math.Min((int)scaled, segments - 1);
		// The points are joined by straight segments, where iTween moves along a curved spline
		// through them.
		return Vector3.Lerp(path[index], path[index + 1], scaled - index);
	}

	private float Ease(float t) {
		if (easeType == EaseType.easeOutSine) return Mathf.Sin(t * Mathf.PI / 2f);
		return t;
	}

	private static float SignedAngle(float angle) {
		angle %= 360f;
		if (angle > 180f) angle -= 360f;
		if (angle <= -180f) angle += 360f;
		return angle;
	}
}
