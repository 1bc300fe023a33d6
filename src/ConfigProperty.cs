/*
 * Empty base type of all config properties, serialized through ConfigPropertyConverter with opt-in
 * member serialization.
 */
using UnityEngine;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

[JsonObject (MemberSerialization.OptIn)]
[JsonConverter (typeof (ConfigPropertyConverter))]
public class ConfigProperty
{
}
