/*
 * One split rule of a payment: recipient, amount, split type, liability and two fee flags, each
 * under its abbreviated XML element.
 */
using System.Xml.Serialization;

namespace Poi.Sdk.Common.Tag
{
    public sealed class SplitPayments
    {
        /// <summary>
        /// Argument order differs from property order: partialAmount lands in Amount, and
        /// chargeRemainderFee comes before chargeProcessingFee.
        /// </summary>
        public SplitPayments(string recipientIdentification, int partialAmount, SplitType splitType, bool liable, bool chargeRemainderFee, bool chargeProcessingFee)
        {
            RecipientIdentification = recipientIdentification;
            Amount = partialAmount;
            SplitType = splitType;
            Liable = liable;
            ChargeRemainderFee = chargeRemainderFee;
            ChargeProcessingFee = chargeProcessingFee;
        }

        /// <summary>
        /// XmlSerializer needs this parameterless constructor to read the element back.
        /// </summary>
        public SplitPayments() { }

        [XmlElement(ElementName = "Amt")]
        public int Amount { get; set; }

        [XmlElement(ElementName = "SpltTp")]
        public SplitType SplitType { get; set; }

        [XmlElement(ElementName = "RcptId")]
        public string RecipientIdentification { get; set; }

        [XmlElement(ElementName = "Libl")]
        public bool Liable { get; set; }

        [XmlElement("ChrgPrcsgFee")]
        public bool ChargeProcessingFee { get; set; }
        
        /// <summary>
        /// With no Specified switch, both fee flags and Liable are always written, false included.
        /// </summary>
        [XmlElement("ChrgRmndFee")]
        public bool ChargeRemainderFee { get; set; }
    }
}
