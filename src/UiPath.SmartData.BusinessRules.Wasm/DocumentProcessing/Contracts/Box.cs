using System;
using System.Diagnostics;
using System.Globalization;
using System.Text.Json.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.Xml.Serialization;

namespace UiPath.DocumentProcessing.Contracts;

/// <summary>
/// Rectangle given as top, left, width and height; its JSON form is a four-number array.
/// </summary>
[DebuggerDisplay("T:{Top},L:{Left},W:{Width},H:{Height}")]
[JsonConverter(typeof(PrettyBoxConverter))]
public struct Box : IEquatable<Box>, IXmlSerializable
{
    /// <summary>
    /// Writes enough digits that the text parses back to the same double.
    /// </summary>
    private const string PrecisionPreservingFormat = "G32";

    public double Top { get; private set; }

    public double Left { get; private set; }

    public double Width { get; private set; }

    public double Height { get; private set; }

    /// <summary>
    /// Create a new box
    /// </summary>
    /// <param name="top">the upper location</param>
    /// <param name="left">the left location</param>
    /// <param name="width">the width</param>
    /// <param name="height">the height</param>
    private Box(double top, double left, double width, double height)
    {
        Top = top;
        Left = left;
        Width = width;
        Height = height;
    }

    /// <summary>
    /// Factory for creating a <see cref="Box"/>. Note that in contrast to the constructor the four specified
    /// parameters have to be larger or equal to zero.
    /// </summary>
    /// <param name="top">The top position</param>
    /// <param name="left">The left position</param>
    /// <param name="width">The width</param>
    /// <param name="height">The height</param>
    /// <returns>The <see cref="Box"/> of the populated values.</returns>
    public static Box CreateChecked(double top, double left, double width, double height)
    {
        CheckBoxCoordinates(top, left, width, height);
        // Checked before rounding, so only negative inputs are rejected and zero is accepted.
        return new Box(Round(top), Round(left), Round(width), Round(height));
    }

    /// <summary>
    /// Always placed at the origin; CreateSize(0, 0) equals None.
    /// </summary>
    public static Box CreateSize(double width, double height) => new(0, 0, Round(width), Round(height));

    /// <summary>
    /// Accepts negative values but still rounds to four decimals.
    /// </summary>
    public static Box CreateUnchecked(double top, double left, double width, double height)
    {
        return new Box(Round(top), Round(left), Round(width), Round(height));
    }

    /// <summary>
    /// Keeps full double precision, so the result may not equal the rounded factories' output for
    /// the same inputs.
    /// </summary>
    public static Box CreateUncheckedWithNoRounding(double top, double left, double width, double height) => new(top, left, width, height);

    /// <summary>
    /// Four decimals with midpoints away from zero, e.g. 12.345678 becomes 12.3457.
    /// </summary>
    private static double Round(double input) => Math.Round(input, 4, MidpointRounding.AwayFromZero);

    /// <summary>
    /// No rectangle at all. Null.
    /// </summary>
    public static readonly Box None = new(0, 0, 0, 0);

    /// <summary>
    /// Low end of vertical interval unit
    /// </summary>
    [JsonIgnore]
    public double Bottom => Top + Height;

    /// <summary>
    /// Returns the vertical center of the box.
    /// </summary>
    [JsonIgnore]
    public double VerticalCenter => Top + (Height / 2.0);

    /// <summary>
    /// High end of the horizontal interval unit
    /// </summary>
    [JsonIgnore]
    public double Right => Left + Width;

    /// <summary>
    /// Returns the horizontal center of the box.
    /// </summary>
    [JsonIgnore]
    public double HorizontalCenter => Left + (Width / 2.0);

    /// <summary>
    /// Returns the area of the <see cref="Box"/>
    /// </summary>
    [JsonIgnore]
    public double Area => Width * Height;

    /// <summary>
    /// Returns true iff this represents an empty or null <see cref="Box"/>.
    /// </summary>
    [JsonIgnore]
    public bool IsEmpty => Equals(None);

    #region IEquatable<Box> Members

    /// <summary>Determines whether two <see cref="Box"/>es are equal.</summary>
    /// <param name="other">The other <see cref="Box"/> instance.</param>
    /// <returns>The result of the equality as a <see cref="bool"/>.</returns>
    public bool Equals(Box other) =>
        Math.Abs(Top - other.Top) < double.Epsilon &&
        Math.Abs(Left - other.Left) < double.Epsilon &&
        Math.Abs(Width - other.Width) < double.Epsilon &&
        Math.Abs(Height - other.Height) < double.Epsilon;

    /// <summary>Determines whether two <see cref="Box"/>es are equal.</summary>
    /// <param name="obj">The other <see cref="Box"/> instance.</param>
    /// <returns>The result of the equality as a <see cref="bool"/>.</returns>
    public override bool Equals(object obj)
    {
        // Any non-Box, including null, is unequal.
        if (obj is Box that)
        {
            return Equals(that);
        }

        return false;
    }

    /// <summary>Generates the hash code of the <see cref="Box"/>.</summary>
    public override int GetHashCode() =>
        Top.GetHashCode() ^ Left.GetHashCode() ^ Width.GetHashCode() ^ Height.GetHashCode();

    /// <summary>Determines whether two <see cref="Box"/>es are equal.</summary>
    /// <param name="left">The left <see cref="Box"/>.</param>
    /// <param name="right">The right <see cref="Box"/>.</param>
    /// <returns>The result of the equality as a <see cref="bool"/>.</returns>
    public static bool operator ==(Box left, Box right) => left.Equals(right);

    /// <summary>Determines whether two <see cref="Box"/>es are different.</summary>
    /// <param name="left">The left <see cref="Box"/>.</param>
    /// <param name="right">The right <see cref="Box"/>.</param>
    /// <returns>The result of the inequality as a <see cref="bool"/>.</returns>
    public static bool operator !=(Box left, Box right) => !(left == right);

    #endregion

    /// <summary>
    /// Each check is a strict less-than test, so NaN passes all four.
    /// </summary>
    private static void CheckBoxCoordinates(double top, double left, double width, double height)
    {
        if (top < 0)
        {
            throw new ArgumentException("Top must be greater than or equal to zero.");
        }

        if (left < 0)
        {
            throw new ArgumentException("Left must be greater than or equal to zero.");
        }

        if (width < 0)
        {
            throw new ArgumentException("Width must be greater than or equal to zero.");
        }

        if (height < 0)
        {
            throw new ArgumentException("Height must be greater than or equal to zero.");
        }
    }

    #region IXmlSerializable Members

    public XmlSchema GetSchema() => null;

    public void ReadXml(XmlReader reader)
    {
        // A missing attribute reads as 0; values are neither rounded nor checked, and parsing uses
        // the invariant culture, as writing does.
        Top = Double.Parse(reader.GetAttribute("Top") ?? "0", CultureInfo.InvariantCulture);
        Left = Double.Parse(reader.GetAttribute("Left") ?? "0", CultureInfo.InvariantCulture);
        Width = Double.Parse(reader.GetAttribute("Width") ?? "0", CultureInfo.InvariantCulture);
        Height = Double.Parse(reader.GetAttribute("Height") ?? "0", CultureInfo.InvariantCulture);
        // Moves the reader past this element so the caller continues at the next node.
        reader.Skip();
    }

    public void WriteXml(XmlWriter writer)
    {
        writer.WriteAttributeString("Top", Top.ToString(PrecisionPreservingFormat, CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Left", Left.ToString(PrecisionPreservingFormat, CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Width", Width.ToString(PrecisionPreservingFormat, CultureInfo.InvariantCulture));
        writer.WriteAttributeString("Height", Height.ToString(PrecisionPreservingFormat, CultureInfo.InvariantCulture));
    }

    #endregion
}
