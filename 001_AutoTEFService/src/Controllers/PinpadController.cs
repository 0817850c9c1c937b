/*
 * Drives the pinpad screen over api/Pinpad. The message route shows one or two lines of text with
 * a chosen alignment, and the selection route shows a menu and returns the option the customer
 * picked. Both go through the authorization core, so activation is required first.
 */
using AutoMapper;
using AutoTEF.Service.Business;
using AutoTEF.Service.Models;
using Microsoft.AspNetCore.Mvc;
using Pinpad.Sdk.Model;
using System.ComponentModel.DataAnnotations;

namespace AutoTEF.Service.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PinpadController : ControllerBase
    {
        private IMapper _mapper;
        private IAuthorizationCore _authorization;

        public PinpadController(IMapper mapper, IAuthorizationCore authorization)
        {
            _mapper = mapper;
            _authorization = authorization;
        }

        [HttpPost]
        [Route("message")]
        public IActionResult Message ([FromBody][Required] MessageDisplayRequest request)
        {
            // Defaults to CENTER, so an unrecognised format string still displays centred text;
            // matching is case-insensitive.
            DisplayPaddingType format = DisplayPaddingType.CENTER;

            switch(request.FormatMessage.ToUpper())
            {
                case "CENTER": format = DisplayPaddingType.CENTER; break;
                case "LEFT": format = DisplayPaddingType.LEFT; break;
                case "RIGHT": format = DisplayPaddingType.RIGHT; break;
            }

            // A false display result gives a 500. Before activation, SendMessage throws instead of
            // returning false.
            if(_authorization.SendMessage(request.Message, request.SecondMessage, format))
            {
                return Ok();
            }
            else
            {
                return StatusCode(500, new FailResponse("First call the activate router or check connections in endpoint 'api/Healthcheck'.", 500));
            }
        }

        [HttpPost]
        [Route("selection")]
        public IActionResult SendMenuSelection([FromBody][Required] SelectionRequest request)
        {
            // An empty options list is rejected before anything is sent to the pinpad.
            if(request.Options.Count > 0)
            {
                var response = _authorization.ShowSelectionMenu(request.Header, request.Options.ToArray());

                // Null means the customer chose nothing or cancelled; the core returns it for a
                // non-positive menu result.
                if (response != null)
                {
                    return Ok(response);
                }
                else
                {
                    return BadRequest(new FailResponse("No item selected or item canceled by costumer", 400));
                }
            }
            else
            {
                return BadRequest(new FailResponse("The 'options' field must have at least 1 (one) element", 400));
            }
        }
    }
}
