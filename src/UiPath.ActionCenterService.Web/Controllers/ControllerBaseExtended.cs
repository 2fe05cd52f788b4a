/*
 * Gives derived controllers the IMapper passed to the constructor as Mapper, and OkOrNotFound,
 * which answers 200 with a non-null entity as the body and 404 for null.
 */
using AutoMapper;
using Microsoft.AspNetCore.Mvc;

namespace UiPath.ActionCenterService.Web.Controllers
{
    public class ControllerBaseExtended : ControllerBase
    {
        public ControllerBaseExtended(IMapper mapper)
        {
            Mapper = mapper;
        }

        protected IMapper Mapper { get; private set; }

        protected ActionResult OkOrNotFound(object entity)
        {
            if (entity != null)
            {
                return Ok(entity);
            }
            return NotFound();
        }
    }
}
