// Stand-in for iTween (class iTween, global namespace): each tween is an iTween component added to the target
// GameObject; it runs in Update on Time.deltaTime (Time.unscaledDeltaTime with "ignoretimescale"), waits
// "delay", then moves its value from start to end over "time" seconds (default 1) along "easetype" (an EaseType
// or its name; default easeOutExpo), and removes itself at the end. Keys are read case-insensitively and int or
// double numbers as float. A tween that starts stops an older running one of the same kind on the same object.
// Callbacks: "onstart", "onupdate" and "oncomplete" name a method that is sent with SendMessage (private ones
// too, DontRequireReceiver) to "<callback>target" (default the tween's object) with "<callback>params"; ValueTo's
// onupdate gets the current value (float, Vector2, Vector3 or Color, as "from" is). Only the members the game calls.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class iTween : MonoBehaviour
{
	public enum EaseType { linear, easeOutQuad, easeOutQuart, easeInOutQuart, easeInBack, easeOutBack, easeOutExpo }

	enum Kind { MoveTo, MoveBy, ScaleTo, ScaleFrom, ValueTo, FadeTo }

	Dictionary<string, object> args;
	Kind kind;
	float duration, delay, elapsed, lastEased;
	EaseType ease;
	bool ignoreTimeScale, isLocal, running, stopped;
	Vector3 fromVector, toVector;
	object fromValue, toValue, currentValue;
	readonly List<SpriteRenderer> fadeSprites = new List<SpriteRenderer>();
	readonly List<Graphic> fadeGraphics = new List<Graphic>();
	readonly List<float> fadeStartAlphas = new List<float>();
	float fadeTo;

	// ---------- API ----------

	/// <summary>Makes the argument table from key, value pairs.</summary>
	public static Hashtable Hash(params object[] args)
	{
		var table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) Debug.LogError("iTween.Hash needs an even number of arguments (key, value pairs)");
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Moves to "position" (a Vector3 or Transform) and/or "x", "y", "z"; local with "islocal".</summary>
	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveTo); }

	/// <summary>Moves by "amount" (a Vector3) and/or "x", "y", "z", in the object's own space.</summary>
	public static void MoveBy(GameObject target, Hashtable args) { Launch(target, args, Kind.MoveBy); }

	/// <summary>Scales to "scale" (a Vector3 or Transform) and/or "x", "y", "z".</summary>
	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleTo); }

	/// <summary>Sets the scale to "scale" and/or "x", "y", "z" when it starts, then scales back to the scale it had.</summary>
	public static void ScaleFrom(GameObject target, Hashtable args) { Launch(target, args, Kind.ScaleFrom); }

	/// <summary>Tweens a value from "from" to "to", handing each step to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.ValueTo); }

	/// <summary>Fades the alpha of the sprites and UI graphics of the object and its children to "amount".</summary>
	public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.FadeTo); }

	/// <summary>
	/// Called every frame: moves a step of Time.deltaTime / "time" of the way left towards "position" and/or "x",
	/// "y", "z" (local with "islocal"), so the object eases in on a target that may change.
	/// </summary>
	public static void MoveUpdate(GameObject target, Hashtable args)
	{
		if (target == null) return;
		Dictionary<string, object> a = Clean(args);
		bool local = GetBool(a, "islocal", false);
		Transform t = target.transform;
		Vector3 current = local ? t.localPosition : t.position;
		Vector3 end = TargetVector(a, "position", current, local, false);
		float time = GetFloat(a, "time", 1f);
		float step = time <= 0 ? 1f : Mathf.Clamp01(Time.deltaTime / time);
		Vector3 next = Vector3.Lerp(current, end, step);
		if (local) t.localPosition = next; else t.position = next;
	}

	/// <summary>Stops and removes every tween on the object; their oncomplete is not called.</summary>
	public static void Stop(GameObject target)
	{
		if (target == null) return;
		foreach (iTween tween in target.GetComponents<iTween>()) tween.TweenHalt();
	}

	// ---------- one tween ----------

	static void Launch(GameObject target, Hashtable table, Kind kind)
	{
		if (target == null)
		{
			Debug.LogError("iTween " + kind + ": the target GameObject is null");
			return;
		}
		Dictionary<string, object> a = Clean(table);
		iTween tween = target.AddComponent<iTween>();
		tween.args = a;
		tween.kind = kind;
		tween.duration = GetFloat(a, "time", 1f);
		tween.delay = GetFloat(a, "delay", 0f);
		tween.ease = GetEase(a);
		tween.ignoreTimeScale = GetBool(a, "ignoretimescale", false);
		tween.isLocal = GetBool(a, "islocal", false);
	}

	void Update()
	{
		if (stopped || args == null) return;
		float dt = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		if (!running)
		{
			if (delay > 0)
			{
				delay -= dt;
				if (delay > 0) return;
				dt = -delay;
				delay = 0;
			}
			TweenBegin();
			if (stopped) return;
		}
		elapsed += dt;
		float p = duration <= 0 ? 1f : Mathf.Clamp01(elapsed / duration);
		TweenApply(Ease(ease, p));
		TweenCallback("onupdate");
		if (p >= 1f && !stopped)
		{
			stopped = true;
			TweenCallback("oncomplete");
			Destroy(this);
		}
	}

	void TweenBegin()
	{
		running = true;
		foreach (iTween other in GetComponents<iTween>())
		{
			if (other != this && other.running && !other.stopped && Group(other.kind) == Group(kind)) other.TweenHalt();
		}
		Transform t = transform;
		switch (kind)
		{
			case Kind.MoveTo:
				fromVector = isLocal ? t.localPosition : t.position;
				toVector = TargetVector(args, "position", fromVector, isLocal, false);
				break;
			case Kind.MoveBy:
				toVector = TargetVector(args, "amount", Vector3.zero, false, false);
				lastEased = 0;
				break;
			case Kind.ScaleTo:
				fromVector = t.localScale;
				toVector = TargetVector(args, "scale", fromVector, false, true);
				break;
			case Kind.ScaleFrom:
				toVector = t.localScale;
				fromVector = TargetVector(args, "scale", toVector, false, true);
				t.localScale = fromVector;
				break;
			case Kind.ValueTo:
				fromValue = Get(args, "from");
				toValue = Get(args, "to");
				currentValue = fromValue;
				break;
			case Kind.FadeTo:
				fadeTo = GetFloat(args, "amount", 0f);
				foreach (SpriteRenderer s in GetComponentsInChildren<SpriteRenderer>(true)) { fadeSprites.Add(s); fadeStartAlphas.Add(s.color.a); }
				foreach (Graphic g in GetComponentsInChildren<Graphic>(true)) { fadeGraphics.Add(g); fadeStartAlphas.Add(g.color.a); }
				break;
		}
		TweenCallback("onstart");
	}

	void TweenApply(float e)
	{
		Transform t = transform;
		switch (kind)
		{
			case Kind.MoveTo:
				Vector3 p = Vector3.LerpUnclamped(fromVector, toVector, e);
				if (isLocal) t.localPosition = p; else t.position = p;
				break;
			case Kind.MoveBy:
				t.Translate(toVector * (e - lastEased), Space.Self);
				lastEased = e;
				break;
			case Kind.ScaleTo:
			case Kind.ScaleFrom:
				t.localScale = Vector3.LerpUnclamped(fromVector, toVector, e);
				break;
			case Kind.ValueTo:
				currentValue = Interpolate(fromValue, toValue, e);
				break;
			case Kind.FadeTo:
				int i = 0;
				foreach (SpriteRenderer s in fadeSprites)
				{
					float a = fadeStartAlphas[i++];
					if (s != null) { Color c = s.color; c.a = a + (fadeTo - a) * e; s.color = c; }
				}
				foreach (Graphic g in fadeGraphics)
				{
					float a = fadeStartAlphas[i++];
					if (g != null) { Color c = g.color; c.a = a + (fadeTo - a) * e; g.color = c; }
				}
				break;
		}
	}

	void TweenHalt()
	{
		stopped = true;
		Destroy(this);
	}

	void TweenCallback(string callback)
	{
		object method = Get(args, callback);
		string methodName = method as string;
		if (string.IsNullOrEmpty(methodName)) return;
		GameObject target = Get(args, callback + "target") as GameObject;
		if (ReferenceEquals(target, null)) target = gameObject;
		if (target == null) return;
		object value = callback == "onupdate" && kind == Kind.ValueTo ? currentValue : Get(args, callback + "params");
		target.SendMessage(methodName, value, SendMessageOptions.DontRequireReceiver);
	}

	static int Group(Kind k)
	{
		switch (k)
		{
			case Kind.MoveTo: case Kind.MoveBy: return 0;
			case Kind.ScaleTo: case Kind.ScaleFrom: return 1;
			case Kind.ValueTo: return 2;
			default: return 3;
		}
	}

	// ---------- arguments ----------

	static Dictionary<string, object> Clean(Hashtable table)
	{
		var a = new Dictionary<string, object>();
		if (table == null) return a;
		foreach (DictionaryEntry entry in table)
		{
			object v = entry.Value;
			if (v is int) v = (float)(int)v;
			else if (v is double) v = (float)(double)v;
			else if (v is long) v = (float)(long)v;
			a[entry.Key.ToString().ToLowerInvariant()] = v;
		}
		return a;
	}

	static object Get(Dictionary<string, object> a, string key)
	{
		object v;
		return a.TryGetValue(key, out v) ? v : null;
	}

	static float GetFloat(Dictionary<string, object> a, string key, float fallback)
	{
		object v = Get(a, key);
		return v is float ? (float)v : fallback;
	}

	static bool GetBool(Dictionary<string, object> a, string key, bool fallback)
	{
		object v = Get(a, key);
		return v is bool ? (bool)v : fallback;
	}

	static EaseType GetEase(Dictionary<string, object> a)
	{
		object v = Get(a, "easetype");
		if (v is EaseType) return (EaseType)v;
		EaseType parsed;
		if (v is string && Enum.TryParse((string)v, true, out parsed)) return parsed;
		if (v != null) Debug.LogError("iTween: unknown easetype " + v);
		return EaseType.easeOutExpo;
	}

	/// <summary>The vector under key (a Vector3, Vector2 or Transform) with "x", "y", "z" overriding its parts.</summary>
	static Vector3 TargetVector(Dictionary<string, object> a, string key, Vector3 start, bool local, bool scale)
	{
		Vector3 v = start;
		object o = Get(a, key);
		if (o is Vector3) v = (Vector3)o;
		else if (o is Vector2) v = new Vector3(((Vector2)o).x, ((Vector2)o).y, start.z);
		else if (o is Transform)
		{
			Transform t = (Transform)o;
			v = scale ? t.localScale : local ? t.localPosition : t.position;
		}
		v.x = GetFloat(a, "x", v.x);
		v.y = GetFloat(a, "y", v.y);
		v.z = GetFloat(a, "z", v.z);
		return v;
	}

	static object Interpolate(object from, object to, float e)
	{
		if (from is float && to is float) return (float)from + ((float)to - (float)from) * e;
		if (from is Vector3 && to is Vector3) return Vector3.LerpUnclamped((Vector3)from, (Vector3)to, e);
		if (from is Vector2 && to is Vector2)
		{
			Vector2 f = (Vector2)from, t = (Vector2)to;
			return new Vector2(f.x + (t.x - f.x) * e, f.y + (t.y - f.y) * e);
		}
		if (from is Color && to is Color)
		{
			Color f = (Color)from, t = (Color)to;
			return new Color(f.r + (t.r - f.r) * e, f.g + (t.g - f.g) * e, f.b + (t.b - f.b) * e, f.a + (t.a - f.a) * e);
		}
		return e >= 1f ? to : from;
	}

	// ---------- easing (t from 0 to 1) ----------

	static float Ease(EaseType type, float t)
	{
		const float back = 1.70158f;
		float u;
		switch (type)
		{
			case EaseType.linear:
				return t;
			case EaseType.easeOutQuad:
				u = 1f - t;
				return 1f - u * u;
			case EaseType.easeOutQuart:
				u = 1f - t;
				return 1f - u * u * u * u;
			case EaseType.easeInOutQuart:
				if (t < 0.5f) return 8f * t * t * t * t;
				u = 1f - t;
				return 1f - 8f * u * u * u * u;
			case EaseType.easeInBack:
				return t * t * ((back + 1f) * t - back);
			case EaseType.easeOutBack:
				u = t - 1f;
				return 1f + u * u * ((back + 1f) * u + back);
			default:
				return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
		}
	}
}
