// Replaces iTween (the free tweening asset): only the calls and hash keys the scripts use
// (Hash; MoveTo, ScaleTo, ShakePosition, PunchPosition; x, y, time, delay, oncomplete, oncompletetarget).
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

/// <summary>
/// One tween: a component on the target that advances in Update on scaled time and removes itself at the end.
/// </summary>
public class iTween : MonoBehaviour
{
    static readonly System.Random random = new System.Random(0);
    string kind;
    Hashtable args;
    float time, t;
    bool started, stopped;
    Vector3 from, to, offset;

    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) hash[args[i]] = args[i + 1];
        return hash;
    }

    /// <summary>Moves the world position to x/y (missing axes stay), easing out.</summary>
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "MoveTo"); }

    /// <summary>Scales the local scale to x/y (missing axes stay), easing out.</summary>
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, "ScaleTo"); }

    /// <summary>Shakes the position randomly by up to x/y, dying down, and puts it back at the end.</summary>
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, "ShakePosition"); }

    /// <summary>Knocks the position by x/y and springs it back to the start.</summary>
    public static void PunchPosition(GameObject target, Hashtable args) { Launch(target, args, "PunchPosition"); }

    static void Launch(GameObject target, Hashtable args, string kind)
    {
        var tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        tween.time = Convert.ToSingle(args["time"]);
        tween.t = args.ContainsKey("delay") ? -Convert.ToSingle(args["delay"]) : 0f;
    }

    void Update()
    {
        if (stopped) return;
        t += Time.deltaTime;
        if (t < 0) return;
        if (!started) Begin();
        if (stopped) return;
        float p = Math.Min(1f, t / time);
        Apply(p);
        if (p < 1f) return;
        Stop();
        Complete();
    }

    // As iTween: a running tween of the same kind is replaced, or this one is dropped if its arguments are the same.
    void Begin()
    {
        foreach (var other in GetComponents<iTween>())
        {
            if (other == this || !other.started || other.stopped || other.kind != kind) continue;
            if (Same(other.args)) { Stop(); return; }
            other.Stop();
        }
        started = true;
        from = kind == "ScaleTo" ? transform.localScale : transform.position;
        to = kind.EndsWith("To") ? from : new Vector3(0, 0, 0);
        if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
        if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
    }

    bool Same(Hashtable other)
    {
        if (other.Count != args.Count) return false;
        foreach (DictionaryEntry e in args)
            if (!other.ContainsKey(e.Key) || !other[e.Key].Equals(e.Value)) return false;
        return true;
    }

    void Apply(float p)
    {
        float e = p >= 1f ? 1f : 1f - MathF.Pow(2f, -10f * p);
        switch (kind)
        {
            case "MoveTo": transform.position = from + (to - from) * e; break;
            case "ScaleTo": transform.localScale = from + (to - from) * e; break;
            case "ShakePosition":
                transform.position = from + new Vector3(Shake(to.x, 1f - p), Shake(to.y, 1f - p), 0);
                break;
            case "PunchPosition":
                var o = new Vector3(Punch(to.x, p), Punch(to.y, p), 0);
                transform.position += o - offset;
                offset = o;
                break;
        }
    }

    static float Shake(float amount, float left) { return (float)(random.NextDouble() * 2 - 1) * amount * left; }

    static float Punch(float amount, float p)
    {
        return p >= 1f ? 0f : amount * MathF.Pow(2f, -10f * p) * MathF.Sin(p * 2f * MathF.PI / 0.3f);
    }

    void Stop()
    {
        stopped = true;
        Destroy(this);
    }

    // oncomplete is sent like SendMessage without a required receiver: a missing method is ignored.
    void Complete()
    {
        if (!args.ContainsKey("oncomplete")) return;
        var target = args.ContainsKey("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
        var name = (string)args["oncomplete"];
        foreach (var mb in target.GetComponents<MonoBehaviour>())
            for (var type = mb.GetType(); type != null; type = type.BaseType)
            {
                var m = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic
                    | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                m.Invoke(mb, null);
                break;
            }
    }
}
