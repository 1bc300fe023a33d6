/*
 * Tag store keyed by each tag's enum type, holding the tag values as strings. Get and Gets parse
 * those strings back into enum values.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class TagCfg : ConfigProperty
{
    Dictionary<Type, List<string>> dicTags = new Dictionary<Type, List<string>> ();

    [JsonConstructor]
    public TagCfg ()
    {

    }

    //properties
    public Dictionary<Type, List<string>> Tags {
        get {
            return dicTags;
        }
    }

    /// <summary>
    /// Matching compares ToString text, so enum values are matched by name, not number. A type with
    /// no tags gives false.
    /// </summary>
    public bool IsTag<T> (T tagToCheck)
    {
        List<string> listString = null;
        if (this.Tags.TryGetValue (typeof (T), out listString))
        {
            foreach (string s in listString)
            {
                if (s == tagToCheck.ToString ())
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Returns defaultVal when no tag of type T is stored.
    /// </summary>
    public T Get<T> (T defaultVal = default (T))
    {
        Type type = typeof (T);
        if (!this.Tags.ContainsKey (type))
        {
            return defaultVal;
        }
        // Only the first tag of the type is read; Gets returns all of them.
        string tagValue = this.Tags [type] [0];

        // Enum.Parse needs T to be an enum and throws if the stored text is not one of its names.
        return (T) Enum.Parse (type, tagValue);
    }

    public List<T> Gets<T> ()
    {
        Type type = typeof (T);
        if (!this.Tags.ContainsKey (type))
        {
            // Returns null, not an empty list, when no tag of this type exists.
            return null;
        }

        List<string> listTag = this.Tags [type];
        List<T> getList = new List<T> ();
        foreach (string tag in listTag)
        {
            T tagEnum = (T) Enum.Parse (type, tag);
            getList.Add (tagEnum);
        }

        return getList;
    }
}
