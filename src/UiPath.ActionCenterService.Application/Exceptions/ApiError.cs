/*
 * Error payload with a numeric code, message, source and optional inner-exception text. The coded
 * constructors fix Source to "ActionCenterService", and the parameterless one leaves every
 * property at its default.
 */
using Newtonsoft.Json;
namespace UiPath.ActionCenterService.Application.Exceptions
{
    public class ApiError
    {
        public int Code { get; set; }
        public string Message { get; set; }
        public string Source { get; set; }
        public string InnerException { get; set; }

        public ApiError()
        {
        }

        public ApiError(int code, string message)
        {
            Code = code;
            Source = "ActionCenterService";
            Message = message;
        }

        public ApiError(int code, string message, string innerException)
            : this(code, message)
        {
            InnerException = innerException;
        }
        public override string ToString()
        {
            // Wraps the serialized object under an Error key, giving
            // {"Error":{"Code":400,"Message":"...","Source":"ActionCenterService","InnerException":null}},
            // because null properties are written too.
            return "{\"Error\":" + JsonConvert.SerializeObject(this) + "}";
        }
    }
}
