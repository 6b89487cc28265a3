// Stands in for iTween: each tween is an iTween component on its object that advances with Time.deltaTime and sends its callbacks by name with SendMessage.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	public enum EaseType
	{
		linear,
		easeInOutSine,
		/// <summary>iTween's curve for a tween that names none.</summary>
		easeOutExpo,
	}

	enum Kind
	{
		Value,
		Move,
		Shake,
		Audio,
	}

	Kind kind;
	Hashtable args;
	float time;
	float delay;
	float elapsed;
	EaseType easeType;
	bool started;
	bool stopped;
	bool isPaused;
	bool isLocal;

	object from;
	object to;
	Vector3 startPosition;
	AudioSource audioSource;

	#region Starting tweens

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		for (int i = 0; i + 1 < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	/// <summary>Tweens a float or Vector3 from "from" to "to" and sends each step to "onupdate".</summary>
	public static void ValueTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Value);
	}

	/// <summary>Moves the object to "position" (local with "islocal").</summary>
	public static void MoveTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Move);
	}

	/// <summary>Shakes the object around its position by up to "amount", less and less, and puts it back at the end.</summary>
	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Shake);
	}

	/// <summary>Fades the volume of the object's AudioSource to "volume".</summary>
	public static void AudioTo(GameObject target, Hashtable args)
	{
		Launch(target, args, Kind.Audio);
	}

	static void Launch(GameObject target, Hashtable args, Kind kind)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = args;
		tween.time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.delay = args.Contains("delay") ? Convert.ToSingle(args["delay"]) : 0f;
		tween.easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
	}

	#endregion

	#region Stopping tweens

	/// <summary>Stops and removes every tween on the object.</summary>
	public static void Stop(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.Halt();
	}

	/// <summary>Stops and removes every tween on the object, and with includechildren those under it too.</summary>
	public static void Stop(GameObject target, bool includechildren)
	{
		if (!includechildren)
		{
			Stop(target);
			return;
		}
		foreach (iTween tween in target.GetComponentsInChildren<iTween>(true)) tween.Halt();
	}

	/// <summary>Holds every tween on the object where it is.</summary>
	public static void Pause(GameObject target)
	{
		foreach (iTween tween in target.GetComponents<iTween>()) tween.isPaused = true;
	}

	void Halt()
	{
		stopped = true;
		Destroy(this);
	}

	#endregion

	#region Running

	void Update()
	{
		if (stopped || isPaused) return;
		if (!started)
		{
			delay -= Time.deltaTime;
			if (delay > 0f) return;
			Begin();
		}

		elapsed += Time.deltaTime;
		float percentage = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Ease(percentage), percentage);
		if (percentage < 1f) return;

		if (kind == Kind.Shake) Place(startPosition);
		stopped = true;
		Send("oncomplete", "oncompletetarget", args["oncompleteparams"]);
		Destroy(this);
	}

	void Begin()
	{
		started = true;
		isLocal = args.Contains("islocal") && (bool)args["islocal"];
		startPosition = isLocal ? transform.localPosition : transform.position;
		switch (kind)
		{
			case Kind.Value:
				from = Numeric(args["from"]);
				to = Numeric(args["to"]);
				break;
			case Kind.Move:
				from = startPosition;
				to = (Vector3)args["position"];
				break;
			case Kind.Audio:
				audioSource = GetComponent<AudioSource>();
				from = audioSource.volume;
				to = args.Contains("volume") ? Convert.ToSingle(args["volume"]) : audioSource.volume;
				break;
		}
	}

	void Apply(float eased, float percentage)
	{
		switch (kind)
		{
			case Kind.Value:
				object value = Lerp(from, to, eased);
				// The game's iTween hands the value and "onupdateadditionalparams" over together in a Hashtable.
				if (args.Contains("onupdateadditionalparams"))
				{
					value = new Hashtable { { "value", value }, { "param", args["onupdateadditionalparams"] } };
				}
				Send("onupdate", "onupdatetarget", value);
				return;
			case Kind.Move:
				Place((Vector3)Lerp(from, to, eased));
				break;
			case Kind.Shake:
				Vector3 amount = (Vector3)args["amount"];
				float left = 1f - percentage;
				Place(startPosition + new Vector3(
					UnityEngine.Random.Range(-amount.x, amount.x) * left,
					UnityEngine.Random.Range(-amount.y, amount.y) * left,
					UnityEngine.Random.Range(-amount.z, amount.z) * left));
				break;
			case Kind.Audio:
				audioSource.volume = (float)Lerp(from, to, eased);
				break;
		}
		Send("onupdate", "onupdatetarget", null);
	}

	void Place(Vector3 position)
	{
		if (isLocal) transform.localPosition = position;
		else transform.position = position;
	}

	/// <summary>Sends the callback named by args[callbackKey] to args[targetKey], or else to the tweened object; with a value when there is one.</summary>
	void Send(string callbackKey, string targetKey, object value)
	{
		string method = args[callbackKey] as string;
		if (string.IsNullOrEmpty(method)) return;
		GameObject receiver = args[targetKey] as GameObject;
		if (receiver == null) receiver = gameObject;
		if (value != null) receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
		else receiver.SendMessage(method, SendMessageOptions.DontRequireReceiver);
	}

	#endregion

	#region Maths

	static object Numeric(object value)
	{
		return value is Vector3 ? value : Convert.ToSingle(value);
	}

	static object Lerp(object a, object b, float t)
	{
		if (a is Vector3)
		{
			Vector3 va = (Vector3)a;
			return va + ((Vector3)b - va) * t;
		}
		float fa = (float)a;
		return fa + ((float)b - fa) * t;
	}

	float Ease(float p)
	{
		switch (easeType)
		{
			case EaseType.linear:
				return p;
			case EaseType.easeInOutSine:
				return 0.5f * (1f - Mathf.Cos(Mathf.PI * p));
			default:
				return p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p);
		}
	}

	#endregion
}
