/*
 * Reads a ResultsDataPoint from a JSON object by walking its properties one at a time. Any
 * property that is absent keeps its default: Text type, Automatic source, version 0 and not
 * confirmed. The data point is built through its constructor when the object closes. Property
 * names must match exactly, so a name in different case falls into the skip branch, while enum
 * strings parse case-insensitively. Values goes back to the serializer with the same options, so
 * value objects use whatever converters those options hold. Write hands the data point to
 * JsonSerializer without passing the options.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;
using UiPath.DocumentProcessing.Contracts.Results;
using UiPath.DocumentProcessing.Contracts.Taxonomy;

namespace UiPath.DocumentProcessing.Contracts.Extensions
{
    internal class ResultsDataPointJsonConverter : JsonConverter<ResultsDataPoint>
    {
        public override bool CanConvert(Type typeToConvert)
        {
            return base.CanConvert(typeToConvert);
        }

        public override ResultsDataPoint Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
        {
            string fieldId = null;
            string fieldName = null;
            var fieldType = FieldType.Text;
            var dataSource = ResultsDataSource.Automatic;
            ResultsValue[] values = null;
            var dataVersion = 0;
            var operatorConfirmed = false;
            while (reader.Read())
            {
                // The first EndObject returns the data point; nested objects never reach here
                // because Values is read by the serializer as a whole and other values are skipped.
                if (reader.TokenType == JsonTokenType.EndObject)
                {
                    return new ResultsDataPoint(fieldId, fieldName, fieldType, dataSource, values, dataVersion)
                    {
                        OperatorConfirmed = operatorConfirmed,
                    };
                }

                // Anything other than a property name or the closing brace is an error. The
                // message lists every field read so far and, for a numeric token, its value, which
                // shows where parsing stopped.
                if (reader.TokenType != JsonTokenType.PropertyName)
                {
                    throw new JsonException($"Expected PropertyName token [{reader.TokenType}] {fieldId} - {fieldName} - {fieldType} - {dataSource} - {JsonSerializer.Serialize(values)} - {dataVersion} - {operatorConfirmed} = {(reader.TokenType == JsonTokenType.Number ? reader.GetDouble() : (double?)null)}");
                }

                var propertyName = reader.GetString();

                // Moves from the property name onto its value token, where every case below
                // expects to start.
                reader.Read();
                switch (propertyName)
                {
                    case "FieldId":
                        fieldId = reader.GetString();
                        break;
                    case "FieldName":
                        fieldName = reader.GetString();
                        break;
                    case "FieldType":
                        // Enum.Parse throws for an unknown name, and also for a JSON null, because
                        // GetString then returns null. A string such as "table" parses to
                        // FieldType.Table.
                        fieldType = Enum.Parse<FieldType>(reader.GetString(), true);
                        break;
                    case "DataSource":
                        dataSource = Enum.Parse<ResultsDataSource>(reader.GetString(), true);
                        break;
                    case "Values":
                        // Reading through the reader consumes the whole array and leaves it on the
                        // array's end token, so the next loop Read reaches the following property.
                        values = JsonSerializer.Deserialize<ResultsValue[]>(ref reader, options);
                        break;
                    case "DataVersion":
                        // GetInt32 throws for a number that is not an integer or that falls
                        // outside the Int32 range, such as 1.5.
                        dataVersion = reader.GetInt32();
                        break;
                    case "OperatorConfirmed":
                        operatorConfirmed = reader.GetBoolean();
                        break;
                    default:
                        // An unknown property's value is skipped whole, objects and arrays included.
                        reader.Skip();
                        break;
                }
            }

            // Reached only when the input runs out before the object's closing brace.
            throw new JsonException("Expected EndObject token");
        }

        public override void Write(Utf8JsonWriter writer, ResultsDataPoint value, JsonSerializerOptions options)
        {
            JsonSerializer.Serialize(writer, value);
        }
    }
}
