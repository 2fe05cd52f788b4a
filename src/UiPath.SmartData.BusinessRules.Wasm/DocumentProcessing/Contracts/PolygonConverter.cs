/*
 * Converts a Polygon to and from a flat JSON array of numbers that alternates X and Y for each
 * point. Reading pairs the numbers into points and passes them to the Polygon constructor, which
 * rejects anything but four clockwise, non-self-intersecting points. Writing emits each point's X
 * then Y in order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace UiPath.DocumentProcessing.Contracts;

public class PolygonConverter : JsonConverter<Polygon>
{
    public override Polygon Read(ref Utf8JsonReader reader, Type typeToConvert, JsonSerializerOptions options)
    {
        if (reader.TokenType == JsonTokenType.Null)
        {
            return null;
        }

        var polygonCoords = JsonSerializer.Deserialize<JsonElement[]>(ref reader, options);
        // An odd count would leave an X without its Y, so [1,2,3] fails here, while
        // [0,0,1,0,1,1,0,1] yields four points that pass the constructor's checks.
        if (polygonCoords.Length % 2 != 0)
        {
            throw new ArgumentException("Invalid polygon found: " + polygonCoords.ToString());
        }

        var points = new List<PointF>();
        for (int i = 0; i < polygonCoords.Length; i += 2)
        {
            points.Add(new PointF((float)polygonCoords[i].GetDouble(), (float)polygonCoords[i + 1].GetDouble()));
        }

        return new Polygon(points);
    }

    public override void Write(
        Utf8JsonWriter writer,
        Polygon polygon,
        JsonSerializerOptions options)
    {
        var floats = polygon.ToFloatArray();

        writer.WriteStartArray();

        foreach (var poly in floats)
        {
            writer.WriteNumberValue(poly);
        }

        writer.WriteEndArray();
    }

    public override bool CanConvert(Type objectType) => objectType == typeof(Polygon);
}
