/*
 * The TxRspn element: the authorisation result, actions written as repeated Actn elements with no
 * wrapper, and the available balance.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Poi.Sdk.Authorization.Tag
{
    public sealed class TransactionResponseData
    {
        [XmlElement("AuthstnRslt")]
        public AuthorisationResultData AuthorisationResult { get; set; }

        [XmlElement("Actn")]
        public List<Action> Action { get; set; }

        [XmlElement("Bal")]
        public Balance AvailableBalance { get; set; }
    }
}
