// Stand-in for LeanTween (LeanTween tweening plug-in): starts tweens that run on the engine's frame loop
// through a hidden runner object, and cancels them by id.
using UnityEngine;

public static class LeanTween
{
    static int lastId;

    /// <summary>Tweens a float from -> to over time seconds; setOnUpdate receives the value.</summary>
    public static LTDescr value(GameObject gameObject, float from, float to, float time)
    {
        return Start(new LTDescr(LTDescr.Kind.Value, gameObject, true, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), time));
    }

    /// <summary>Same as value(GameObject, ...) without an owner object: it is never stopped by a destroy.</summary>
    public static LTDescr value(float from, float to, float time)
    {
        return Start(new LTDescr(LTDescr.Kind.Value, null, false, new Vector3(from, 0f, 0f), new Vector3(to, 0f, 0f), time));
    }

    /// <summary>Tweens a Vector3 from -> to; setOnUpdate(Action&lt;Vector3&gt;) receives the value.</summary>
    public static LTDescr value(GameObject gameObject, Vector3 from, Vector3 to, float time)
    {
        return Start(new LTDescr(LTDescr.Kind.Value, gameObject, true, from, to, time));
    }

    /// <summary>Moves the object's world position from where it is now to the target.</summary>
    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Start(new LTDescr(LTDescr.Kind.Move, gameObject, true, gameObject.transform.position, to, time));
    }

    /// <summary>Turns the object's local Euler angles from where they are now to the target, each axis the short way round.</summary>
    public static LTDescr rotateLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Start(new LTDescr(LTDescr.Kind.RotateLocal, gameObject, true, gameObject.transform.localEulerAngles, to, time));
    }

    /// <summary>Turns the object by 0 -> add degrees around a local axis, starting from its current local rotation.</summary>
    public static LTDescr rotateAroundLocal(GameObject gameObject, Vector3 axis, float add, float time)
    {
        LTDescr d = new LTDescr(LTDescr.Kind.RotateAroundLocal, gameObject, true, Vector3.zero, new Vector3(add, 0f, 0f), time);
        d.axis = axis;
        d.startRotation = gameObject.transform.localRotation;
        return Start(d);
    }

    /// <summary>Stops the tween with this uniqueId without calling its onComplete. Unknown or finished ids are ignored.</summary>
    public static void cancel(int uniqueId)
    {
        LeanTweenRunner.Cancel(uniqueId);
    }

    static LTDescr Start(LTDescr d)
    {
        lastId++;
        d.uniqueId = lastId;
        LeanTweenRunner.Add(d);
        return d;
    }
}
