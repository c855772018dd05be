// Replacement of the iTween tweening library, written from this project's callers: each tween is a
// component on its object that moves the transform over game time and ends exactly on its target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeOutQuint
    }

    Vector3 from, to;
    float duration, elapsed;
    EaseType easeType;
    Action<Vector3> apply;

    public static void ScaleTo(GameObject target, Vector3 scale, float time) =>
        Add(target, target.transform.localScale, scale, time, EaseType.linear, v => target.transform.localScale = v);

    public static void MoveTo(GameObject target, Vector3 position, float time) =>
        Add(target, target.transform.position, position, time, EaseType.linear, v => target.transform.position = v);

    /// <summary>Turns by "amount" degrees over "time" seconds with the "easetype" curve.</summary>
    public static void RotateAdd(GameObject target, Hashtable args)
    {
        Vector3 from = target.transform.eulerAngles;
        Add(target, from, from + (Vector3)args["amount"], Convert.ToSingle(args["time"]), (EaseType)args["easetype"], v => target.transform.eulerAngles = v);
    }

    static void Add(GameObject target, Vector3 from, Vector3 to, float time, EaseType easeType, Action<Vector3> apply)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = from;
        tween.to = to;
        tween.duration = time;
        tween.easeType = easeType;
        tween.apply = apply;
    }

    void Update()
    {
        elapsed = Mathf.Min(elapsed + Time.deltaTime, duration);
        float t = elapsed / duration;
        if (easeType == EaseType.easeOutQuint)
        {
            t = 1 - MathF.Pow(1 - t, 5);
        }
        apply(elapsed < duration ? from + (to - from) * t : to);
        enabled = elapsed < duration;
    }
}
