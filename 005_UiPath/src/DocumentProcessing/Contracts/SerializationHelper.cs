using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UiPath.DocumentProcessing.Contracts;

/// <summary>
/// Default options, so property names match case-sensitively; enums travel as their names in both
/// directions.
/// </summary>
internal static class SerializationHelper
{
    internal static string Serialize(object obj)
    {
        var options = new JsonSerializerOptions
        {
            Converters = { new JsonStringEnumConverter() },
        };
        return JsonSerializer.Serialize(obj, options);
    }

    internal static T Deserialize<T>(string jsonString)
    {
        // Throws before the serializer sees a null string.
        if (jsonString == null)
        {
            throw new ArgumentNullException(nameof(jsonString));
        }

        var options = new JsonSerializerOptions
        {
            Converters = { new JsonStringEnumConverter() },
        };

        return JsonSerializer.Deserialize<T>(jsonString, options);
    }
}
