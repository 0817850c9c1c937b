/*
 * Collects a charge's key, amount, message and extra name-value pairs; GetRequest passes the entry
 * to CreatePixSpecification and builds a PaymentPixRequest, which formats Amount as text and turns
 * the pairs into a list.
 */
using Pix.Sdk.Services.Interfaces;
using Pix.Sdk.Services.Request;
using Pix.Sdk.Specification;
using System.Collections.Generic;

namespace Pix.Sdk.Domain
{
    public sealed class CreatePixEntry : PixEntryBase
    {
        public string PixKey { get; set; } = string.Empty;
        public decimal Amount { get; set; }
        public string Message { get; set; } = string.Empty;

        /// <summary>
        /// Collected here and copied into the request.
        /// </summary>
        internal Dictionary<string, string> _additionalInformation = new Dictionary<string, string>();

        /// <summary>
        /// Dictionary.Add throws ArgumentException when fieldName was already added, so each name
        /// can be given only once.
        /// </summary>
        public void AddInformation(string fieldName, string fieldValue)
        {
            _additionalInformation.Add(fieldName, fieldValue);
        }

        public override IPixRequest GetRequest()
        {
            CreatePixSpecification pixSpecification = new CreatePixSpecification();
            pixSpecification.IsSatisfiedBy(this);
            return new PaymentPixRequest(this);
        }
    }
}
