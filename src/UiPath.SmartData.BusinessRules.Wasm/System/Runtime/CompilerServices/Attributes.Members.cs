namespace System.Runtime.CompilerServices;

/// <summary>
/// The values the compiler reads back from these attributes, set by their constructors.
/// </summary>
internal sealed partial class NullableAttribute
{
    public readonly byte[] NullableFlags;
}

internal sealed partial class NullableContextAttribute
{
    public readonly byte Flag;
}

internal sealed partial class RefSafetyRulesAttribute
{
    public readonly int Version;
}
