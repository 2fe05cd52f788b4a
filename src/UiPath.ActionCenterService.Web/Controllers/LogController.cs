/*
 * Lets authorized callers write a message into the server log: the body is mapped to a LogDto, an
 * error code is copied into the request headers when present, and the message is logged at the
 * requested level before a 204 reply.
 */
using AutoMapper;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using UiPath.ActionCenterService.Application.Exceptions;
using UiPath.ActionCenterService.Core;
using UiPath.ActionCenterService.Core.Dto;
using UiPath.ActionCenterService.Web.Request;

namespace UiPath.ActionCenterService.Web.Controllers
{
    [Route("[controller]")]
    [ApiController]
    public class LogController : ControllerBaseExtended
    {
        private readonly ILogger _logger;

        public LogController(IMapper mapper, ILogger<LogController> logger)
            : base(mapper)
        {
            _logger = logger;
        }

        [HttpPost]
        [Authorize]
        public ActionResult Post([FromBody] Request.LogRequest logRequest)
        {
            var logDto = Mapper.Map<LogRequest, LogDto>(logRequest);

            if (logDto.ErrorCode is not null)
            {
                // Written under the same header key that LogContextMiddleware copies into the log
                // context.
                Request.Headers[Constants.ErrorCode] = logDto.ErrorCode.ToString();
            }

            // Error entries are wrapped in a UiException so the logged record carries an exception
            // object; other levels log the text alone.
            if (logDto.LogLevel == LogLevel.Error)
                _logger.LogError(new UiException(logDto.Log), logDto.Log);
            else
                _logger.Log(logDto.LogLevel, logDto.Log);

            return NoContent();
        }
    }
}
