using Newtonsoft.Json;

/// <summary>
/// The serializer settings the whole game uses; G makes them JsonConvert's defaults.
/// </summary>
public static class JsonHelper
{
    public static readonly JsonSerializerSettings JsonSerializerSettings = new JsonSerializerSettings
    {
        Converters = { new Vector2Converter() },
    };
}
