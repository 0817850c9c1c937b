/*
 * Handles card cancellation over POST api/Cancel, taking one of two paths chosen by the platform's
 * PDV flag. Outside PDV mode it cancels with the key, amount and mapped splits, and returns an
 * empty 200 on success. In PDV mode it also requires a transaction type and masked PAN, converts
 * the type and returns a mapped CancelResponse. Either path returns 400 with the report's code,
 * reason and receipt display text on failure.
 */
using AutoMapper;
using AutoTEF.Service.Business;
using AutoTEF.Service.Models;
using Microsoft.AspNetCore.Mvc;
using Poi.Sdk.Common.Tag;
using System.Collections.Generic;

namespace AutoTEF.Service.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class CancelController : Controller
    {
        private readonly IMapper _mapper;
        private readonly IAuthorizationCore _authorization;

        public CancelController(IMapper mapper, IAuthorizationCore authorization)
        {
            _mapper = mapper;
            _authorization = authorization;
        }

        [HttpPost]
        public IActionResult Post([FromBody] CancelRequest request)
        {
            var splits = _mapper.Map<List<SplitPayments>>(request.Splits);

            // The platform's own PDV flag decides the path, not anything in the request.
            if (!Talvobex.CrossPlatform.CrossPlatformController.IsPdv)
            {
                var cancellation = _authorization.Cancel(request.AcquirerTransactionKey, request.Amount, splits);

                if(cancellation.WasSuccessful)
                {
                    return Ok();
                }
                else
                {
                    return BadRequest(new FailResponse(cancellation.ResponseCode, cancellation.ResponseReason,cancellation.Receipt?.MessageDisplay));
                }
            }


            // This check runs before the switch below, so ToUpper is never called on a null
            // transaction type.
            if ((string.IsNullOrEmpty(request.TransactionType) || string.IsNullOrEmpty(request.PanMask)))
                return BadRequest(new FailResponse("Transaction Type and PanMask fields must not be null in PDV mode", 400));


            Pinpad.Sdk.Model.TransactionType type = Pinpad.Sdk.Model.TransactionType.UNSPECIFIED;

            // Matching is case-insensitive, so "credit" becomes CREDIT; any other text leaves the
            // type as UNSPECIFIED.
            switch (request.TransactionType.ToUpper())
            {
                case "CREDIT": type = Pinpad.Sdk.Model.TransactionType.CREDIT; break;
                case "DEBIT": type = Pinpad.Sdk.Model.TransactionType.DEBIT; break;
            }

            var response = _authorization.Cancel(request.AcquirerTransactionKey, request.Amount, splits, type, request.PanMask);

            if (response.WasSuccessful)
            {
                var result = _mapper.Map<CancelResponse>(response);                
                return Ok(result);
            }
            else
            {
                return BadRequest(new FailResponse(response.ResponseCode, response.ResponseReason, response.Receipt?.MessageDisplay));
            }
        }
    }
}
