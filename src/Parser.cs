using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Readers of event and request payloads. Evt gives a listener one argument as itself and several
/// as an object[]; Req gives a handler the object[] its caller passed.
/// </summary>
public static class Parser
{
    /// <summary>
    /// OnTriggerEnter / OnTriggerExit: (the trigger's own transform, the transform that entered).
    /// </summary>
    public static void GetTriggerEnter(object data, out Transform local, out Transform target)
    {
        object[] args = data as object[];
        local = ToTransform(At(args, 0));
        target = ToTransform(At(args, 1));
    }

    /// <summary>
    /// OnAssetStartToUnLoad: the names of the assets about to be unloaded (never null).
    /// </summary>
    public static List<string> GetAssetStartToUnLoad(object data)
    {
        List<string> names = data as List<string>;
        if (names != null)
        {
            return names;
        }
        string[] array = data as string[];
        if (array != null)
        {
            return new List<string>(array);
        }
        names = new List<string>();
        if (data is string)
        {
            names.Add((string)data);
        }
        return names;
    }

    /// <summary>
    /// AskForSaveObj: the object whose save is asked for, data[0].
    /// </summary>
    public static void GetAskForSaveObj(object[] data, out Transform tf)
    {
        tf = ToTransform(At(data, 0));
    }

    /// <summary>
    /// OnDetectedTransform: the ray hit on the aimed-at object (alone or inside an object[]).
    /// </summary>
    public static RaycastHit GetOnDectectedTransform(object data)
    {
        if (data is RaycastHit)
        {
            return (RaycastHit)data;
        }
        object[] args = data as object[];
        if (args != null)
        {
            foreach (object arg in args)
            {
                if (arg is RaycastHit)
                {
                    return (RaycastHit)arg;
                }
            }
        }
        return default(RaycastHit);
    }

    /// <summary>
    /// OnEnableHL: whether highlighting is allowed, data[0].
    /// </summary>
    public static bool GetOnEnableHL(object[] data)
    {
        return ToBool(At(data, 0));
    }

    /// <summary>
    /// OnSeftDestruct: the master transform of the object that destroyed itself.
    /// </summary>
    public static void GetSeftDestruct(object data, out Transform tf)
    {
        object[] args = data as object[];
        tf = ToTransform(args != null ? At(args, 0) : data);
    }

    /// <summary>
    /// OnZombieAktSomeThing: (the zombie's master transform, the master transforms it hit).
    /// </summary>
    public static void getZombieAtkSomeThing(object data, out Transform zombieTF, out List<Transform> listVictim)
    {
        object[] args = data as object[];
        zombieTF = ToTransform(At(args, 0));
        listVictim = At(args, 1) as List<Transform>;
        if (listVictim == null)
        {
            listVictim = new List<Transform>();
        }
    }

    /// <summary>
    /// OnTFInSign: the master transform that came into sight, data[0].
    /// </summary>
    public static void GetTFInSign(object[] data, out Transform tf)
    {
        tf = ToTransform(At(data, 0));
    }

    /// <summary>
    /// OnTFInAtkRange / OnTFOutAtkRange: the master transform that entered or left the range,
    /// data[0].
    /// </summary>
    public static void GetTFInRange(object[] data, out Transform tf)
    {
        tf = ToTransform(At(data, 0));
    }

    /// <summary>
    /// OnAnimEvent: the animation event's name, sent as a string or wrapped by AnimEventDispatcher
    /// (AnimEventInfo) or AnimEventListener (CallBackData). Empty when absent.
    /// </summary>
    public static string GetZombieAnimatorEvt(object[] data)
    {
        object arg = At(data, 0);
        if (arg is string)
        {
            return (string)arg;
        }
        AnimEventInfo info = arg as AnimEventInfo;
        if (info != null)
        {
            return info.data;
        }
        AnimEventListener.CallBackData callBackData = arg as AnimEventListener.CallBackData;
        if (callBackData != null)
        {
            return callBackData.eventName;
        }
        return string.Empty;
    }

    /// <summary>
    /// OnZombieLimpBeCut: the body part cut off, data[0] (the enum, its number or its name).
    /// </summary>
    public static void GetZombieLimpDismember(object[] data, out CydaFen.BodyPart bodyPart)
    {
        object arg = At(data, 0);
        bodyPart = CydaFen.BodyPart.None;
        if (arg is CydaFen.BodyPart)
        {
            bodyPart = (CydaFen.BodyPart)arg;
        }
        else if (arg is int)
        {
            bodyPart = (CydaFen.BodyPart)(int)arg;
        }
        else if (arg is string)
        {
            bodyPart = (CydaFen.BodyPart)System.Enum.Parse(typeof(CydaFen.BodyPart), (string)arg, true);
        }
    }

    /// <summary>
    /// OnGetHit {sender, collider hit, point}: the sender's transform, data[0].
    /// </summary>
    public static void GetBeHitInfo(object[] data, out Transform from)
    {
        from = ToTransform(At(data, 0));
    }

    /// <summary>
    /// OnHarvest: where the harvest hit, the first Vector3 (or the first transform's position) in
    /// data; zero when there is none.
    /// </summary>
    public static void GetOnHarvest(object[] data, out Vector3 position)
    {
        position = Vector3.zero;
        if (data == null)
        {
            return;
        }
        foreach (object arg in data)
        {
            if (arg is Vector3)
            {
                position = (Vector3)arg;
                return;
            }
        }
        foreach (object arg in data)
        {
            Transform tf = ToTransform(arg);
            if (tf != null)
            {
                position = tf.position;
                return;
            }
        }
    }

    /// <summary>
    /// OnChangeGraphicSetting: true for high graphics.
    /// </summary>
    public static bool GetOnChangeGraphicSetting(object data)
    {
        return ToBool(data);
    }

    static object At(object[] data, int index)
    {
        if (data == null || index < 0 || index >= data.Length)
        {
            return null;
        }
        return data[index];
    }

    static Transform ToTransform(object obj)
    {
        Component component = obj as Component;
        if (component != null)
        {
            return component.transform;
        }
        GameObject go = obj as GameObject;
        if (go != null)
        {
            return go.transform;
        }
        return null;
    }

    static bool ToBool(object obj)
    {
        if (obj is bool)
        {
            return (bool)obj;
        }
        object[] args = obj as object[];
        if (args != null && args.Length > 0 && args[0] is bool)
        {
            return (bool)args[0];
        }
        return false;
    }
}
