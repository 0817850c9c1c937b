/*
 * Reports a Pix payment's status in one of two modes. Built from a CheckStatusPixReport and a
 * merchant, it derives the code, reason, status, expiry and end-to-end ids from that report. Built
 * from a status entry and a code/reason pair, every property falls back to the stored code and
 * reason or to defaults. The receipt is filled once, at construction.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Pix.Sdk.Report;
using Pix.Sdk.Services.Structure;
using Talvobex.Core.Transaction.Enums;
using Talvobex.Core.Transaction.Interfaces;
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Helpers.SmartEnums;
using Tms.Sdk.interfaces;
using Talvobex.Core.Receipt;
using Pix.Sdk.Services;

namespace Talvobex.Core.Transaction.Reports
{
    /// <summary>
    /// Report partner pix... 
    /// </summary>
    public class ReportPartnerPixStatus : IReportPartnerPixStatus, IReportPartner
    {
        private readonly IStatusEntryPix _entry;

        private readonly IPaperReceiptPix _receipt;

        /// <summary>
        /// Starts as the constructor's code. The ResponseCode getter overwrites it when a report
        /// exists and is successful or expired.
        /// </summary>
        private string _responseCode;

        private string _responseReason;

        private CheckStatusPixReport _statusPixReport { get; }

        /// <summary>
        /// Reused list that the EndTwoEndIdentification getter clears and refills.
        /// </summary>
        private List<string> EndTwoEnds { get; set; }

        /// <summary>
        /// Report partner...
        /// </summary>
        /// <param name="statusPixReport"></param>
        /// <param name="merchant"></param>
        internal ReportPartnerPixStatus(CheckStatusPixReport statusPixReport,
            IActivationReport merchant)
        {
            // The merchant check comes first, so with both arguments missing the "Actvation not
            // found" error is raised.
            if (merchant == null)
                throw new InvalidOperationException($"Actvation not found"); 

            if (statusPixReport == null)
                throw new InvalidOperationException("CheckStatusPixReport not found, check the log");

            // These two assignments must come before the receipt initializer. Its
            // EndTwoEndIdentification.LastOrDefault() call reads the report and this list, and
            // gives null when the report has no Pix entries.
            _statusPixReport = statusPixReport;
            EndTwoEnds = new List<string>();
            // The receipt is a snapshot of the merchant address and identity and of the report's
            // id, amount and creation time at construction. Later reads of the properties do not
            // refresh it.
            _receipt = new PaperReceiptPix()
            { 
                MerchantAddress = merchant.Address.Street,
                MerchantCity = merchant.Address.City,
                MerchantZipCode = merchant.Address.ZipCode,
                MerchantDocument = merchant.IdentityCode,
                MerchantName = merchant.CompanyName,
                EndTwoEndIdentification = EndTwoEndIdentification.LastOrDefault(),
                TransactionId = statusPixReport.TransactionId,
                Amount = statusPixReport.Amount,
                TransactionDateTime = statusPixReport.CreatedIn,
                ZenvaNia = merchant.ZenvaNia
            };
        }

        /// <summary>
        /// Pix report partner status.
        /// </summary>
        /// <param name="entry"></param>
        /// <param name="responseCode"></param>
        /// <param name="responseReason"></param>
        public ReportPartnerPixStatus(IStatusEntryPix entry, string responseCode = "G999", string responseReason = "Unspecified error")
        {
            // Status-entry mode: no report is kept, so TransactionId is null, ExpirationDate is
            // DateTime.MinValue, IsExpired is false, and the receipt is an empty PaperReceiptPix.
            _entry = entry;
            _responseCode = responseCode;
            _responseReason = responseReason;
            _receipt = new PaperReceiptPix(); 
        }

        /// <summary>
        ///  Get Transaction id...
        /// </summary>
        public string TransactionId
        {
            get
            {
                if (_statusPixReport != null)
                    return _statusPixReport.TransactionId;

                return null;
            }
        }

        /// <summary>
        /// Expiration date expira de pix...
        /// </summary>
        public DateTime ExpirationDate
        {
            get
            {
                if (_statusPixReport != null)
                    return _statusPixReport.ExpirationDate;

                return DateTime.MinValue;
            }
        }

        /// <summary>
        ///  Retorna se expirou..
        /// </summary>
        public bool IsExpired
        {
            get
            {
                if (_statusPixReport != null)
                    return _statusPixReport.IsExpired;

                return false;
            }
        }

        /// <summary>
        ///  Response Code...
        ///  EXPIRADO - 207
        ///  RESPOSTA COM SUCESSO - 0000
        /// </summary>
        public string ResponseCode 
        {
            get
            {
                if (_statusPixReport != null)
                {
                    // Success is checked before expiry, so a paid report reports "0000" even if it
                    // is also expired. If neither applies, the previously stored code is returned.
                    if (_statusPixReport.WasSuccessful)
                    {
                        _responseCode = "0000";
                    }
                    else if (_statusPixReport.IsExpired)
                    { 
                        _responseCode = PixStatusCode.FromValue(207).Name;
                    }
                }
                return _responseCode;
            }
        }

        /// <summary>
        ///  Get a descriptions for approaved transaction...
        /// </summary>
        public string ResponseReason
        {
            get
            {
                if (_statusPixReport != null)
                {
                    // Success takes precedence over expiry. With neither, or with no report, the
                    // constructor's reason is returned, which defaults to "Unspecified error".
                    if (_statusPixReport.WasSuccessful)
                    {
                        return "Payment accept";
                    }
                    else if (_statusPixReport.IsExpired)
                    {
                        return PixStatusCode.C207.Descripion;
                    }
                }

                return _responseReason;
            }
        }

        /// <summary>
        ///  Pega se foi pago...
        /// </summary>
        public bool WasSuccessfull
        {
            get
            {
                if (_statusPixReport != null)
                    return _statusPixReport.WasSuccessful;

                return false;
            }
        }

        /// <summary>
        ///  Pega identificacao final...
        /// </summary>
        public List<string> EndTwoEndIdentification
        {
            get
            {
                // The list is rebuilt from the report's Pix entries on every read, one id per
                // entry. With no report or no entries, the list is returned as it stands.
                if (_statusPixReport != null &&
                    _statusPixReport.Pixs.Count > 0)
                {
                    EndTwoEnds.Clear();
                    foreach (var item in _statusPixReport.Pixs)
                    {
                        EndTwoEnds.Add(item.EndTwoEndIdentification);
                    }
                } 

                return EndTwoEnds;
            }
        }

        /// <summary>
        ///  StatusPayment wis...
        /// </summary>
        public StatusPayment StatusPaymentPix
        {
            get
            {
                if (_statusPixReport != null)
                {
                    // With a report, the status is Completed if paid, else Expired if expired,
                    // else Active.
                    if(WasSuccessfull)
                    {
                        return StatusPayment.Completed;
                    }
                    else if(_statusPixReport.IsExpired)
                    {
                        return StatusPayment.Expired;
                    }

                    return StatusPayment.Active;
                }
                else
                {
                    // Without a report, Timeout is chosen when the stored code contains the string
                    // form of PixStatusCode.G408. Any other code, including the default "G999",
                    // gives Active.
                    if(_responseCode.Contains(PixStatusCode.G408.ToString()))
                    {
                        return StatusPayment.Timeout;
                    }
                    else
                    {
                        return StatusPayment.Active;
                    }
                }
            }
        }

        public IPaperReceiptPix Receipt => _receipt;
    }
}
