// Stand-in for the pinpad maker's library: the data types, enums and exceptions that the project
// calls. The simulated device itself is in Device.cs.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Model;
using Pinpad.Sdk.Model.TypeCode;
using Pinpad.Sdk.PinpadProperties;

namespace Pinpad.Sdk.Model
{
    public enum TransactionType
    {
        Undefined = 0, NotDefined = 0, NOT_DEFINED = 0, UNSPECIFIED = 0,
        Credit = 1, CREDIT = 1,
        Debit = 2, DEBIT = 2
    }

    public enum CardType
    {
        Undefined = 0,
        Emv = 1, EMV = 1, WITHCONTACT = 1,
        MagneticStripe = 2, MAGNETIC_STRIP = 2,
        CONTACTLESS = 3
    }

    public enum DisplayPaddingType
    {
        Left = 0, LEFT = 0,
        Center = 1, CENTER = 1,
        Right = 2, RIGHT = 2
    }

    /// <summary>Outcome of the last pinpad operation; the numbers are those of the pinpad.</summary>
    public enum ResponseStatus
    {
        Ok = 0, Success = 0,
        Fail = 1,
        ErrorArgument = 2,
        ErrorBadParameter = 3,
        ErrorCantDelete = 4,
        InvalidData = 5,
        DataNotFound = 6,
        TableNotFound = 7,
        InvalidTable = 8,
        ErrorReadCard = 9,
        InvalidCard = 10,
        NoPIN = 11,
        Timeout = 12,
        UserCancelled = 13, Cancelled = 13,
        Aborted = 14,
        ErrorCardblocked = 68
    }

    public enum PinpadKeyCode { Undefined, Key1, Enter }

    public enum PrinterAlignmentCode { Left, Center, Right }

    public enum PrinterFontSize { Tiny, Small, Medium }

    /// <summary>What the pinpad read from a card.</summary>
    public class CardEntry
    {
        public string PrimaryAccountNumber { get; set; }
        public int? PrimaryAccountNumberSequenceNumber { get; set; }
        public string Track1 { get; set; }
        public string Track2 { get; set; }
        public string Track3 { get; set; }
        public DateTime ExpirationDate { get; set; }
        public int BrandId { get; set; }
        public string BrandName { get; set; }
        public string CardholderName { get; set; }
        public string SecurityCode { get; set; }
        public CardType Type { get; set; }
        public CardType ReadingMode { get; set; }
        public string ApplicationId { get; set; }
        public string ApplicationCryptogram { get; set; }
        public bool NeedsPassword { get; set; }
        public bool IsFallback { get; set; }
        public bool IsVoucher { get; set; }
        public bool IsCardBrandFull { get; set; }
        public bool IsTicket { get; set; }
        public string RecIdx { get; set; }
        public string ProductBrand { get; set; }
        public string CapkIdx { get; set; }
    }

    public interface IPin
    {
        string ApplicationCryptogram { get; }
        bool NeedsPassword { get; }
        string EmvData { get; }
        string PinBlock { get; }
        string KeySerialNumber { get; }
    }

    public class Pin : IPin
    {
        public string ApplicationCryptogram { get; set; }
        public bool NeedsPassword { get; set; }
        public string EmvData { get; set; }
        public string PinBlock { get; set; }
        public string KeySerialNumber { get; set; }
    }

    public class PinpadBinRange
    {
        public int TefBrandId { get; set; }
        public decimal DataSetVersion { get; set; }
        public decimal InitialRange { get; set; }
        public decimal FinalRange { get; set; }
    }

    public class PinpadCardBrand
    {
        public int Id { get; set; }
        public string Description { get; set; }
        public TransactionType BrandType { get; set; }
        public bool IsCardBrandFull { get; set; }
        public bool IsVoucher { get; set; }
        public bool IsPat { get; set; }
        public Collection<PinpadBinRange> Ranges { get; set; } = new Collection<PinpadBinRange>();

        public string ToCSV() => $"{Id},{Description},{BrandType}";

        /// <summary>Whether a PAN falls in one of the brand's BIN ranges (compared on as many digits as the range has).</summary>
        internal bool Covers(string pan) => Ranges.Any(r =>
        {
            var digits = Math.Max(r.InitialRange.ToString("0").Length, r.FinalRange.ToString("0").Length);
            if (pan.Length < digits) return false;
            var prefix = decimal.Parse(pan.Substring(0, digits));
            return prefix >= r.InitialRange && prefix <= r.FinalRange;
        });
    }

    /// <summary>BER-TLV strings in hexadecimal, as the pinpad exchanges EMV data.</summary>
    public static class EmvTag
    {
        internal static IEnumerable<(string tag, string tlv, string value)> Parse(string tlv)
        {
            int i = 0;
            while (tlv != null && i + 4 <= tlv.Length)
            {
                int start = i;
                int tagLength = (Convert.ToByte(tlv.Substring(i, 2), 16) & 0x1F) == 0x1F ? 4 : 2;
                string tag = tlv.Substring(i, tagLength);
                i += tagLength;
                int length = Convert.ToByte(tlv.Substring(i, 2), 16);
                i += 2;
                if (length == 0x81)
                {
                    length = Convert.ToByte(tlv.Substring(i, 2), 16);
                    i += 2;
                }
                string value = tlv.Substring(i, Math.Min(length * 2, tlv.Length - i));
                i += length * 2;
                yield return (tag, tlv.Substring(start, i - start), value);
            }
        }

        internal static string Build(string tag, string value)
        {
            int length = value.Length / 2;
            return tag + (length > 127 ? "81" : "") + length.ToString("X2") + value;
        }

        /// <summary>The value of the first of the tags found, or with all set every matching TLV whole.</summary>
        public static string GetValueInTlvByTag(string[] tags, string tlv, bool all = false)
        {
            var found = Parse(tlv).Where(t => tags.Contains(t.tag)).ToList();
            if (all)
                return string.Concat(found.Select(t => t.tlv));
            return found.Select(t => t.value).FirstOrDefault();
        }

        public static string RemoveEmptyTag(string emvData) =>
            string.Concat(Parse(emvData).Where(t => t.value.Length > 0).Select(t => t.tlv));
    }

    public static class ExtendTag
    {
        public static string TagToString(EmvTagCode tag) => ((int)tag).ToString("X2");
    }
}

namespace Pinpad.Sdk.Model.TypeCode
{
    public enum CardDecisionStatus { Default, AAC, DeniedByCard, InvalidResponse }

    public enum EmvTagCode { IssuerScript1 = 0x71, IssuerScript2 = 0x72 }
}

namespace Pinpad.Sdk.Model.Exceptions
{
    public class PinpadAttemptsLimitException : Exception
    {
        public PinpadAttemptsLimitException() : base("Attempts limit reached.") { }
    }

    public class PinpadNotFoundException : Exception
    {
        public PinpadNotFoundException(Exception innerException, string pinpadPortName = null)
            : base("None pinpad found.", innerException)
        {
            PinpadPortName = pinpadPortName;
        }

        public string ResponseCode => "N404";
        public string PinpadPortName { get; }
    }

    public class CardHasChipException : Exception
    {
        public string ResponseCode => "N070";
        public CardHasChipException() : base("The card has a chip: insert it.") { }
    }

    public class ExpiredCardException : Exception
    {
        public ExpiredCardException(DateTime expiredDate) : base("Expired card.") { ExpiredDate = expiredDate; }
        public string ResponseCode => "N054";
        public DateTime ExpiredDate { get; }
    }

    public class ImageNotFoundException : Exception
    {
        public ImageNotFoundException() : base("No image loaded on the pinpad.") { }
    }

    public class InvalidBase64Exception : Exception
    {
        public InvalidBase64Exception(Exception inner) : base("The image is not valid base64.", inner) { }
    }

    public class PinpadFailedOnLoadFileException : Exception
    {
        public PinpadFailedOnLoadFileException() : base("The pinpad failed to load the file.") { }
    }
}

namespace Pinpad.Sdk.Exceptions
{
    public class CardDecisionException : Exception
    {
        public CardDecisionException(CardDecisionStatus status, string emvData) : base($"Card decision: {status}.")
        {
            CardDecisionStatus = status;
            EmvData = emvData;
        }

        public CardDecisionStatus CardDecisionStatus { get; }
        public string EmvData { get; }
    }

    public class FinishCardException : Exception
    {
        public FinishCardException(ResponseStatus statusError, string emvData) : base($"Finish card failed: {statusError}.")
        {
            StatusError = statusError;
            EmvData = emvData;
        }

        public ResponseStatus StatusError { get; }
        public string EmvData { get; }
    }

    public class InvalidTableException : Exception
    {
        public InvalidTableException(string message) : base(message) { }
    }

    public class OfflineTransactionDeniedException : Exception
    {
        public OfflineTransactionDeniedException(string message) : base(message) { }
    }

    public class PinpadDisconnectedException : Exception
    {
        public PinpadDisconnectedException(string connectionName) : base($"Pinpad '{connectionName}' is not connected.") { }
    }

    public class PropertyParseException : Exception
    {
        public PropertyParseException(string message) : base(message) { }
        public string CommandString { get; set; }
        public string PropertyName { get; set; }
        public string PropertyString { get; set; }
    }
}

namespace Pinpad.Sdk.Commands
{
    public enum AbecsResponseStatus
    {
        Ok, None, Aborted, FunctionNotSupported, NoPinpad,
        InvalidBase64Exception, PinpadFailedOnLoadFileException, ImageNotFoundException,
        ST_ERRPKTSEC, ST_INVCALL, ST_INVPARM, ST_TIMEOUT, ST_CANCEL, ST_MANDAT, ST_TABVERDIF, ST_TABERR, ST_INTERR,
        ST_MCDATAERR, ST_ERRKEY, ST_NOCARD, ST_PINBUSY, ST_RSPOVRFL, ST_ERRCRYPT, ST_DUMBCARD, ST_ERRCARD,
        ST_CARDINVALIDAT, ST_CARDPROBLEMS, ST_CARDINVDATA, ST_CARDAPPNAV, ST_CARDAPPNAUT, ST_ERRFALLBACK,
        ST_INVAMOUNT, ST_ERRMAXAID, ST_CARDBLOCKED, ST_CTLSSMULTIPLE, ST_CTLSSCOMMERR, ST_CTLSSINVALIDAT,
        ST_CTLSSPROBLEMS, ST_CTLSSAPPNAV, ST_CTLSSAPPNAUT, ST_CTLSEXTCVM, ST_CTLSIFCHG, ST_MFNFOUND,
        ST_MFERRFMT, ST_MFERR, ST_UNDEFINED
    }

    public enum AcquirerCommunicationStatus { Undefined, Approved, VoiceAuthorization, Denied }

    /// <summary>A value that may not have been set yet.</summary>
    public class PinpadProperty<T>
    {
        private T value;
        public bool HasValue { get; private set; }
        public T Value
        {
            get => value;
            set { this.value = value; HasValue = value != null; }
        }
    }

    /// <summary>The pinpad's answer to one command.</summary>
    public interface IBaseResponse
    {
        PinpadProperty<AbecsResponseStatus> RSP_STAT { get; }
        string GetCommandString();
    }

    internal sealed class CommandResponse : IBaseResponse
    {
        private readonly string command;
        public CommandResponse(string command, AbecsResponseStatus status)
        {
            this.command = command;
            RSP_STAT.Value = status;
        }
        public PinpadProperty<AbecsResponseStatus> RSP_STAT { get; } = new PinpadProperty<AbecsResponseStatus>();
        public string GetCommandString() => $"{command}{(int)RSP_STAT.Value:000}";
    }
}

namespace Pinpad.Sdk.PinpadProperties
{
    public class HexadecimalData
    {
        public HexadecimalData(string hex) { Data = Convert.FromHexString(hex ?? ""); }
        public byte[] Data { get; }
    }
}

namespace Pinpad.Sdk.PinpadProperties.Refactor.Property
{
    public enum FileType { Binary }
}

namespace Pinpad.Sdk
{
    public static class HexadecimalController
    {
        public static string FromBytes(byte[] data) => data == null ? null : Convert.ToHexString(data);
    }

    /// <summary>One record of an EMV table loaded into the pinpad.</summary>
    public abstract class BaseTable
    {
        public PinpadProperty<int?> TAB_ACQ { get; } = new PinpadProperty<int?>();
        public PinpadProperty<string> TAB_RECIDX { get; } = new PinpadProperty<string>();
    }

    /// <summary>A certification authority public key.</summary>
    public class CapkTable : BaseTable
    {
        public PinpadProperty<HexadecimalData> T2_RID { get; } = new PinpadProperty<HexadecimalData>();
        public PinpadProperty<HexadecimalData> T2_CAPKIDX { get; } = new PinpadProperty<HexadecimalData>();
        public PinpadProperty<HexadecimalData> T2_EXP { get; } = new PinpadProperty<HexadecimalData>();
        public PinpadProperty<HexadecimalData> T2_MOD { get; } = new PinpadProperty<HexadecimalData>();
        public PinpadProperty<bool?> T2_CHKSTAT { get; } = new PinpadProperty<bool?>();
        public PinpadProperty<HexadecimalData> T2_CHECKSUM { get; } = new PinpadProperty<HexadecimalData>();
    }

    /// <summary>An EMV application the pinpad accepts, with the card brand it belongs to.</summary>
    public class AidTable : BaseTable
    {
        public PinpadProperty<HexadecimalData> T1_AID { get; } = new PinpadProperty<HexadecimalData>();
        public PinpadProperty<string> T1_LABEL { get; } = new PinpadProperty<string>();
        public PinpadProperty<int?> T1_BRANDID { get; } = new PinpadProperty<int?>();
    }

    /// <summary>What the host answered, handed to the card to finish a chip transaction.</summary>
    public class IssuerEmvDataEntry
    {
        public string AuthorizationResponseCode { get; set; }
        public AcquirerCommunicationStatus AuthorizationStatus { get; set; }
        public string IssuerRelatedData { get; set; }
        public string TagsEmvData { get; set; }
    }
}
