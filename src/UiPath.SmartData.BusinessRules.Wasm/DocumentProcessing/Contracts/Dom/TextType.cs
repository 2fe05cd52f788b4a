/*
 * Classifies a text element's kind, with Unknown as the zero default.
 */
namespace UiPath.DocumentProcessing.Contracts.Dom {
    public enum TextType {
        Unknown,
        Text,
        Checkbox,
        Handwriting,
        Barcode,
        QRcode,
        Stamp,
        Logo
    };
}
