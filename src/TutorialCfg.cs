/*
 * Tutorials held as a config property. Each Tutorial has an ID, a name and a list of step
 * descriptions. Both parameterless constructors are marked for Json.NET deserialization.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using Newtonsoft.Json;

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class Tutorial {
    [JsonProperty]
    public string tutID;
    [JsonProperty]
    public string tutName;
    [JsonProperty]
    public List<string> tutDescSteps;

    [JsonConstructor]
    public Tutorial () {

    }

    public Tutorial (string tutID, string tutName, List<string> tutDescSteps) {
        this.tutID = tutID;
        this.tutName = tutName;
        this.tutDescSteps = tutDescSteps;
    }
}

[Serializable]
[JsonObject (MemberSerialization.OptIn)]
public class TutorialCfg : ConfigProperty
{
    public List<Tutorial> listTut;

    [JsonConstructor] public TutorialCfg () {

    }

    public TutorialCfg (List<Tutorial> listTut) {
        this.listTut = listTut;
    }

    /// <summary>
    /// List.Find returns the first tutorial with a matching ID, or null when none matches.
    /// </summary>
    public Tutorial GetTutorial (string tutID) {
        return listTut.Find (item=>item.tutID == tutID);
    }
}
