// Stand-in for the iTween tweening library: each tween is an iTween component on its target that eases one value over "time" after "delay", then sends "oncomplete".
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeInSine, easeOutSine, easeOutCubic, easeOutQuart, easeOutExpo, easeOutCirc, easeOutBack, easeInBack, easeInOutElastic }
	public enum LoopType { loop }

	Hashtable args;
	Func<Action<float>> begin;
	Action<float> apply;
	float duration, wait, elapsed;
	EaseType ease;

	public static Hashtable Hash(params object[] args)
	{
		var hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) hash[args[i]] = args[i + 1];
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args)
	{
		var tr = target.transform;
		// Only a Vector3 "position" is read here; iTween also accepts a Transform there, or
		// separate x, y and z keys.
		var to = (Vector3)args["position"];
		bool local = args["islocal"] is bool b && b;
		Launch(target, args, () => {
			var from = local ? tr.localPosition : tr.position;
			return p => { if (local) tr.localPosition = Lerp(from, to, p); else tr.position = Lerp(from, to, p); };
		});
	}

	// Moves along the object's own axes, as transform.Translate(offset, Space.Self).
	public static void MoveBy(GameObject target, Hashtable args)
	{
		var tr = target.transform;
		var amount = Amount(args);
		Launch(target, args, () => {
			float done = 0;
			return p => { tr.position += tr.rotation * (amount * (p - done)); done = p; };
		});
	}

	public static void ScaleTo(GameObject target, Hashtable args)
	{
		var tr = target.transform;
		var to = (Vector3)args["scale"];
		Launch(target, args, () => {
			var from = tr.localScale;
			return p => tr.localScale = Lerp(from, to, p);
		});
	}

	// Amounts are full turns about the object's own axes.
	public static void RotateBy(GameObject target, Hashtable args)
	{
		var tr = target.transform;
		var turns = Amount(args) * 360f;
		Launch(target, args, () => {
			var from = tr.localRotation;
			return p => tr.localRotation = from * Quaternion.Euler(turns.x * p, turns.y * p, turns.z * p);
		});
	}

	public static void FadeTo(GameObject target, float alpha, float time)
	{
		FadeTo(target, Hash("alpha", alpha, "time", time));
	}

	public static void FadeTo(GameObject target, Hashtable args)
	{
		float alpha = F(args, "alpha", 0);
		Tint(target, args, c => new Color(c.r, c.g, c.b, alpha));
	}

	public static void ColorTo(GameObject target, Hashtable args)
	{
		var color = (Color)args["color"];
		Tint(target, args, c => color);
	}

	// Sends "onupdate" the current value (a Vector3 or a float, as "from" is) every frame.
	public static void ValueTo(GameObject target, Hashtable args)
	{
		// Here a missing onupdate gives a tween that updates nothing yet still sends oncomplete;
		// iTween logs an error and starts no tween.
		var update = args["onupdate"] as string;
		Action<float> send;
		if (args["from"] is Vector3 from) {
			var to = (Vector3)args["to"];
			send = p => target.SendMessage(update, Lerp(from, to, p), SendMessageOptions.DontRequireReceiver);
		} else {
			float a = F(args, "from", 0), b = F(args, "to", 0);
			send = p => target.SendMessage(update, a + (b - a) * p, SendMessageOptions.DontRequireReceiver);
		}
		Launch(target, args, () => update == null ? p => { } : send);
	}

	// Removes every tween on the target; none of their callbacks run.
	public static void Stop(GameObject target)
	{
		foreach (var tween in target.GetComponents<iTween>()) {
			tween.enabled = false;
			Destroy(tween);
		}
	}

	/// <summary>
	/// Reads only time, delay and easetype; iTween keys such as looptype, speed, onstart and
	/// ignoretimescale have no effect here, and a new tween does not stop an older one of the same
	/// kind as iTween's would.
	/// </summary>
	static void Launch(GameObject target, Hashtable args, Func<Action<float>> begin)
	{
		var tween = target.AddComponent<iTween>();
		tween.args = args;
		tween.begin = begin;
		tween.duration = F(args, "time", 1);
		tween.wait = F(args, "delay", 0);
		tween.ease = args["easetype"] is EaseType e ? e : EaseType.easeOutExpo;
	}

	// Fades or tints the Renderer materials (a SpriteRenderer's color) and UI Graphics on the target and its children.
	static void Tint(GameObject target, Hashtable args, Func<Color, Color> end)
	{
		Launch(target, args, () => {
			Action<float> all = p => { };
			// UI Graphics are tinted too, which iTween itself does not do; it tints Renderer
			// materials, GUITexture, GUIText and lights.
			foreach (var g in target.GetComponentsInChildren<Graphic>()) {
				Color from = g.color, to = end(from);
				all += p => g.color = Lerp(from, to, p);
			}
			foreach (var r in target.GetComponentsInChildren<Renderer>()) {
				if (r is SpriteRenderer s) {
					Color from = s.color, to = end(from);
					all += p => s.color = Lerp(from, to, p);
				} else {
					var m = r.material;
					Color from = m.color, to = end(from);
					all += p => m.color = Lerp(from, to, p);
				}
			}
			return all;
		});
	}

	void Update()
	{
		elapsed += Time.deltaTime;
		if (elapsed < wait) return;
		if (apply == null) apply = begin();
		float p = duration <= 0 ? 1 : (elapsed - wait) / duration;
		if (p < 1) {
			apply(Ease(ease, p));
			return;
		}
		apply(1);
		enabled = false;
		Destroy(this);
		if (args["oncomplete"] is string message) {
			var to = args["oncompletetarget"] as GameObject ?? gameObject;
			if (to != null) to.SendMessage(message, args["oncompleteparams"], SendMessageOptions.DontRequireReceiver);
		}
	}

	static float F(Hashtable args, string key, float value)
	{
		return args[key] == null ? value : Convert.ToSingle(args[key]);
	}

	static Vector3 Amount(Hashtable args)
	{
		return args["amount"] is Vector3 v ? v : new Vector3(F(args, "x", 0), F(args, "y", 0), F(args, "z", 0));
	}

	static Vector3 Lerp(Vector3 a, Vector3 b, float p)
	{
		return a + (b - a) * p;
	}

	static Color Lerp(Color a, Color b, float p)
	{
		return new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p);
	}

	static float Ease(EaseType type, float p)
	{
		const float s = 1.70158f, pi = (float)Math.PI;
		float q = p - 1;
		switch (type) {
			case EaseType.easeInSine: return 1 - (float)Math.Cos(p * pi / 2);
			case EaseType.easeOutSine: return (float)Math.Sin(p * pi / 2);
			case EaseType.easeOutCubic: return 1 + q * q * q;
			case EaseType.easeOutQuart: return 1 - q * q * q * q;
			case EaseType.easeOutExpo: return 1 - (float)Math.Pow(2, -10 * p);
			case EaseType.easeOutCirc: return (float)Math.Sqrt(1 - q * q);
			case EaseType.easeOutBack: return 1 + q * q * ((s + 1) * q + s);
			case EaseType.easeInBack: return p * p * ((s + 1) * p - s);
			case EaseType.easeInOutElastic:
				float w = (float)Math.Sin((20 * p - 11.125f) * 2 * pi / 4.5f);
				return p < 0.5f ? -(float)Math.Pow(2, 20 * p - 10) * w / 2 : (float)Math.Pow(2, 10 - 20 * p) * w / 2 + 1;
			default: return p;
		}
	}
}
