using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;
using System.Text.Json.Serialization;

namespace UiPath.DocumentProcessing.Contracts;

/// <summary>
/// Quadrilateral whose constructor accepts only four points in clockwise order with no crossing
/// edges.
/// </summary>
[DebuggerDisplay("{DebuggerDisplay,nq}")]
[JsonConverter(typeof(PolygonConverter))]
public class Polygon : IXmlSerializable
{
    private Polygon()
    {
        // Required for deserialization
    }

    /// <summary>
    /// Rejects any count other than four, a counter-clockwise first turn, and touching or crossing
    /// opposite edges.
    /// </summary>
    public Polygon(IEnumerable<PointF> points)
    {
        this.Points = points.ToArray();

        if (this.Points.Length != 4)
        {
            throw new ArgumentException("Only 4 point polygons are supported", nameof(points));
        }

        // Only the first three points are tested, and collinear points (cross product 0) pass.
        if (!this.IsClockWise(Points[0], Points[1], Points[2]))
        {
            throw new ArgumentException("The polygon points are not in clockwise order", nameof(points));
        }

        if (this.IsSelfIntersecting(Points))
        {
            throw new ArgumentException("The polygon intersects its self", nameof(points));
        }
    }

    public PointF[] Points { get; private set; }

    private const string PrecisionPreservingFormat = "G32";

    /// <summary>
    /// Flattens to x0, y0, x1, y1, and so on; a valid polygon gives eight floats.
    /// </summary>
    public float[] ToFloatArray()
    {
        return Points.SelectMany(p => new[] { p.X, p.Y }).ToArray();
    }

    private string DebuggerDisplay
    {
        get
        {
            var sb = new StringBuilder();
            foreach (var point in Points)
            {
                sb.AppendFormat("({0:F}, {1:F}), ", point.X, point.Y);
            }

            return sb.ToString().Remove(sb.Length - 2);
        }
    }

    // Calculate the cross product of the two edge vectors formed by the three points.
    // If the cross product is greater than or equal to zero, then the polygon points are clockwise.
    private bool IsClockWise(PointF p1, PointF p2, PointF p3)
    {
        // With Y growing downward, (0,0), (1,0), (1,1) gives v1 (1,0), v2 (0,1), cross 1, so it
        // counts as clockwise.
        return this.CrossProduct(p1, p2, p3) >= 0;
    }

    // Calculate the cross product of the two edge vectors formed by the three points.
    private float CrossProduct(PointF p1, PointF p2, PointF p3)
    {
        PointF v1 = new PointF(p2.X - p1.X, p2.Y - p1.Y);
        PointF v2 = new PointF(p3.X - p2.X, p3.Y - p2.Y);
        return v1.X * v2.Y - v2.X * v1.Y;
    }

    // Check if the line segment defined by points p1 and p2 intersects the line segment defined by points q1 and q2.
    private bool LineIntersects(PointF p1, PointF p2, PointF q1, PointF q2)
    {
        // Using "<= 0" means segments that merely touch, or are collinear, count as intersecting.
        return this.CrossProduct(p1, p2, q1) * this.CrossProduct(p1, p2, q2) <= 0 &&
               this.CrossProduct(q1, q2, p1) * this.CrossProduct(q1, q2, p2) <= 0;
    }

    // Check if the polygon intersects with itself.
    private bool IsSelfIntersecting(PointF[] points)
    {
        // Compares opposite edges only: 0-1 against 2-3, and 1-2 against 3-0.
        return this.LineIntersects(points[0], points[1], points[2], points[3])
               || this.LineIntersects(points[1], points[2], points[3], points[0]);
    }

    #region IXmlSerializable Members

    public XmlSchema GetSchema() => null;

    /// <summary>
    /// Bypasses the constructor checks, so any number of points in any order is accepted.
    /// </summary>
    public void ReadXml(XmlReader reader)
    {
        reader.MoveToContent();
        var depth = reader.Depth;

        var points = new List<PointF>();

        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.Element && reader.Name == nameof(PointF))
            {
                var x = float.Parse(reader.GetAttribute("X") ?? "0", CultureInfo.InvariantCulture);
                var y = float.Parse(reader.GetAttribute("Y") ?? "0", CultureInfo.InvariantCulture);
                points.Add(new PointF(x, y));
            }

            // Stops at this polygon's closing tag, whatever its name, so later elements are not
            // consumed.
            if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == depth)
            {
                break;
            }
        }

        Points = points.ToArray();
        reader.Skip();
    }

    public void WriteXml(XmlWriter writer)
    {
        foreach (var p in Points)
        {
            writer.WriteStartElement(nameof(PointF));
            writer.WriteAttributeString("X", p.X.ToString(PrecisionPreservingFormat, CultureInfo.InvariantCulture));
            writer.WriteAttributeString("Y", p.Y.ToString(PrecisionPreservingFormat, CultureInfo.InvariantCulture));
            writer.WriteEndElement();
        }
    }

    #endregion
}
