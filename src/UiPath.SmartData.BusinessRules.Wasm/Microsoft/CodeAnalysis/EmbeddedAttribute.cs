namespace Microsoft.CodeAnalysis;

using System.Runtime.CompilerServices;

/// <summary>
/// This attribute is to mark declarations only, it cannot be applied explicitly.
/// The Roslyn will emit attribute explicitly in the modules those use the embeddable types.
/// </summary>
[CompilerGenerated]
internal sealed class EmbeddedAttribute : System.Attribute
{
}
