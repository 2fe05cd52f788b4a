/*
 * Holds a message and an optional numeric code; ToString joins them with a space, so ("Not found",
 * 1002) gives "Not found 1002" and a null code leaves a trailing space.
 */
namespace UiPath.ActionCenterService.Application.Exceptions
{
    public class OrchestratorError
    {
        public int? ErrorCode { get; set; }
        public string Message { get; set; }

        public OrchestratorError(string message, int? errorCode)
        {
            ErrorCode = errorCode;
            Message = message;
        }

        public override string ToString()
        {
            return $"{Message} {ErrorCode}";
        }
    }
}
