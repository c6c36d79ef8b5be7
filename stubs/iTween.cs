// A small replacement of the iTween tweening library, written for this project: only the calls the game makes.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInExpo, easeInOutExpo, easeInBack }

	enum Kind { Move, Scale, Rotate, Fade, Color, Look }

	Kind kind;
	bool from, by, local, started, done;
	Hashtable args;
	float time = 1, delay, elapsed;
	/// <summary>
	/// Linear unless an easetype is given; iTween itself defaults to easeOutExpo.
	/// </summary>
	EaseType ease = EaseType.linear;
	Vector3[] points; // the values passed through, first to last
	Color c0, c1;
	Quaternion q0, q1;

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, false, false); }
	public static void MoveFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Move, true, false); }
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, false, false); }
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale, true, false); }
	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, false); }
	public static void RotateFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, true, false); }
	public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.Rotate, false, true); }
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, false, false); }
	public static void FadeFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade, true, false); }
	public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, false, false); }
	public static void ColorFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.Color, true, false); }

	public static void LookTo(GameObject target, Vector3 looktarget, float time) {
		Hashtable args = new Hashtable();
		args["looktarget"] = looktarget;
		args["time"] = time;
		Launch(target, args, Kind.Look, false, false);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind, bool from, bool by) {
		iTween t = target.AddComponent<iTween>();
		t.kind = kind;
		t.from = from;
		t.by = by;
		t.args = args;
		if (args["time"] != null) t.time = Convert.ToSingle(args["time"]);
		if (args["delay"] != null) t.delay = Convert.ToSingle(args["delay"]);
		if (args["islocal"] != null) t.local = Convert.ToBoolean(args["islocal"]);
		object e = args["easetype"];
		if (e is EaseType) t.ease = (EaseType)e;
		else if (e != null) Enum.TryParse(e.ToString(), out t.ease);
	}

	void Update() {
		if (done) return;
		elapsed += Time.deltaTime;
		if (elapsed < delay) return;
		if (!started) Begin();
		float t = time <= 0 ? 1 : (elapsed - delay) / time;
		if (t < 1) { Apply(Ease(t)); return; }
		// Finished: exact end value, then the callback.
		done = true;
		Apply(1);
		Destroy(this);
		object method = args["oncomplete"];
		if (method == null || method.ToString() == "") return;
		GameObject receiver = args["oncompletetarget"] as GameObject;
		(receiver != null ? receiver : gameObject).SendMessage(method.ToString());
	}

	// Captures the start and end values; a From tween jumps to its start at once.
	void Begin() {
		started = true;
		if (kind == Kind.Look) {
			q0 = transform.rotation;
			q1 = Quaternion.LookRotation((Vector3)args["looktarget"] - transform.position);
			return;
		}
		if (kind == Kind.Fade || kind == Kind.Color) {
			// Only this object's own Renderer is read and tinted; iTween's FadeTo and ColorTo also
			// change the children unless includechildren is false.
			Renderer r = GetComponent<Renderer>();
			Color now = r != null ? r.material.color : new Color(1, 1, 1, 1);
			Color given = now;
			if (kind == Kind.Fade) { if (args["alpha"] != null) given.a = Convert.ToSingle(args["alpha"]); }
			else if (args["color"] != null) given = (Color)args["color"];
			c0 = from ? given : now;
			c1 = from ? now : given;
		}
		else {
			Vector3 cur = Get();
			Vector3[] given;
			if (args["path"] is Vector3[]) given = (Vector3[])args["path"];
			else if (args["position"] != null) given = new Vector3[] { (Vector3)args["position"] };
			else {
				Vector3 v = by ? Vector3.zero : cur;
				if (args["x"] != null) v.x = Convert.ToSingle(args["x"]);
				if (args["y"] != null) v.y = Convert.ToSingle(args["y"]);
				if (args["z"] != null) v.z = Convert.ToSingle(args["z"]);
				if (by) v = cur + v * 360f; // RotateBy: fractions of a full turn
				given = new Vector3[] { v };
			}
			points = new Vector3[given.Length + 1];
			for (int i = 0; i < given.Length; i++) points[from ? i : i + 1] = given[i];
			points[from ? given.Length : 0] = cur;
		}
		if (from) Apply(0);
	}

	// Sets the value at eased progress e (0 start, 1 end; may overshoot).
	void Apply(float e) {
		if (kind == Kind.Look) {
			transform.rotation = Quaternion.Slerp(q0, q1, e);
			return;
		}
		if (kind == Kind.Fade || kind == Kind.Color) {
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.material.color = new Color(c0.r + (c1.r - c0.r) * e, c0.g + (c1.g - c0.g) * e,
				c0.b + (c1.b - c0.b) * e, c0.a + (c1.a - c0.a) * e);
			return;
		}
		// Evenly over the segments between the points.
		int n = points.Length - 1;
		float f = e * n;
		int i = Math.Max(0, Math.Min(n - 1, (int)Math.Floor(f)));
		Set(points[i] + (points[i + 1] - points[i]) * (f - i));
	}

	Vector3 Get() {
		if (kind == Kind.Move) return local ? transform.localPosition : transform.position;
		if (kind == Kind.Scale) return transform.localScale;
		return local ? transform.localEulerAngles : transform.eulerAngles;
	}

	void Set(Vector3 v) {
		if (kind == Kind.Move) { if (local) transform.localPosition = v; else transform.position = v; }
		else if (kind == Kind.Scale) transform.localScale = v;
		else if (local) transform.localEulerAngles = v;
		else transform.eulerAngles = v;
	}

	float Ease(float t) {
		switch (ease) {
			case EaseType.easeInExpo:
				return t <= 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
			case EaseType.easeInOutExpo:
				if (t <= 0) return 0;
				if (t < 0.5f) return 0.5f * (float)Math.Pow(2, 20 * t - 10);
				return 1 - 0.5f * (float)Math.Pow(2, 10 - 20 * t);
			case EaseType.easeInBack:
				const float s = 1.70158f;
				return t * t * ((s + 1) * t - s);
			default:
				return t;
		}
	}
}
