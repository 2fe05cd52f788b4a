/*
 * Read-only user identity values taken in through the constructor: user and account ids, first and
 * last name, and email. Constants holds claim keys for the user id, the names and the email.
 */
namespace UiPath.ActionCenterService.Core.Dto
{
    public class TokenClaimsDto
    {
        public string UserId { get; }
        public string AccountId { get; }
        public string UserFirstName { get; }
        public string UserLastName { get; }
        public string UserEmail { get; }
        public TokenClaimsDto(string userId, string accountId, string userFirstName, string userLastName, string userEmail)
        {
            UserId = userId;
            AccountId = accountId;
            UserFirstName = userFirstName;
            UserLastName = userLastName;
            UserEmail = userEmail;
        }
    }
}
