/*
 * Names rotation states, zero through four, ending with a catch-all Other.
 */
namespace UiPath.DocumentProcessing.Contracts.Dom {
    public enum Rotation {
        None, // 0
        Rotated90, // 1
        Rotated180, // 2
        Rotated270, // 3
        Other // 4
    }
}
