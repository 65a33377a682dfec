// Stand-in for the iTween tweening library: the calls the scripts make, written from those calls.
// A tween is a component added to its target. After "delay" it moves one value (position, scale,
// rotation, a punch or a plain float) to its end over "time" seconds of scaled time with its ease,
// then sends "oncomplete" to "oncompletetarget" (default: the target) and removes itself. A punch
// shakes and comes back to where it started; "looptype" pingPong goes back and forth for ever.
// Keys are case-insensitive. A tween with no "easetype" runs linear; with no "time" it lasts 1 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutCirc,
        easeOutCirc,
        easeInOutExpo,
        easeInOutQuad,
        easeOutBack,
        easeInBack,
        easeInOutSine,
        easeOutSine
    }

    public enum LoopType
    {
        pingPong
    }

    enum Kind { Move, Scale, Rotate, PunchPosition, PunchScale, Value }

    // Every running tween, so StopByName can find one by its "name".
    static readonly List<iTween> running = new List<iTween>();

    Kind kind;
    Hashtable args;
    string tweenName;
    float time;
    float delay;
    float elapsed;
    EaseType easeType;
    bool isLocal;
    bool pingPong;
    bool started;
    bool finished;
    // ScaleFrom: the given scale is the start and the scale the target had is the end.
    bool scaleFrom;
    // MoveBy: the end is the start plus this offset.
    bool relative;
    Vector3 offset;
    // Start and end of the value; for a punch, "to" is the amount of the shake.
    Vector3 from;
    Vector3 to;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable hashtable = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            hashtable[args[i]] = args[i + 1];
        }
        return hashtable;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, args);
    }

    /// <summary>
    /// Moves the target by amount in world space over time seconds.
    /// </summary>
    public static void MoveBy(GameObject target, Vector3 amount, float time)
    {
        iTween tween = Launch(target, Kind.Move, Hash("time", time));
        tween.relative = true;
        tween.offset = amount;
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, args);
    }

    /// <summary>
    /// Sets the scale to the given values at once and tweens it back to the scale it had. On an
    /// inactive target that waits until the target is active and the tween runs.
    /// </summary>
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        // A from-tween cut short leaves the scale part-way: its original scale comes back first,
        // so the new tween returns to it.
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.scaleFrom && old.started && !old.finished)
            {
                target.transform.localScale = old.to;
            }
        }
        iTween tween = Launch(target, Kind.Scale, args);
        tween.scaleFrom = true;
        if (target.activeInHierarchy)
        {
            tween.Begin();
        }
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, args);
    }

    public static void PunchPosition(GameObject target, Hashtable args)
    {
        Launch(target, Kind.PunchPosition, args);
    }

    public static void PunchScale(GameObject target, Hashtable args)
    {
        Launch(target, Kind.PunchScale, args);
    }

    /// <summary>
    /// Tweens a float from "from" to "to", sending "onupdate" with each value to "onupdatetarget".
    /// </summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Value, args);
    }

    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.Remove();
        }
    }

    public static void StopByName(string name)
    {
        foreach (iTween tween in running.ToArray())
        {
            if (tween != null && tween.tweenName == name)
            {
                tween.Remove();
            }
        }
    }

    static iTween Launch(GameObject target, Kind kind, Hashtable args)
    {
        // A new tween of the same kind replaces the one running on the target.
        foreach (iTween old in target.GetComponents<iTween>())
        {
            if (old.kind == kind)
            {
                old.Remove();
            }
        }

        // Tweens of objects gone with an engine reset are dropped.
        running.RemoveAll(t => t == null);
        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = new Hashtable();
        foreach (DictionaryEntry entry in args)
        {
            tween.args[((string)entry.Key).ToLowerInvariant()] = entry.Value;
        }
        tween.time = tween.Float("time", 1f);
        tween.delay = tween.Float("delay", 0f);
        tween.easeType = tween.args.Contains("easetype") ? (EaseType)tween.args["easetype"] : EaseType.linear;
        tween.isLocal = tween.args.Contains("islocal") && (bool)tween.args["islocal"];
        tween.pingPong = tween.args.Contains("looptype") && (LoopType)tween.args["looptype"] == LoopType.pingPong;
        tween.tweenName = tween.args["name"] as string;
        running.Add(tween);
        return tween;
    }

    void Update()
    {
        if (finished)
        {
            return;
        }
        elapsed += Time.deltaTime;
        if (elapsed < delay)
        {
            return;
        }
        if (!started)
        {
            Begin();
        }

        float t = time > 0 ? (elapsed - delay) / time : 1f;
        if (pingPong)
        {
            // Forth in even runs, back in odd runs, for ever.
            float cycle = t % 2f;
            Apply(cycle <= 1f ? cycle : 2f - cycle);
            return;
        }
        if (t < 1f)
        {
            Apply(t);
            return;
        }
        Apply(1f);
        Complete();
    }

    // Reads the start value when the delay is over and works out the end value.
    void Begin()
    {
        started = true;
        from = Current();
        switch (kind)
        {
            case Kind.Move:
                to = relative ? from + offset : Axes(from, "position");
                break;
            case Kind.Scale:
                if (scaleFrom)
                {
                    to = from;
                    from = Axes(to, "scale");
                    Set(from);
                }
                else
                {
                    to = Axes(from, "scale");
                }
                break;
            case Kind.Rotate:
                Vector3 end = Axes(from, null);
                to = new Vector3(Nearest(from.x, end.x), Nearest(from.y, end.y), Nearest(from.z, end.z));
                break;
            case Kind.PunchPosition:
            case Kind.PunchScale:
                to = Axes(Vector3.zero, "amount");
                break;
            case Kind.Value:
                from = new Vector3(Float("from", 0f), 0, 0);
                to = new Vector3(Float("to", 0f), 0, 0);
                break;
        }
    }

    void Apply(float t)
    {
        if (kind == Kind.PunchPosition || kind == Kind.PunchScale)
        {
            Set(from + to * Shake(t));
            return;
        }
        Set(from + (to - from) * Ease(easeType, t));
    }

    Vector3 Current()
    {
        switch (kind)
        {
            case Kind.Move:
            case Kind.PunchPosition:
                return isLocal ? transform.localPosition : transform.position;
            case Kind.Scale:
            case Kind.PunchScale:
                return transform.localScale;
            case Kind.Rotate:
                return isLocal ? transform.localEulerAngles : transform.eulerAngles;
            default:
                return Vector3.zero;
        }
    }

    void Set(Vector3 value)
    {
        switch (kind)
        {
            case Kind.Move:
            case Kind.PunchPosition:
                if (isLocal) transform.localPosition = value;
                else transform.position = value;
                break;
            case Kind.Scale:
            case Kind.PunchScale:
                transform.localScale = value;
                break;
            case Kind.Rotate:
                if (isLocal) transform.localEulerAngles = value;
                else transform.eulerAngles = value;
                break;
            case Kind.Value:
                string onUpdate = args["onupdate"] as string;
                if (onUpdate != null)
                {
                    Receiver("onupdatetarget").SendMessage(onUpdate, value.x);
                }
                break;
        }
    }

    void Complete()
    {
        Remove();
        string onComplete = args["oncomplete"] as string;
        if (onComplete != null)
        {
            Receiver("oncompletetarget").SendMessage(onComplete);
        }
    }

    void Remove()
    {
        if (finished)
        {
            return;
        }
        finished = true;
        running.Remove(this);
        Destroy(this);
    }

    void OnDestroy()
    {
        running.Remove(this);
    }

    GameObject Receiver(string key)
    {
        GameObject receiver = args[key] as GameObject;
        if (receiver == null)
        {
            receiver = gameObject;
        }
        return receiver;
    }

    // The whole vector under wholeKey, else the value with the axes given by "x", "y", "z".
    Vector3 Axes(Vector3 value, string wholeKey)
    {
        if (wholeKey != null && args.Contains(wholeKey))
        {
            return (Vector3)args[wholeKey];
        }
        if (args.Contains("x")) value.x = Float("x", 0f);
        if (args.Contains("y")) value.y = Float("y", 0f);
        if (args.Contains("z")) value.z = Float("z", 0f);
        return value;
    }

    float Float(string key, float fallback)
    {
        return args.Contains(key) ? Convert.ToSingle(args[key], CultureInfo.InvariantCulture) : fallback;
    }

    // The end angle moved by whole turns to lie within half a turn of the start.
    static float Nearest(float start, float end)
    {
        float delta = (end - start) % 360f;
        if (delta > 180f) delta -= 360f;
        if (delta < -180f) delta += 360f;
        return start + delta;
    }

    // A punch: three swings that die away, back at the start value at the end.
    static float Shake(float t)
    {
        return (1f - t) * (float)Math.Sin(t * 6 * Math.PI);
    }

    // Robert Penner's easing equations, as progress from 0 to 1 over normalised time t.
    static float Ease(EaseType ease, float t)
    {
        const float back = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInOutCirc:
                return t < 0.5f
                    ? (1f - (float)Math.Sqrt(1f - 4f * t * t)) / 2f
                    : ((float)Math.Sqrt(1f - (2f * t - 2f) * (2f * t - 2f)) + 1f) / 2f;
            case EaseType.easeOutCirc:
                return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
            case EaseType.easeInOutExpo:
                if (t <= 0f) return 0f;
                if (t >= 1f) return 1f;
                return t < 0.5f
                    ? (float)Math.Pow(2, 20 * t - 10) / 2f
                    : (2f - (float)Math.Pow(2, 10 - 20 * t)) / 2f;
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
            case EaseType.easeOutBack:
                float u = t - 1f;
                return u * u * ((back + 1f) * u + back) + 1f;
            case EaseType.easeInBack:
                return t * t * ((back + 1f) * t - back);
            case EaseType.easeInOutSine:
                return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
            case EaseType.easeOutSine:
                return (float)Math.Sin(t * Math.PI / 2);
            default:
                return t;
        }
    }
}
