/*
 * Answers GET on the site root with 200 and a new HealthResponse; that object is never null, so
 * OkOrNotFound never takes its 404 branch.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using UiPath.ActionCenterService.Web.Response;

namespace UiPath.ActionCenterService.Web.Controllers
{
    [Route("/")]
    [ApiController]
    public class HealthController : ControllerBaseExtended
    {
        public HealthController(IMapper mapper) : base(mapper)
        {

        }

        [HttpGet]
        public ActionResult Get()
        {
            return OkOrNotFound(new HealthResponse());
        }
    }
}
