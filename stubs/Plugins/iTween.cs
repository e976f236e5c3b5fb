// Stand-in for the iTween tweening plug-in: MoveTo, RotateTo, ScaleTo and ValueTo driven by an argument
// Hashtable (keys case-insensitive). Each tween is an iTween component added to the target object and
// advanced in its Update by UnityEngine.Time.deltaTime. Start values are taken on the tween's first
// Update. The curve is linear whatever the ease type; the last step lands exactly on the target, then
// oncomplete is sent and the component destroys itself. A MoveTo, RotateTo or ScaleTo stops one of the
// same kind already running on that object; ValueTo tweens run side by side. A time of 0 or none
// means 1 second.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutQuad,
        easeInOutBack
    }

    enum Kind { Move, Rotate, Scale, Value }

    Kind kind;
    Hashtable args;
    float duration;
    float elapsed;
    bool begun;
    bool stopped;

    Vector3 startVector;
    Vector3 endVector;
    bool isLocal;
    float startFloat;
    float endFloat;
    bool intValues;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < args.Length; i += 2)
            table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Move);
    }

    public static void RotateTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Rotate);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Scale);
    }

    public static void ValueTo(GameObject target, Hashtable args)
    {
        Launch(target, args, Kind.Value);
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        if (kind != Kind.Value)
        {
            foreach (iTween running in target.GetComponents<iTween>())
            {
                if (running.kind == kind && !running.stopped)
                {
                    running.stopped = true;
                    Destroy(running);
                }
            }
        }

        iTween tween = target.AddComponent<iTween>();
        tween.kind = kind;
        tween.args = args;
        float time = args.Contains("time") ? Convert.ToSingle(args["time"]) : 0f;
        tween.duration = time > 0f ? time : 1f;
        if (kind == Kind.Value)
        {
            object from = args["from"], to = args["to"];
            tween.intValues = from is int && to is int;
            tween.startFloat = Convert.ToSingle(from);
            tween.endFloat = Convert.ToSingle(to);
        }
    }

    void Update()
    {
        if (stopped)
            return;
        if (!begun)
        {
            begun = true;
            TakeStartValues();
        }
        elapsed += Time.deltaTime;
        bool done = elapsed >= duration;
        float t = done ? 1f : elapsed / duration;
        Apply(t, done);
        if (done)
        {
            stopped = true;
            Send("oncomplete", "oncompletetarget", null);
            Destroy(this);
        }
    }

    void TakeStartValues()
    {
        Transform tr = transform;
        switch (kind)
        {
            case Kind.Move:
                isLocal = args.Contains("islocal") && Convert.ToBoolean(args["islocal"]);
                startVector = isLocal ? tr.localPosition : tr.position;
                endVector = args.Contains("position") ? (Vector3)args["position"] : startVector;
                if (args.Contains("x")) endVector.x = Convert.ToSingle(args["x"]);
                if (args.Contains("y")) endVector.y = Convert.ToSingle(args["y"]);
                if (args.Contains("z")) endVector.z = Convert.ToSingle(args["z"]);
                break;
            case Kind.Rotate:
                startVector = tr.eulerAngles;
                endVector = startVector;
                if (args.Contains("z"))
                {
                    endVector.z = Convert.ToSingle(args["z"]);
                    // Start within half a turn of the target, so the turn goes the short way.
                    float z = startVector.z;
                    while (z > endVector.z + 180f) z -= 360f;
                    while (z <= endVector.z - 180f) z += 360f;
                    startVector.z = z;
                }
                break;
            case Kind.Scale:
                startVector = tr.localScale;
                endVector = args.Contains("scale") ? (Vector3)args["scale"] : startVector;
                break;
        }
    }

    void Apply(float t, bool done)
    {
        Transform tr = transform;
        Vector3 v = done ? endVector : Vector3.Lerp(startVector, endVector, t);
        switch (kind)
        {
            case Kind.Move:
                if (isLocal) tr.localPosition = v; else tr.position = v;
                break;
            case Kind.Rotate:
                tr.eulerAngles = v;
                break;
            case Kind.Scale:
                tr.localScale = v;
                break;
            case Kind.Value:
                float f = done ? endFloat : startFloat + (endFloat - startFloat) * t;
                if (intValues)
                    Send("onupdate", "onupdatetarget", (int)Math.Round(f));
                else
                    Send("onupdate", "onupdatetarget", f);
                break;
        }
    }

    void Send(string methodKey, string targetKey, object value)
    {
        string method = args[methodKey] as string;
        if (string.IsNullOrEmpty(method))
            return;
        // No target key means this object; a target that has been destroyed gets nothing.
        object given = args[targetKey];
        GameObject receiver = given == null ? gameObject : given as GameObject;
        if (receiver == null)
            return;
        receiver.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }
}
