using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

/// <summary>
/// JSON form of every ConfigProperty (ConfigProperty's attribute attaches it, and each config type
/// inherits it): the config's type name and all its public instance fields, the ones the config
/// editor shows and edits, e.g. {"type": "WeaponCfg", "fields": {"dmg": 6, "atkRate": 1.2, ...}}.
/// The config types opt in to JSON without marking their fields, so without this converter they
/// would be written empty; and a list of ConfigProperty is read back with the declared base type,
/// so the type name written here is what brings back the right config type.
/// Field values go through the calling serializer and its settings (type names, enum names).
/// </summary>
public class ConfigPropertyConverter : JsonConverter
{
    const string KEY_TYPE = "type";
    const string KEY_FIELDS = "fields";

    public override bool CanConvert(Type objectType)
    {
        return typeof(ConfigProperty).IsAssignableFrom(objectType);
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        if (value == null)
        {
            writer.WriteNull();
            return;
        }
        Type type = value.GetType();
        writer.WriteStartObject();
        writer.WritePropertyName(KEY_TYPE);
        writer.WriteValue(type.FullName);
        writer.WritePropertyName(KEY_FIELDS);
        writer.WriteStartObject();
        foreach (FieldInfo field in GetSavedFields(type))
        {
            writer.WritePropertyName(field.Name);
            // A field value is another object, never this config, so this does not come back here
            // for the same value (a nested config is written by this converter in its turn).
            serializer.Serialize(writer, field.GetValue(value), field.FieldType);
        }
        writer.WriteEndObject();
        writer.WriteEndObject();
    }

    /// <summary>
    /// Creates the written type and sets each field found in the JSON; fields missing from it keep
    /// the value the type's constructor gives, and names that are no field are skipped.
    /// </summary>
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        if (reader.TokenType == JsonToken.Null)
        {
            return null;
        }
        JObject jo = JObject.Load(reader);
        Type type = GetWrittenType(jo.Value<string>(KEY_TYPE), objectType);
        object cfg = CreateInstance(type);

        JObject fields = jo[KEY_FIELDS] as JObject;
        if (fields != null)
        {
            foreach (FieldInfo field in GetSavedFields(type))
            {
                JToken token;
                if (!fields.TryGetValue(field.Name, out token))
                {
                    continue;
                }
                field.SetValue(cfg, token.ToObject(field.FieldType, serializer));
            }
        }
        return cfg;
    }

    /// <summary>
    /// Public instance fields, the derived type's first; a field marked JsonIgnore or NonSerialized
    /// is left out, and a base field hidden by a derived one of the same name is written once.
    /// </summary>
    static List<FieldInfo> GetSavedFields(Type type)
    {
        List<FieldInfo> listField = new List<FieldInfo>();
        HashSet<string> names = new HashSet<string>();
        foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
        {
            if (field.IsDefined(typeof(JsonIgnoreAttribute), true) || field.IsDefined(typeof(NonSerializedAttribute), false))
            {
                continue;
            }
            if (!names.Add(field.Name))
            {
                continue;
            }
            listField.Add(field);
        }
        return listField;
    }

    /// <summary>
    /// The written type must be a ConfigProperty that fits where it is read (objectType).
    /// </summary>
    static Type GetWrittenType(string typeName, Type objectType)
    {
        if (string.IsNullOrEmpty(typeName))
        {
            throw new JsonSerializationException("Config property without its \"" + KEY_TYPE + "\".");
        }
        Type type = typeof(ConfigProperty).Assembly.GetType(typeName);
        if (type == null)
        {
            type = Type.GetType(typeName);
        }
        if (type == null || !typeof(ConfigProperty).IsAssignableFrom(type))
        {
            throw new JsonSerializationException("Unknown config property type: " + typeName);
        }
        if (objectType != null && !objectType.IsAssignableFrom(type))
        {
            throw new JsonSerializationException("Config property " + typeName + " read where a " + objectType.Name + " is expected.");
        }
        return type;
    }

    /// <summary>
    /// Uses the parameterless constructor, so field initialisers and constructor defaults are set;
    /// a type without one (ToolCfg) is created empty and gets every field from the JSON.
    /// </summary>
    static object CreateInstance(Type type)
    {
        if (type.GetConstructor(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance, null, Type.EmptyTypes, null) != null)
        {
            return Activator.CreateInstance(type, true);
        }
        return RuntimeHelpers.GetUninitializedObject(type);
    }
}
