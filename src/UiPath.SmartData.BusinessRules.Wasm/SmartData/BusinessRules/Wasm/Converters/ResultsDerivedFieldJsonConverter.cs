using System.Globalization;
using System.Text.Json;
using System.Text.Json.Serialization;
using UiPath.DocumentProcessing.Contracts.Results;

namespace UiPath.SmartData.BusinessRules.Wasm.Converters;

/// <summary>
/// Reads ResultsDerivedField by hand so that a numeric Value is accepted as well as a string.
/// </summary>
internal class ResultsDerivedFieldJsonConverter : JsonConverter<ResultsDerivedField>
{
    public override ResultsDerivedField Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        // Local to each read, so a property missing from one object stays unset.
        string fieldId = null;
        string value = null;
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                return new ResultsDerivedField(fieldId, value);
            }

            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                // Only a number token has a value to show here.
                string doubleValueAsString = reader.TokenType == JsonTokenType.Number ? reader.GetDouble().ToString() : null;
                throw new JsonException($"Expected PropertyName token [{reader.TokenType}] {fieldId} - {value} = {doubleValueAsString}");
            }

            string propertyName = reader.GetString();
            reader.Read();

            switch (propertyName)
            {
                case nameof(ResultsDerivedField.FieldId):
                    fieldId = reader.GetString();
                    break;
                case nameof(ResultsDerivedField.Value):
                    // A numeric Value, such as 42 or 1.5, is kept as its invariant text.
                    value = reader.TokenType == JsonTokenType.Number ? reader.GetDecimal().ToString(CultureInfo.InvariantCulture) : reader.GetString();
                    break;
                default:
                    // An unknown property's value is skipped whole, objects and arrays included.
                    reader.Skip();
                    break;
            }
        }

        throw new JsonException("Expected EndObject token");
    }

    /// <summary>
    /// Serialize is called without the options, so this converter is not applied again while
    /// writing.
    /// </summary>
    public override void Write(Utf8JsonWriter writer, ResultsDerivedField value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, value);
    }
}
