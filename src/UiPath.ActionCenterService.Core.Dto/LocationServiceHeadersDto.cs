/*
 * Carries the account and tenant ids and names as get-only values; Constants declares internal
 * header names for the same four fields.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class LocationServiceHeadersDto
    {
        public string AccountId { get; }
        public string AccountName { get; }
        public string TenantId { get; }
        public string TenantName { get; }
        public LocationServiceHeadersDto(string accountId, string accountName, string tenantId, string tenantName)
        {
            AccountId = accountId;
            AccountName = accountName;
            TenantId = tenantId;
            TenantName = tenantName;
        }

    }
}
