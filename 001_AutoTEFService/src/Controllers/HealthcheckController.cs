/*
 * Serves GET api/Healthcheck. The core's result is returned with 200 when it is a
 * HealthcheckResponse and with 400 otherwise, such as the N404 FailResponse returned when the
 * pinpad cannot be reopened.
 */
using AutoTEF.Service.Business;
using AutoTEF.Service.Models;
using Microsoft.AspNetCore.Mvc;

namespace AutoTEF.Service.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class HealthcheckController : Controller
    {
        private readonly IAuthorizationCore _authorization;

        public HealthcheckController(IAuthorizationCore authorization)
        {
            _authorization = authorization;
        }

        [HttpGet]
        public IActionResult Get()
        {
            var response = _authorization.Healthcheck();

            if(response is HealthcheckResponse)
            {
                return Ok(response);
            }
            else
            {
                return BadRequest(response);
            }
        }
    }
}
