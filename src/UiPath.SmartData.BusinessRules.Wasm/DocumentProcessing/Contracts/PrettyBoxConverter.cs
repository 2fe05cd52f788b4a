/*
 * Converts a Box to and from a JSON array of four numbers in the order top, left, width, height.
 * Reading rounds each value to four decimals without rejecting negatives, and a JSON null yields
 * Box.None.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UiPath.DocumentProcessing.Contracts;

public class PrettyBoxConverter : JsonConverter<Box>
{
    public override bool CanConvert(Type objectType) => objectType == typeof(Box);

    public override Box Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        var boxArray = JsonSerializer.Deserialize<JsonElement[]>(ref reader, options);
        return boxArray != null
            ? Box.CreateUnchecked(boxArray[0].GetDouble(), boxArray[1].GetDouble(), boxArray[2].GetDouble(), boxArray[3].GetDouble())
            : Box.None;
    }

    public override void Write(
        Utf8JsonWriter writer,
        Box box,
        JsonSerializerOptions options)
    {
        // Casting to float keeps only about seven significant digits, so a written value can
        // differ slightly from the double held in the box.
        var floats = new float[] { (float)box.Top, (float)box.Left, (float)box.Width, (float)box.Height };

        writer.WriteStartArray();

        foreach (var coord in floats)
        {
            writer.WriteNumberValue(coord);
        }

        writer.WriteEndArray();
    }
}
