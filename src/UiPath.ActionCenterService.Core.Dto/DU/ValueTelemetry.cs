/*
 * Groups the modification strings for a value with the page references where it appears; both
 * arrays stay settable after construction.
 */
namespace UiPath.ActionCenterService.Core.Dto.DU
{
    public class ValueTelemetry
    {
        public ValueTelemetry(string[] modifications, PageReferencesTelemetry[] pageReferences)
        {
            Modifications = modifications;
            PageReferences = pageReferences;
        }

        public string[] Modifications { get; set; }
        public PageReferencesTelemetry[] PageReferences { get; set; }
    }
}
