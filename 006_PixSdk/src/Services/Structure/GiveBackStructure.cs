/*
 * Data contracts for a refund record and the time it was requested. The serialized status text
 * lives in StatusString, and the Status property translates it to GiveBackStatusType on every
 * read. Status has no DataMember, so only the raw text takes part in the contract. The refund
 * value is kept as a string, and horario nests the request timestamp.
 */
using System;
using System.Runtime.Serialization;

using Pix.Sdk.Services.Types;

namespace Pix.Sdk.Services.Structure
{
    /// <summary>
    /// Give Back
    /// </summary>
    [DataContract]
    public class GiveBackStructure
    {
        /// <summary>
        /// Description
        /// </summary>
        [DataMember(Name = "descricao")]
        public string Description { get; set; }

        /// <summary>
        /// Horario
        /// </summary>
        [DataMember(Name = "horario")]
        public HorarioStructure horario { get; set; }

        /// <summary>
        /// Identification
        /// </summary>
        [DataMember(Name = "id_devolucao")]
        public string Identification { get; set; }

        /// <summary>
        /// Return Identification
        /// </summary>
        [DataMember(Name = "rtrId")]
        public string ReturnIdentification { get; set; }

        /// <summary>
        /// Value
        /// </summary>
        [DataMember(Name = "valor")]
        public string Value { get; set; }

        /// <summary>
        /// Status
        /// </summary>
        [DataMember(Name = "status")]
        public string StatusString { get; set; }

        /// <summary>
        /// Give Back Status
        /// </summary>
        public GiveBackStatusType Status
        {
            get
            {
                // Exact, case-sensitive match on three known values. Any other text, including
                // null, gives Unknown; for example, "devolvido" in lower case maps to Unknown.
                switch (StatusString)
                {
                    case "EM_PROCESSAMENTO":
                        return GiveBackStatusType.Processing;
                    case "DEVOLVIDO":
                        return GiveBackStatusType.Returned;
                    case "NAO_REALIZADO":
                        return GiveBackStatusType.Unrealized;
                    default:
                        return GiveBackStatusType.Unknown;
                }
            }
        }
    }

    /// <summary>
    /// Holds only the refund request time, read from "solicitacao" as a DateTime.
    /// </summary>
    [DataContract]
    public class HorarioStructure
    {
        [DataMember(Name = "solicitacao")]
        public DateTime RequisitionOn { get; set; }
    }
}
