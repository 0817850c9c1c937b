/*
 * Exposes activation over POST api/Activate. It passes the request's identifier, connection name
 * and partner name to the authorization core, logs the result and returns it with 200, or returns
 * a 400 FailResponse when the core returns null. The other controllers' calls throw until
 * activation has happened here.
 */
using AutoMapper;
using AutoTEF.Service.Business;
using AutoTEF.Service.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace AutoTEF.Service.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class ActivateController : ControllerBase
    {
        private readonly IMapper _mapper;
        private readonly IAuthorizationCore _authorization;

        public ActivateController(IMapper mapper, IAuthorizationCore authorization)
        {
            _mapper = mapper;
            _authorization = authorization;
        }

        [HttpPost]
        public IActionResult Post([FromBody] ActivateRequest request, [FromServices] ILogger logger)
        {
            logger.LogInformation("Posting for Activate");
            var activateResponse = _authorization.Activate(request.ZenvaNia, request.ConnectionName, request.PartnerName);
            if(activateResponse is null)
            {
                logger.LogError("Unable to connect, please try again.");

                return BadRequest(new FailResponse("Unable to connect, please try again.", 400));
            }

            logger.LogInformation($"PartnerName: {activateResponse.PartnerName}\n" +
                                  $"Connection Name: {activateResponse.ConnectionName}\n" +
                                  $"ZenvaNia: {activateResponse.ZenvaNia}");

            return Ok(activateResponse);
        }
    }
}
