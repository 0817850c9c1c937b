/*
 * Payment item of a report, filled field by field from one payment entry by CreatePayments. Every
 * time value is an epoch long produced by ToLinuxEpochLong, and Type holds the text of the entry's
 * enum. The trace key, Atk, events and errors come from BaseRequest.
 */
using PoiReport.Sdk.Domain.Components;
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request
{
    [DataContract]
    public class PaymentPoiReportRequest : BaseRequest
    {
        
        [DataMember]
        public long ProcessingTime { get; set; }

        [DataMember]
        public long ReceivedTime { get; set; }

        [DataMember]
        public string FlowType { get; set; }

        [DataMember]
        public string StatusCode { get; set; }

        [DataMember]
        public long Amount { get; set; }

        [DataMember]
        public string EntryMode { get; set; }

        [DataMember]
        public string CapkIndex { get; set; }
        
        [DataMember]
        public string AppId { get; set; }

        [DataMember]
        public string Brand { get; set; }

        [DataMember]
        public string Bin { get; set; }

        [DataMember]
        public string Aid { get; set; }

        [DataMember]
        public string PaymentAppId { get; set; }

        [DataMember]
        public string Type { get; set; }

        [DataMember]
        public bool IsPreAuth { get; set; }

        /// <summary>
        /// Expiry date of the authorization, carried as an epoch long like the other dates rather
        /// than as a DateTime.
        /// </summary>
        [DataMember]
        public long AuthExpDate { get; set; }

        [DataMember]
        public bool IsFallback { get; set; }

        [DataMember]
        public int QrCodeSize { get; set; }

        /// <summary>
        /// Serialized under the property name exactly as spelled here, although CreatePayments
        /// fills it from the entry's QrCodeMultiplier.
        /// </summary>
        [DataMember]
        public int QrCodeMiltiplier { get; set; }

        /// <summary>
        /// With EmitDefaultValue = false, the serializer may skip this member when it is null, so
        /// receivers must accept its absence.
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public string Wallet { get; set; }

        [DataMember]
        public string CardCurrencyCode { get; set; }

        [DataMember]
        public int Installments { get; set; }

        [DataMember]
        public int InstallmentType { get; set; }

        /// <summary>
        /// Serialized as DCC rather than Dcc, and assigned straight from the payment entry's Dcc.
        /// </summary>
        [DataMember(Name = "DCC")]
        public DCC Dcc { get; set; }

        [DataMember]
        public string QrCodeType { get; set; }
        
        [DataMember]
        public string QrCodeId { get; set; }

        [DataMember]
        public bool IsExtendedProbeOffered { get; set; }

        [DataMember]
        public int WaitingTime { get; set; }

        [DataMember]
        public string QrCodeErrorDetail { get; set; }

        [DataMember]
        public long BeginTime { get; set; }

        [DataMember]
        public long EndTime { get; set; }
    }
}
