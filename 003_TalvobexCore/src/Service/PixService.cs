/*
 * Runs the Pix side of the terminal against a bank client and uses the pinpad only as a display.
 * Payment asks the bank to create a charge and shows its QR code on the pinpad. Status then polls
 * the bank every three seconds until the charge expires or succeeds, and removes the QR image.
 * Cancel asks the bank to give a payment back. Each public method catches the failures of its bank
 * call, and in Payment also those of the QR display, and returns a report carrying a code from
 * PixPaymentCode, PixStatusCode, PixCancelCode or the pinpad's offline codes instead of throwing.
 * The catch blocks list specific exception types before Exception, which C# requires.
 */
using System;
using System.IO;
using Communication.Sdk.Exceptions;
using Talvobex.Core.Domain.Cancel.Interface;
using Talvobex.Core.Domain.Payment.Interface;
using Talvobex.Core.Domain.Status.Interface;
using Talvobex.Core.Helpers.SmartEnums;
using Talvobex.Core.Service.Interface;
using Talvobex.CrossPlatform;
using Org.BouncyCastle.OpenSsl;
using Pinpad.Sdk;
using Pinpad.Sdk.Commands;
using Pinpad.Sdk.Model;
using Pinpad.Sdk.Model.Exceptions;
using Pinpad.Sdk.PinpadProperties.Refactor.Property;
using Pix.Sdk.Services;
using Pix.Sdk.Domain;
using Pix.Sdk.Report;
using Tms.Sdk.interfaces;
using Talvobex.Core.Transaction.Interfaces;
using Talvobex.Core.Transaction.Reports;

namespace Talvobex.Core.Service
{
    public class PixService : IPixService
    {
        /// <summary>
        /// Delegate type with the shape of a status check: a CheckStatusPixEntry in, a
        /// CheckStatusPixReport out.
        /// </summary>
        public delegate Pix.Sdk.Report.CheckStatusPixReport StatusPixDelegate(Pix.Sdk.Domain.CheckStatusPixEntry entry);

        #region Atributhes

        private readonly IPinpadFacade _pinpadFacade;
        private readonly IActivationReport _merchantInfo;
        /// <summary>
        /// All bank calls go through this client: CreateTransaction, CheckStatus and
        /// GivebackTransaction.
        /// </summary>
        private readonly IBankServiceClient _serviceClient;

        #endregion

        #region Construct

        public PixService(
               IPinpadFacade pinpadFacade,
               IActivationReport merchantInfo,
               IBankServiceClient serviceClient)
        {
            _pinpadFacade = pinpadFacade;
            _merchantInfo = merchantInfo;
            _serviceClient = serviceClient;
        }

        #endregion

        #region Public Methods

        public IReportPartnerPixCancel Cancel(ICancelEntryPix entry)
        {
            CrossPlatformController.Logger.Debug("Initiating 'Cancel' Pix flow.");

            CrossPlatformController.Logger.Debug("Create submission Cancel Pix.");

            CrossPlatformController.Logger.Debug($"Amount: {entry.Amount}.");

            
            ReportPartnerPixCancel reportPartnerPixCancel;

            // The give-back entry copies the account, transaction and amount, and takes the
            // end-to-end id from the caller's EndTwoEnd field. Every exception from
            // GivebackTransaction is caught below and turned into a report built from the caller's
            // entry.
            var giveBackPix = new GiveBackPixEntry()
            {
                AccountId = entry.AccountId,
                TransactionId = entry.TransactionId,
                EndTwoEndIdentification = entry.EndTwoEnd,
                Amount = entry.Amount,
            };

            try
            {
                CrossPlatformController.Logger.Debug("Creating GiveBackPix flow");
                var report = _serviceClient.GivebackTransaction(giveBackPix);
                CrossPlatformController.Logger.Debug("Finishing GiveBackPix flow.");
                reportPartnerPixCancel = new ReportPartnerPixCancel(report);
            }
            catch (HttpStatusCodeException exc)
            {
                // The HTTP status code is mapped straight onto a PixCancelCode value; a code
                // missing from that enumeration gives G999.
                var status = Enumeration<PixCancelCode>.FromValue((int)exc.StatusCode) ?? PixCancelCode.G999;
                CrossPlatformController.Logger.Debug($"Api erro status check. " +
                    $"StatusCode:{status.Value}; Name:{status.Name}; Description:{status.Descripion}");
                reportPartnerPixCancel = new ReportPartnerPixCancel(entry, status.ToString(), status.Descripion);
            }
            catch (InvalidOperationException exc)
            {
                // An InvalidOperationException is logged as an unreadable bank payload and
                // reported with D400. A missing file is logged as a missing certificate and
                // reported with D403.
                CrossPlatformController.Logger.Debug("Error reading the bank payload: " + exc.Message);
                reportPartnerPixCancel = new ReportPartnerPixCancel(entry,
                    PixCancelCode.D400.ToString(), PixCancelCode.D400.Descripion);
            }
            catch (FileNotFoundException exc)
            {
                CrossPlatformController.Logger.Debug("Error file certification not found: " + exc.Message);
                reportPartnerPixCancel = new ReportPartnerPixCancel(entry,
                    PixCancelCode.D403.ToString(), PixCancelCode.D403.Descripion);
            }
            catch (Exception exc)
            {
                // Any other exception from the give-back call is reported as G999.
                CrossPlatformController.Logger.Debug("Internal Error: " + exc.Message);
                reportPartnerPixCancel = new ReportPartnerPixCancel(entry,
                    PixCancelCode.G999.ToString(), PixCancelCode.G999.Descripion);
            }

            CrossPlatformController.Logger.Debug("Finishing 'Cancel' flow.");
            return reportPartnerPixCancel;
        }

        public IReportPartnerPixPayment Payment(IPaymentEntryPix entry)
        {
            CrossPlatformController.Logger.Debug("Initiating 'Payment' Pix flow.");

            CrossPlatformController.Logger.Debug("Adding information company name and partner name flow.");
            // The company and partner names go into the caller's AdditionalInformation, which is
            // the entry the failure reports below are built from, and again into the
            // CreatePixEntry sent to the bank.
            entry.AdditionalInformation.Add("CompanyName", _merchantInfo.CompanyName);
            entry.AdditionalInformation.Add("PartnerName", CrossPlatformController.ConfigurationController.SoftwareHousePartner);

            CrossPlatformController.Logger.Debug("Creating submission transaction.");

            CrossPlatformController.Logger.Debug($"Amount: {entry.Amount}.");

            ReportPartnerPixPayment reportPartner;

            var createPix = new CreatePixEntry
            {
                AccountId = entry.AccountId,
                Amount = entry.Amount,
                PixKey = entry.PixKey,
                Message = entry.PixMessage
            };

            createPix.AddInformation("CompanyName", _merchantInfo.CompanyName);
            createPix.AddInformation("PartnerName", CrossPlatformController.ConfigurationController.SoftwareHousePartner);

            // The pinpad shows this before the bank call, so the message stays up while
            // CreateTransaction blocks.
            _pinpadFacade.Display.ShowMessage("Gerando", "transacao PIX.");

            try
            {
                CrossPlatformController.Logger.Debug("Creating transaction pix flow");
                CreatePixReport report = _serviceClient.CreateTransaction(createPix);
                CrossPlatformController.Logger.Debug("Finishing transaction pix flow.");

                _pinpadFacade.Display.ShowMessage("Carregando", "QrCode.");
                // Keeps only the text between the first and second commas of QrCodeImage; for
                // example, "head,BODY" gives "BODY". A value without a comma throws
                // IndexOutOfRangeException, which the last catch turns into G999.
                string imageString = report.QrCodeImage.Split(',')[1];
                // A failure from here on, while sending or showing the image, still yields a
                // failed report even though CreateTransaction has already returned a charge.
                _pinpadFacade.Display.SendQrCodeAndShowImage(imageString, fileType: FileType.Binary);

                reportPartner = new ReportPartnerPixPayment(report);
            }
            catch (HttpStatusCodeException exc)
            {
                // The HTTP status code is passed to PixPaymentCode.FromCode, and the report takes
                // the code's Name, whereas the other catches use ToString.
                var status = PixPaymentCode.FromCode((int)exc.StatusCode);
                CrossPlatformController.Logger.Debug($"Api erro status check. " +
                    $"StatusCode:{status.Value}; Name:{status.Name}; Description:{status.Descripion}");
                reportPartner = new ReportPartnerPixPayment(entry, status.Name, status.Descripion);
            }
            catch (InvalidOperationException exc)
            {
                CrossPlatformController.Logger.Debug("Error reading the bank payload: " + exc.Message);
                reportPartner = new ReportPartnerPixPayment(entry,
                    PixPaymentCode.G408.ToString(), PixPaymentCode.G408.Descripion);
            }
            catch (FileNotFoundException exc)
            {
                CrossPlatformController.Logger.Debug("Error file certification not found: " + exc.Message);
                reportPartner = new ReportPartnerPixPayment(entry,
                    PixPaymentCode.P403.ToString(), PixPaymentCode.P403.Descripion);
            }
            catch (PemException exc)
            {
                // PemException comes from the BouncyCastle PEM reader and is reported as G601.
                CrossPlatformController.Logger.Debug("Unable to read certification file: " + exc.Message);
                reportPartner = new ReportPartnerPixPayment(entry,
                    PixPaymentCode.G601.ToString(), PixPaymentCode.G601.Descripion);
            }
            catch (InvalidBase64Exception exc)
            {
                // Each of the three pinpad exceptions is mapped through
                // PinpadCodeOffline.FromResponseStatus to an offline code, with the exception's
                // own message as the description.
                CrossPlatformController.Logger.Debug(exc.Message);
                reportPartner = new ReportPartnerPixPayment(entry, PinpadCodeOffline.FromResponseStatus(AbecsResponseStatus.InvalidBase64Exception), exc.Message);
            }
            catch (PinpadFailedOnLoadFileException exc)
            {
                CrossPlatformController.Logger.Debug(exc.Message);
                reportPartner = new ReportPartnerPixPayment(entry, PinpadCodeOffline.FromResponseStatus(AbecsResponseStatus.PinpadFailedOnLoadFileException), exc.Message);
            }
            catch (ImageNotFoundException exc)
            {
                CrossPlatformController.Logger.Debug(exc.Message);
                reportPartner = new ReportPartnerPixPayment(entry, PinpadCodeOffline.FromResponseStatus(AbecsResponseStatus.ImageNotFoundException), exc.Message);
            }
            catch (Exception exc)
            {
                CrossPlatformController.Logger.Debug("Internal Error: " + exc.Message);
                reportPartner = new ReportPartnerPixPayment(entry,
                    PixPaymentCode.G999.ToString(), PixPaymentCode.G999.Descripion);
            }

            // Any unsuccessful report, from whichever catch, also shows a timed failure message on
            // the pinpad.
            if (!reportPartner.WasSuccessfull)
            {
                _pinpadFacade.Display.ShowMessageWithTimer("Falha ao gerar", "o pix");
            }

            CrossPlatformController.Logger.Debug("Finishing 'Payment' flow.");
            return reportPartner;
        }

        public IReportPartnerPixStatus Status(IStatusEntryPix entry)
        {
            // The loop exits only when a report is expired or successful, or when CheckStatus
            // throws. The counter i only numbers the log lines and starts at 0 because of the
            // post-increment.
            CrossPlatformController.Logger.Debug("Initiating 'Status' Pix flow.");

            ReportPartnerPixStatus reportPartner;

            var checkStatus = new CheckStatusPixEntry
            {
                TransactionId = entry.TransactionId,
                AccountId = entry.AccountId,
            };

            // report starts null and is set by the first CheckStatus call, which always runs
            // before any check of it.
            CheckStatusPixReport report = null;
            int i = 0;
            try
            {
                while (true)
                {
                    CrossPlatformController.Logger.Debug($"Pulling checking transaction status, Attempt: {i++}");
                    report = _serviceClient.CheckStatus(checkStatus);

                    CrossPlatformController.Logger.Debug($"Attempt to check completed transaction status. status: {report.Status}");

                    // Expiry is tested together with success here, and on its own before success
                    // after the loop, so a report that is both is shown as expired.
                    if (report.IsExpired || report.WasSuccessful)
                        break;

                    // Waits 3000 ms between calls, so the thread blocks for as long as the
                    // customer takes to pay.
                    System.Threading.Thread.Sleep(3000);
                }

                // Both branches build the same report from the bank's answer and the merchant
                // data; only the pinpad message differs.
                if (report.IsExpired)
                {
                    _pinpadFacade.Display.ShowMessageWithTimer("Pagamento PIX", "Expirado!");
                    reportPartner = new ReportPartnerPixStatus(report, _merchantInfo);
                }
                else
                {
                    _pinpadFacade.Display.ShowMessageWithTimer("Pagamento PIX", "confirmado!");
                    reportPartner = new ReportPartnerPixStatus(report, _merchantInfo);
                }
            }
            catch (HttpStatusCodeException exc)
            {
                // The HTTP status is looked up by value among the PixStatusCode members, and a
                // status with no matching member falls back to G999.
                var status = Enumeration<PixStatusCode>.FromValue((int)exc.StatusCode) ?? PixStatusCode.G999;
                CrossPlatformController.Logger.Debug($"Api erro status check. " +
                    $"StatusCode:{status.Value}; Name:{status.Name}; Description:{status.Descripion}");
                reportPartner = new ReportPartnerPixStatus(entry, status.ToString(), status.Descripion);
            }
            catch (InvalidOperationException exc)
            {
                CrossPlatformController.Logger.Debug("Error reading the bank payload: " + exc.Message);
                reportPartner = new ReportPartnerPixStatus(entry,
                    PixStatusCode.G600.ToString(), PixStatusCode.G600.Descripion);
            }
            catch (FileNotFoundException exc)
            {
                CrossPlatformController.Logger.Debug("Error file certification not found: " + exc.Message);
                reportPartner = new ReportPartnerPixStatus(entry,
                    PixStatusCode.C403.ToString(), PixStatusCode.C403.Descripion);
            }
            catch (Exception)
            {
                CrossPlatformController.Logger.Debug("Api erro status check undefined");
                reportPartner = new ReportPartnerPixStatus(entry,
                    PixStatusCode.G999.ToString(), PixStatusCode.G999.Descripion);
            }

            // The QR image is removed after every outcome, failures included.
            // ImageNotFoundException is only logged, since there may be no image to remove, while
            // any other exception from ExcludeQrCodeImage reaches the caller.
            CrossPlatformController.Logger.Debug("Excluindo imagem QrCode do pinpad.");
            try
            {
                _pinpadFacade.Display.ExcludeQrCodeImage();
            }
            catch (ImageNotFoundException exc)
            {
                CrossPlatformController.Logger.Debug(exc.Message);
            }

            CrossPlatformController.Logger.Debug("Finishing 'Status' flow.");
            return reportPartner;
        }

        #endregion
    }
}
