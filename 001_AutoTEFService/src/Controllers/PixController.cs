/*
 * Exposes Pix payment, cancellation and status queries under api/Pix. Each action maps the request
 * to a Pix entry, calls the authorization core and maps the report to a response. The
 * HasPixActionFilter attribute runs before every action and throws when Pix credentials are not
 * configured. Failures return 400 with the report's code and reason and an empty display message.
 */
using AutoMapper;
using AutoTEF.Service.Business;
using AutoTEF.Service.Common.Filters;
using AutoTEF.Service.Models;
using Microsoft.AspNetCore.Mvc;
using Talvobex.Core.Domain.Cancel;
using Talvobex.Core.Domain.Payment;
using Talvobex.Core.Domain.Status;
using System.ComponentModel.DataAnnotations;

namespace AutoTEF.Service.Controllers
{
    /// <summary>
    /// The attribute applies to the whole controller, so no action runs unless the Settings section
    /// has both a Pix id and a certificate path.
    /// </summary>
    [HasPixActionFilter]
    [Route("api/[controller]")]
    [ApiController]
    public class PixController : Controller
    {
        private IMapper _mapper;
        private IAuthorizationCore _authorization;

        public PixController(IMapper mapper, IAuthorizationCore authorization)
        {
            _mapper = mapper;
            _authorization = authorization;
        }

        [HttpPost]
        [Route("pay")]
        public ActionResult Pay([FromBody][Required] TransactionPixRequest request)
        {
            var paymentEntryPix = _mapper.Map<PaymentEntryPix>(request);

            var partnerTransaction = _authorization.Pay(paymentEntryPix);

            var paymentResponse = _mapper.Map<TransactionPixResponse>(partnerTransaction);

            // Here success is read from the mapped response, whereas cancel and status check the
            // report before mapping.
            if (!paymentResponse.wasSuccessfull)
            {
                return BadRequest(new FailResponse(paymentResponse.responseCode, paymentResponse.responseReason, ""));
            }

            return Ok(paymentResponse);
        }

        [HttpPost]
        [Route("cancel")]
        public ActionResult Cancel([FromBody][Required] PixCancelRequest request)
        {
            var cancelEntryPix = _mapper.Map<CancelEntryPix>(request);
            var cancelResponse = _authorization.Cancel(cancelEntryPix);

            if (!cancelResponse.WasSuccessfull)
            {
                return BadRequest(new FailResponse(cancelResponse.ResponseCode, cancelResponse.ResponseReason, ""));
            }

            // Mapping happens only after success, so failed reports are never converted to
            // PixCancelResponse.
            var cancelSuccessfull = _mapper.Map<PixCancelResponse>(cancelResponse);

            return Ok(cancelSuccessfull);
        }

        [HttpPost]
        [Route("status")]
        public ActionResult Status([FromBody][Required] PixStatusRequest request)
        {
            var statusEntryPix = _mapper.Map<StatusEntryPix>(request);

            var statusTransaction = _authorization.Status(statusEntryPix);
            
            if(!statusTransaction.WasSuccessfull)
            {
                return BadRequest(new FailResponse(statusTransaction.ResponseCode, statusTransaction.ResponseReason, ""));
            }

            var statusResponse = _mapper.Map<PixStatusResponse>(statusTransaction);

            return Ok(statusResponse);
        }

    }
}
