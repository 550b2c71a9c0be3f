// Stand-in for the iTween tween library: the calls the game makes, done for real on scaled time. A tween
// is a component on its object, so it stops with the object and is dropped with its scene.
using System;
using System.Collections;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each call adds one of these components, and its Update counts scaled time and waits out the
/// delay. It then runs the begin step once and applies the eased fraction every frame until the
/// tween ends or loops.
/// </summary>
public class iTween : MonoBehaviour
{
    /// <summary>
    /// Only seven of iTween's ease curves are defined here, where iTween has many more.
    /// </summary>
    public enum EaseType { linear, easeInOutSine, easeInOutQuad, easeInCubic, easeOutBack, easeInBack, easeInOutBack }
    public enum LoopType { none, loop, pingPong }

    string type, tweenName;
    Hashtable args;
    float time, delay, clock;
    EaseType ease;
    LoopType loop;
    bool begun, backward;
    Action begin;
    Action<float> apply;

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    float Get(string key, float fallback) { return args.Contains(key) ? Convert.ToSingle(args[key]) : fallback; }

    Vector3 Amount(Vector3 v)
    {
        if (args.Contains("amount") && args["amount"] is Vector3) return (Vector3)args["amount"];
        return new Vector3(Get("x", v.x), Get("y", v.y), Get("z", v.z));
    }

    static iTween Launch(GameObject target, string type, Hashtable args)
    {
        if (type != "value")
            foreach (iTween old in target.components.OfType<iTween>().ToArray().Where(t => t.type == type))
                Destroy(old);
        iTween t = target.AddComponent<iTween>();
        t.type = type;
        t.args = args;
        t.tweenName = args["name"] as string;
        t.time = t.Get("time", 1);
        t.delay = t.Get("delay", 0);
        // With no easetype given, the stub eases linearly, unlike iTween, whose default ease is
        // easeOutExpo.
        t.ease = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.linear;
        t.loop = args.Contains("looptype") ? (LoopType)args["looptype"] : LoopType.none;
        return t;
    }

    bool Local { get { return args.Contains("islocal") && (bool)args["islocal"]; } }
    Vector3 Position { get { return Local ? transform.localPosition : transform.position; } set { if (Local) transform.localPosition = value; else transform.position = value; } }

    public static void MoveTo(GameObject target, Vector3 position, float time) { MoveTo(target, Hash("position", position, "time", time)); }
    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "move", args);
        Vector3[] path = args["path"] as Vector3[];
        t.begin = () =>
        {
            if (path == null)
                path = new[] { t.Position, args.Contains("position") ? (Vector3)args["position"] : t.Amount(t.Position) };
        };
        t.apply = e =>
        {
            // A path is followed in straight segments between its points, shared evenly over the
            // eased progress, unlike iTween, which runs a curved spline through them.
            int i = Mathf.Clamp((int)(e * (path.Length - 1)), 0, path.Length - 2);
            t.Position = Vector3.Lerp(path[i], path[i + 1], e * (path.Length - 1) - i);
        };
    }

    public static void MoveBy(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "move", args);
        Vector3 from = Vector3.zero, by = Vector3.zero;
        t.begin = () => { from = target.transform.position; by = target.transform.rotation * t.Amount(Vector3.zero); };
        t.apply = e => target.transform.position = from + by * e;
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "move", args);
        Vector3 to = t.Position, from = t.Amount(to);
        t.Position = from;
        t.begin = () => { };
        t.apply = e => t.Position = Vector3.Lerp(from, to, e);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "scale", args);
        Vector3 from = Vector3.zero, to = Vector3.zero;
        t.begin = () => { from = target.transform.localScale; to = t.Amount(from); };
        t.apply = e => target.transform.localScale = Vector3.Lerp(from, to, e);
    }

    public static void ScaleFrom(GameObject target, Vector3 scale, float time) { ScaleFrom(target, Hash("amount", scale, "time", time)); }
    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "scale", args);
        Vector3 to = target.transform.localScale, from = t.Amount(to);
        target.transform.localScale = from;
        t.begin = () => { };
        t.apply = e => target.transform.localScale = Vector3.Lerp(from, to, e);
    }

    /// <summary>Amounts are whole turns about the object's own axes.</summary>
    public static void RotateBy(GameObject target, Vector3 amount, float time) { RotateBy(target, Hash("amount", amount, "time", time)); }
    public static void RotateBy(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "rotate", args);
        Quaternion from = Quaternion.identity;
        Vector3 by = t.Amount(Vector3.zero) * 360;
        t.begin = () => from = target.transform.localRotation;
        t.apply = e => target.transform.localRotation = from * Quaternion.Euler(by * e);
    }

    public static void FadeTo(GameObject target, float alpha, float time) { FadeTo(target, Hash("amount", alpha, "time", time)); }
    public static void FadeTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "fade", args);
        Material[] mats = null;
        float[] from = null;
        t.begin = () =>
        {
            mats = target.transform.GetComponentsInChildren<Renderer>().Select(r => r.material).ToArray();
            from = mats.Select(m => m.color.a).ToArray();
        };
        t.apply = e => Alpha(mats, i => from[i] + (t.Get("amount", 0) - from[i]) * e);
    }

    public static void FadeFrom(GameObject target, float alpha, float time) { FadeFrom(target, Hash("amount", alpha, "time", time)); }
    public static void FadeFrom(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "fade", args);
        Material[] mats = target.transform.GetComponentsInChildren<Renderer>().Select(r => r.material).ToArray();
        float[] to = mats.Select(m => m.color.a).ToArray();
        float from = t.Get("amount", 0);
        Alpha(mats, i => from);
        t.begin = () => { };
        t.apply = e => Alpha(mats, i => from + (to[i] - from) * e);
    }

    static void Alpha(Material[] mats, Func<int, float> alpha)
    {
        for (int i = 0; i < mats.Length; i++)
        {
            Color c = mats[i].color;
            c.a = alpha(i);
            mats[i].color = c;
        }
    }

    /// <summary>Sends each value between from and to to the onupdate method.</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        iTween t = Launch(target, "value", args);
        t.begin = () => { };
        t.apply = e => target.SendMessage((string)args["onupdate"], t.Get("from", 0) + (t.Get("to", 0) - t.Get("from", 0)) * e);
    }

    public static void Stop(GameObject target) { Stop(target, null); }
    public static void Stop(GameObject target, string type)
    {
        foreach (iTween t in target.components.OfType<iTween>().ToArray().Where(t => (type == null || t.type == type)))
            Destroy(t);
    }

    public static void StopByName(GameObject target, string name)
    {
        foreach (iTween t in target.components.OfType<iTween>().ToArray().Where(t => t.tweenName == name))
            Destroy(t);
    }

    void Update()
    {
        clock += Time.deltaTime;
        if (clock < delay) return;
        if (!begun)
        {
            begun = true;
            begin();
        }
        float p = time <= 0 ? 1 : (clock - delay) / time;
        if (p >= 1 && loop == LoopType.none)
        {
            apply(Ease(1));
            Destroy(this);
            if (args.Contains("oncomplete"))
                ((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage((string)args["oncomplete"]);
            return;
        }
        if (p >= 1)
        {
            clock -= time;
            p -= 1;
            if (loop == LoopType.pingPong) backward = !backward;
        }
        apply(Ease(backward ? 1 - p : p));
    }

    float Ease(float p)
    {
        const float s = 1.70158f;
        switch (ease)
        {
            case EaseType.easeInOutSine: return (1 - Mathf.Cos(p * Mathf.PI)) / 2;
            case EaseType.easeInOutQuad: return p < 0.5f ? 2 * p * p : 1 - 2 * (1 - p) * (1 - p);
            case EaseType.easeInCubic: return p * p * p;
            case EaseType.easeOutBack: p -= 1; return p * p * ((s + 1) * p + s) + 1;
            case EaseType.easeInBack: return p * p * ((s + 1) * p - s);
            case EaseType.easeInOutBack: return p < 0.5f ? 2 * p * p * ((s * 1.525f + 1) * 2 * p - s * 1.525f) : 1 + 2 * (p - 1) * (p - 1) * ((s * 1.525f + 1) * 2 * (p - 1) + s * 1.525f);
            default: return p;
        }
    }
}
