/*
 * Builds a ResultsTableCell from a JSON object by reading property names in any order into locals,
 * then constructing the cell when the object's EndObject arrives. Values is handed to the
 * serializer with the caller's options, so nested results values use the same converters.
 * DataSource is parsed ignoring case, so "manual" and "Manual" both give ResultsDataSource.Manual.
 * Writing goes to the serializer without those options.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using UiPath.DocumentProcessing.Contracts.Results;

namespace UiPath.SmartData.BusinessRules.Wasm.Converters;

/// <summary>
/// In .NET 4.8 the deserialization of enums that start with a lowercase value was working by default
/// </summary>
internal class ResultsTableCellJsonConverter : JsonConverter<ResultsTableCell>
{
    public override ResultsTableCell Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        // Local to each read, so a cell missing a property gets its default.
        bool isHeader = false;
        bool operatorConfirmed = false;
        int columnIndex = 0;
        int dataVersion = 0;
        int rowIndex = 0;
        ResultsDataSource dataSource = default;
        ResultsValue[] values = null;
        // The reader starts on the cell's StartObject; each pass reads one property name, then its
        // value.
        while (reader.Read())
        {
            // Nested objects inside Values are consumed by the serializer call, so this EndObject
            // is the cell's own.
            if (reader.TokenType == JsonTokenType.EndObject)
            {
                return new ResultsTableCell(values, rowIndex, columnIndex, isHeader, dataSource, dataVersion, operatorConfirmed);
            }

            if (reader.TokenType != JsonTokenType.PropertyName)
            {
                // Only a number token has a value to show here.
                string doubleValueAsString = reader.TokenType == JsonTokenType.Number ? reader.GetDouble().ToString() : null;
                // The message lists everything collected so far, to help locate the bad token.
                throw new JsonException($"Expected PropertyName token [{reader.TokenType}] {values} - {rowIndex} - {columnIndex} - {isHeader} - {dataSource} - {dataVersion} - {operatorConfirmed} = {doubleValueAsString}");
            }

            string propertyName = reader.GetString();
            // Moves from the property name onto its value; a wrong token type makes the Get calls
            // below throw.
            reader.Read();

            switch (propertyName)
            {
                case nameof(ResultsTableCell.Values):
                    values = JsonSerializer.Deserialize<ResultsValue[]>(ref reader, options);
                    break;
                case nameof(ResultsTableCell.RowIndex):
                    rowIndex = reader.GetInt32();
                    break;
                case nameof(ResultsTableCell.ColumnIndex):
                    columnIndex = reader.GetInt32();
                    break;
                case nameof(ResultsTableCell.IsHeader):
                    isHeader = reader.GetBoolean();
                    break;
                case nameof(ResultsTableCell.DataSource):
                    // A name not in ResultsDataSource throws ArgumentException rather than
                    // JsonException.
                    dataSource = Enum.Parse<ResultsDataSource>(reader.GetString(), true);
                    break;
                case nameof(ResultsTableCell.DataVersion):
                    dataVersion = reader.GetInt32();
                    break;
                case nameof(ResultsTableCell.OperatorConfirmed):
                    operatorConfirmed = reader.GetBoolean();
                    break;
                default:
                    // An unknown property's value is skipped whole, objects and arrays included.
                    reader.Skip();
                    break;
            }
        }

        // Reached when the input ends before the cell's object closes.
        throw new JsonException("Expected EndObject token");
    }

    public override void Write(Utf8JsonWriter writer, ResultsTableCell value, JsonSerializerOptions options)
    {
        JsonSerializer.Serialize(writer, value);
    }
}
