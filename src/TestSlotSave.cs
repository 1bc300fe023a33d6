/*
 * A saved slot holding content, an amount, a version and an empty flag, of which only the amount,
 * version and empty flag are marked for JSON. Assigning non-null content clears the empty flag
 * unless the static IsParsingJson is set, so loading code can set it during deserialization to
 * keep the stored flag.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using CydaFen;

public class TestSlotSave : PropertyContainer, ICloneable {

    private static bool isParsingJson = false;

    BaseSave contentSave;

    [JsonProperty]
    ACValue2 acAmount = ACValue2.Create(0);
    [JsonProperty]
    int version = 1;
    [JsonProperty]
    bool isEmpty = true;

    public BaseSave ContentSave {
        get { return contentSave; }
        set {
            contentSave = value;
            // While parsing, isEmpty keeps the value read from JSON; assigning null never changes
            // it.
            if (!isParsingJson && value != null) {
                isEmpty = false;
            }
        }
    }

    internal void SetAmount(int amount) {
        acAmount.Set(amount);
    }

    public static bool IsParsingJson { set { isParsingJson = value; } }

    public bool IsEmpty() {
        return isEmpty;
    }

    internal void SetEmpty() {
        isEmpty = true;
    }
    public object Clone() {
        // MemberwiseClone is shallow, so the clone shares contentSave and acAmount with the
        // original.
        return this.MemberwiseClone();
    }

    public int GetVersion() {
        return version;
    }

    public void SetVersion(int val) {
        version = val;
    }
}
