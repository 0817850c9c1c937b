/*
 * Handles card payment over POST api/Pay. The request is mapped to a TransactionEntry and
 * authorized through the core. On success the report is mapped to a TransactionResponse and
 * returned with 200; on failure it is returned as a 400 FailResponse. Both outcomes are logged.
 */
using AutoMapper;
using AutoTEF.Service.Business;
using AutoTEF.Service.Models;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Poi.Sdk.Authorization.Report;

namespace AutoTEF.Service.Controllers
{
    [Route("api/[controller]")]
    [ApiController]
    public class PayController : Controller
    {
        private readonly IMapper _mapper;
        private readonly IAuthorizationCore _authorization;

        public PayController(IMapper mapper, IAuthorizationCore authorization)
        {
            _mapper = mapper;
            _authorization = authorization;
        }

        [HttpPost]
        public IActionResult Post([FromBody] TransactionRequest request, [FromServices] ILogger logger)
        {
            logger.LogInformation("Posting for transaction");
            var transaction = _mapper.Map<Talvobex.Core.Authorization.TransactionEntry>(request);

            var response = _authorization.Pay(transaction);

            if (response.WasSuccessful)
            {
                var result = _mapper.Map<TransactionResponse>(response);
                // The acquirer key from the mapped receipt identifies the approved transaction in
                // the log.
                logger.LogInformation("Transaction Number: " + result.receipt.AcquirerTransactionKey + " Was Successfull");
                return Ok(result);
            }
            else
            {
                // A failed attempt is logged by its initiator key and response code.
                logger.LogInformation("Transaction fail, ResponseCode: " + response.ResponseCode + " Initial Transaction Number: " + response.InitiatorTransactionKey);
                return BadRequest(new FailResponse(response.ResponseCode, response.ResponseReason, response.MessageDisplay));
            }
        }
    }
}
