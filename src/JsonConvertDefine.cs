/*
 * Defines Json.NET converters that write Unity Vector3 and Vector2 values as objects with float x,
 * y and z properties (x and y for Vector2) and read them back. Reading starts from a zero vector
 * and walks name/value token pairs until the closing brace, filling only the names it knows. A
 * component missing from the input therefore stays zero.
 */
using UnityEngine;
using Newtonsoft.Json;
using System;

public class JsonConvertDefine
{

}
public class Vector3Converter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Vector3);
    }
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        Vector3 vector = (Vector3)value;
        writer.WriteStartObject();
        writer.WritePropertyName("x");
        serializer.Serialize(writer, vector.x);

        writer.WritePropertyName("y");
        serializer.Serialize(writer, vector.y);

        writer.WritePropertyName("z");
        serializer.Serialize(writer, vector.z);
        writer.WriteEndObject();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        Vector3 vector = Vector3.zero;
        // Reads up to the vector's closing brace and leaves the reader on it, so the tokens after
        // it are left to the larger document.
        while (reader.Read() && reader.TokenType != JsonToken.EndObject)
        {
            // On entry the reader sits on the StartObject token, so each Read in the loop
            // condition lands on a property name, and the Read below moves onto its value.
            string prop = (string)reader.Value;
            // If the stream ends after a name, continue makes the loop condition's Read fail, and
            // the vector built so far is returned.
            if (!reader.Read()) continue;
            if (prop == "x")
            {
                // Deserialize<float> reads the current value token, so the loop's next Read
                // reaches the following property name.
                vector.x = serializer.Deserialize<float>(reader);
            }
            else if (prop == "y")
            {
                vector.y = serializer.Deserialize<float>(reader);
            }
            else if (prop == "z")
            {
                vector.z = serializer.Deserialize<float>(reader);
            }
        }
        return vector;
    }
}
public class Vector2Converter : JsonConverter
{
    public override bool CanConvert(Type objectType)
    {
        return objectType == typeof(Vector2);
    }
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        Vector2 vector = (Vector2)value;
        writer.WriteStartObject();
        writer.WritePropertyName("x");
        serializer.Serialize(writer, vector.x);

        writer.WritePropertyName("y");
        serializer.Serialize(writer, vector.y);
        writer.WriteEndObject();
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        Vector2 vector = Vector2.zero;
        // Uses the same token walk as the Vector3 converter, with only x and y.
        while (reader.Read() && reader.TokenType != JsonToken.EndObject)
        {
            string prop = (string)reader.Value;
            if (!reader.Read()) continue;
            if (prop == "x")
            {
                vector.x = serializer.Deserialize<float>(reader);
            }
            else if (prop == "y")
            {
                vector.y = serializer.Deserialize<float>(reader);
            }
        }
        return vector;
    }
}
