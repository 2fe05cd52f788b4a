using System.Text.Json;
using System.Text.Json.Serialization;
using UiPath.DocumentProcessing.Contracts.Results;

namespace UiPath.SmartData.BusinessRules.Wasm.Converters;

/// <summary>
/// Reads ResultsDerivedField by hand so that a numeric Value is accepted as well as a string.
/// </summary>
internal class ResultsDerivedFieldJsonConverter : JsonConverter<ResultsDerivedField>
{
    /// <summary>
    /// These values live on the converter instance, so a property missing from one object keeps the
    /// value from the previous object read by the same instance.
    /// </summary>
    private string fieldId;
    private string value;

    public override ResultsDerivedField Read(ref Utf8JsonReader reader, System.Type typeToConvert, JsonSerializerOptions options)
    {
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                return new ResultsDerivedField(fieldId, value);
            }

            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                // GetDouble throws unless the token is a number, so any other non-property token
                // raises that error instead of this message.
                string doubleValueAsString = reader.GetDouble().ToString();
                throw new JsonException($"Expected PropertyName token [{reader.TokenType}] {fieldId} - {value} = {doubleValueAsString}");
            }

            string propertyName = reader.GetString();
            reader.Read();

            switch (propertyName)
            {
                case nameof(ResultsDerivedField.FieldId):
                    fieldId = reader.GetString();
                    break;
                case "Value":
                    // A numeric Value must fit an Int32; a number such as 1.5 throws instead of
                    // being read.
                    value = reader.TokenType == JsonTokenType.Number ? reader.GetInt32().ToString() : reader.GetString();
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
