/*
 * Json.NET converter that stores a Vector2 as a two-number array, [x, y].
 */
using System;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

public class Vector2Converter :JsonConverter
{
    public override bool CanConvert(System.Type objectType)
    {
        return (objectType == typeof(Vector2));
    }

    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        JToken token = JToken.Load(reader);
        // Only an array of exactly two numbers is read; for example, [1.5, 2] gives Vector2(1.5,
        // 2), and any other token returns null.
        if(token.Type == JTokenType.Array)
        {
            var data = (JArray)token;
            if(data.Count == 2)
            {
                return new Vector2(data[0].Value<float>(), data[1].Value<float>());
            }
        }

        return null;
    }

    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        Vector2 vec = (Vector2)value;

        // Writes x before y, the same order ReadJson expects.
        writer.WriteStartArray();
        writer.WriteValue(vec.x);
        writer.WriteValue(vec.y);
        writer.WriteEndArray();
    }
}
