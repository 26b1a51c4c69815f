// Stand-in for the iTween tweening plug-in. Not iTween: each tween is an iTween component on its target, so
// Count and Stop see it; it eases linearly, "pingPong" goes back and forth until stopped, "ignoretimescale"
// runs on unscaled time, and at its end "OnComplete" is sent to the target. PunchScale and ShakePosition
// end where they started.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	string m_Kind;
	Hashtable m_Args;
	Vector3 m_From;
	Vector3 m_To;
	float m_fTime;
	float m_fElapsed;
	float m_fLastRealtime;
	bool m_bStopped;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable hash = new Hashtable(StringComparer.OrdinalIgnoreCase);
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Vector3 position, float time)
	{
		MoveTo(target, Hash("position", position, "time", time));
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, "move", args, (Vector3)args["position"]); }

	public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, "scale", args, (Vector3)args["scale"]); }

	public static void PunchScale(GameObject target, Hashtable args) { Launch(target, "punch", args, (Vector3)args["amount"]); }

	public static void ShakePosition(GameObject target, Hashtable args)
	{
		Launch(target, "shake", args, new Vector3(Number(args, "x", 0), Number(args, "y", 0), Number(args, "z", 0)));
	}

	public static int Count(GameObject target)
	{
		return target.m_Components.FindAll(c => c is iTween && !((iTween)c).m_bStopped).Count;
	}

	public static void Stop(GameObject target)
	{
		foreach (Component tween in target.m_Components.FindAll(c => c is iTween))
		{
			((iTween)tween).m_bStopped = true;
			Destroy(tween);
		}
	}

	static float Number(Hashtable args, string key, float fallback)
	{
		return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : fallback;
	}

	static void Launch(GameObject target, string kind, Hashtable args, Vector3 to)
	{
		iTween tween = target.AddComponent<iTween>();
		tween.m_Kind = kind;
		tween.m_Args = args;
		tween.m_To = to;
		// Of the timing arguments only "time" is read: a "delay" is ignored and the tween starts
		// at once, unlike iTween, which waits for it.
		tween.m_fTime = Number(args, "time", 1);
		tween.m_From = kind == "move" || kind == "shake" ? target.transform.position : target.transform.localScale;
		tween.m_fLastRealtime = Time.realtimeSinceStartup;
	}

	void Update()
	{
		if (m_bStopped)
		{
			return;
		}
		bool bRealtime = m_Args.ContainsKey("ignoretimescale") && (bool)m_Args["ignoretimescale"];
		m_fElapsed += bRealtime ? Time.realtimeSinceStartup - m_fLastRealtime : Time.deltaTime;
		m_fLastRealtime = Time.realtimeSinceStartup;
		float t = m_fTime > 0 ? m_fElapsed / m_fTime : 1;
		if ((string)m_Args["looptype"] == "pingPong")
		{
			t = t % 2 > 1 ? 2 - t % 2 : t % 2;
		}
		else if (t >= 1)
		{
			Apply(1);
			m_bStopped = true;
			Destroy(this);
			if (m_Args.ContainsKey("OnComplete"))
			{
				// Sent with no argument and always to the tweened object; iTween also honours
				// "oncompletetarget" and "oncompleteparams".
				gameObject.SendMessage((string)m_Args["OnComplete"]);
			}
			return;
		}
		Apply(t);
	}

	void Apply(float t)
	{
		switch (m_Kind)
		{
		case "move":
			transform.position = m_From + (m_To - m_From) * t;
			break;
		case "scale":
			transform.localScale = m_From + (m_To - m_From) * t;
			break;
		case "punch":
			transform.localScale = m_From + m_To * ((float)Math.Sin(t * Math.PI * 4) * (1 - t));
			break;
		case "shake":
			Vector3 offset = new Vector3(UnityEngine.Random.Range(-1f, 1f) * m_To.x, UnityEngine.Random.Range(-1f, 1f) * m_To.y, UnityEngine.Random.Range(-1f, 1f) * m_To.z);
			transform.position = m_From + offset * (1 - t);
			break;
		}
	}
}
