namespace System.Runtime.CompilerServices;

using Microsoft.CodeAnalysis;

/// <summary>Indicates the attributed type is and its members should not be considered nullable: CS8634.</summary>
[CompilerGenerated]
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Property | AttributeTargets.Field | AttributeTargets.Event | AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
internal sealed partial class NullableAttribute : Attribute
{
    /// <summary>
    /// A single flag is stored as a one-element array, so both constructors expose the same shape.
    /// </summary>
    public NullableAttribute(byte flag) => NullableFlags = new byte[] { flag };
    /// <summary>
    /// The array is stored as given, without copying.
    /// </summary>
    public NullableAttribute(byte[] flags) => NullableFlags = flags;
}

/// <summary>Used to specify the nullability of reference types in a type or method: CS8632.</summary>
[CompilerGenerated]
[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Method | AttributeTargets.Interface | AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
internal sealed partial class NullableContextAttribute : Attribute
{
    /// <summary>
    /// One byte gives the default nullability for the whole attributed scope.
    /// </summary>
    public NullableContextAttribute(byte flag) => Flag = flag;
}

/// <summary>Used to specify strictest ref safety rules for the module.</summary>
[CompilerGenerated]
[AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
internal sealed partial class RefSafetyRulesAttribute : Attribute
{
    /// <summary>
    /// Records which version of the ref safety rules the module was built under.
    /// </summary>
    public RefSafetyRulesAttribute(int version) => this.Version = version;
}
