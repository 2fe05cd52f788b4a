/*
 * Holds the JSON settings used across the contracts. Both directions write and read enums as their
 * names. Only deserialization registers the converters for result types. New options are built on
 * every call, so no settings are shared between calls.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using UiPath.DocumentProcessing.Contracts.Extensions;
using UiPath.SmartData.BusinessRules.Wasm.Converters;

namespace UiPath.DocumentProcessing.Contracts;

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
        // A null string is rejected before parsing, while the JSON text "null" is parsed and
        // yields null for a reference type.
        if (jsonString == null)
        {
            throw new ArgumentNullException(nameof(jsonString));
        }

        // The result types have no setters for JSON, so their converters read them.
        var options = new JsonSerializerOptions
        {
            Converters =
            {
                new JsonStringEnumConverter(),
                new ResultsDataPointJsonConverter(),
                new ResultsDerivedFieldJsonConverter(),
                new ResultsTableCellJsonConverter(),
                new ResultsTableJsonConverter(),
            },
        };

        return JsonSerializer.Deserialize<T>(jsonString, options);
    }
}
