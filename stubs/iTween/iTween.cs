// Stand-in for the iTween tweening package (the global iTween class). A tween is an iTween component
// on the tweened object that finishes at the start of the next frame: the end value is set (position,
// added rotation, or for ValueTo the "onupdate" method called with the "to" value), then the
// "oncomplete" method is called. "time", "delay", "speed" and "easetype" are not waited on. Finishing a
// frame later rather than inside the call keeps a completion that starts the same tween again from
// recursing, and lets the caller's own lines after the call run first, as with a real tween.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInCubic,
        easeOutCubic,
        easeOutQuad,
        easeOutExpo,
        easeInOutSine
    }

    private enum Kind
    {
        Move,
        RotateAdd,
        Value
    }

    // Not copied by Instantiate: a copy of an object in mid-tween holds a tween that does nothing.
    [NonSerialized] private Kind m_kind;
    [NonSerialized] private Hashtable m_hash;

    /// <summary>The arguments in pairs: name, value, name, value...</summary>
    public static Hashtable Hash(params object[] p_args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < p_args.Length; i += 2) hash[p_args[i]] = p_args[i + 1];
        return hash;
    }

    /// <summary>Readies the package on that object; there is nothing to ready here.</summary>
    public static void Init(GameObject p_target) { }

    /// <summary>"position" and/or "x", "y", "z"; "islocal" for the local position.</summary>
    public static void MoveTo(GameObject p_target, Hashtable p_args) { Launch(p_target, Kind.Move, p_args); }

    public static void MoveTo(GameObject p_target, Vector3 p_position, float p_time)
    {
        Launch(p_target, Kind.Move, Hash("position", p_position, "time", p_time));
    }

    /// <summary>Turns by "x", "y", "z" degrees about the object's own axes.</summary>
    public static void RotateAdd(GameObject p_target, Hashtable p_args) { Launch(p_target, Kind.RotateAdd, p_args); }

    /// <summary>Calls "onupdate" with the "to" value.</summary>
    public static void ValueTo(GameObject p_target, Hashtable p_args) { Launch(p_target, Kind.Value, p_args); }

    /// <summary>Drops that object's unfinished tweens: no end value, no completion.</summary>
    public static void Stop(GameObject p_target)
    {
        foreach (iTween tween in p_target.GetComponents<iTween>()) tween.Drop();
    }

    /// <summary>Drops every unfinished tween in the scene.</summary>
    public static void Stop()
    {
        foreach (iTween tween in FindObjectsOfType<iTween>()) tween.Drop();
    }

    private static void Launch(GameObject p_target, Kind p_kind, Hashtable p_args)
    {
        iTween tween = p_target.AddComponent<iTween>();
        tween.m_kind = p_kind;
        tween.m_hash = p_args ?? new Hashtable();
        EngineLoop.NextFrame(tween.Finish);
    }

    private void Drop()
    {
        m_hash = null;
        Destroy(this);
    }

    /// <summary>Nothing once stopped or destroyed (with its object).</summary>
    private void Finish()
    {
        if (this == null || m_hash == null) return;
        Hashtable args = m_hash;
        Drop();
        Apply(args);
    }

    private void Apply(Hashtable p_args)
    {
        Transform target = transform;
        bool local = p_args["islocal"] is bool isLocal && isLocal;
        switch (m_kind)
        {
            case Kind.Move:
                Vector3 end = p_args["position"] is Vector3 position ? position : (local ? target.localPosition : target.position);
                end = new Vector3(Axis(p_args, "x", end.x), Axis(p_args, "y", end.y), Axis(p_args, "z", end.z));
                if (local) target.localPosition = end;
                else target.position = end;
                break;
            case Kind.RotateAdd:
                target.Rotate(Axis(p_args, "x", 0f), Axis(p_args, "y", 0f), Axis(p_args, "z", 0f));
                break;
            case Kind.Value:
                if (p_args["onupdate"] is string onUpdate)
                    (p_args["onupdatetarget"] as GameObject ?? gameObject).SendMessage(onUpdate, p_args["to"]);
                break;
        }
        if (p_args["oncomplete"] is string onComplete)
            (p_args["oncompletetarget"] as GameObject ?? gameObject).SendMessage(onComplete, p_args["oncompleteparams"]);
    }

    private static float Axis(Hashtable p_args, string p_name, float p_default)
    {
        return p_args.ContainsKey(p_name) ? Convert.ToSingle(p_args[p_name]) : p_default;
    }
}
