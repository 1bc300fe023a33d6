/*
 * Builds JSON settings in Start and registers an empty click handler on btnCreateData.
 */
using UnityEngine;
using UnityEngine.UI;
using CydaFen;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;

public class Tester : MonoBehaviour {

    JsonSerializerSettings jsonSettings;

    public Button btnCreateData;
    public Text debug;
    public Text signInStatus;

	void Start () {
        // These use type names on objects plus Vector3 and string-enum converters, the same
        // settings JSonPop builds.
        jsonSettings = new JsonSerializerSettings {
            TypeNameHandling = TypeNameHandling.Objects,
            Formatting = Newtonsoft.Json.Formatting.Indented,
        };
        jsonSettings.Converters.Add(new Vector3Converter());
        jsonSettings.Converters.Add(new StringEnumConverter());

        // The try only covers registering the listener; exceptions thrown later inside the click
        // handler are not caught here.
        try {
            btnCreateData.onClick.AddListener(delegate {
            });
        } catch(Exception e) {
            debug.text = e.ToString();
        }
    }

    void GGSignIn() {
    }
}
