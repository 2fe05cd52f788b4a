/*
 * Builds a ResultsTable from a JSON object with the same token walk as the cell converter:
 * property names in any order fill locals, and the table is constructed when its EndObject is
 * reached. Values are deserialized with the caller's options, so each ResultsTableValue passes
 * through whatever converters those options hold. Properties the switch doesn't know are skipped.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using UiPath.DocumentProcessing.Contracts.Results;

namespace UiPath.SmartData.BusinessRules.Wasm.Converters;

/// <summary>
/// In .NET 4.8 the deserialization of enums that start with a lowercase value was working by default
/// </summary>
internal class ResultsTableJsonConverter : JsonConverter<ResultsTable>
{
    public override ResultsTable Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Local to each read, so a table missing a property gets its default.
        bool operatorConfirmed = false;
        int dataVersion = 0;
        ResultsDataSource dataSource = default;
        ResultsTableValue[] values = null;
        // Any property absent from the JSON leaves its local null, zero, false or
        // ResultsDataSource.Automatic.
        string fieldId = null, fieldName = null;
        while (reader.Read())
        {
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                // Constructor argument order differs from the JSON property order; the switch
                // matches by name, so input order doesn't matter.
                return new ResultsTable(fieldId, fieldName, dataSource, values, dataVersion,
                    operatorConfirmed);
            }

            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                // Only a number token has a value to show here.
                string doubleValueAsString = reader.TokenType == JsonTokenType.Number ? reader.GetDouble().ToString() : null;
                throw new JsonException($"Expected PropertyName token [{reader.TokenType}] {fieldId} - {fieldName} - {dataSource} - {values} - {dataVersion} - {operatorConfirmed} = {doubleValueAsString}");
            }

            string propertyName = reader.GetString();
            // Steps onto the value; for Values this leaves the reader on the array start the
            // serializer expects.
            reader.Read();

            switch (propertyName)
            {
                case nameof(ResultsTable.FieldId):
                    fieldId = reader.GetString();
                    break;
                case nameof(ResultsTable.FieldName):
                    fieldName = reader.GetString();
                    break;
                case nameof(ResultsTable.DataSource):
                    // Case-insensitive, so "external" and "External" both parse; an unknown name
                    // throws ArgumentException.
                    dataSource = Enum.Parse<ResultsDataSource>(reader.GetString(), true);
                    break;
                case nameof(ResultsTable.Values):
                    values = JsonSerializer.Deserialize<ResultsTableValue[]>(ref reader, options);
                    break;
                case nameof(ResultsTable.DataVersion):
                    dataVersion = reader.GetInt32();
                    break;
                case nameof(ResultsTable.OperatorConfirmed):
                    operatorConfirmed = reader.GetBoolean();
                    break;
                default:
                    // An unknown property's value is skipped whole, objects and arrays included.
                    reader.Skip();
                    break;
            }
        }

        // Input ran out before the table's object closed.
        throw new JsonException("Expected EndObject token");
    }

    public override void Write(Utf8JsonWriter writer, ResultsTable value, JsonSerializerOptions options)
    {
        // Options are not passed on, so the caller's converters don't shape the output.
        JsonSerializer.Serialize(writer, value);
    }
}
