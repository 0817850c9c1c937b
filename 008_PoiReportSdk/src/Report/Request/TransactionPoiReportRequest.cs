/*
 * Turns a TransactionPoiReportEntry into the serializable body that is posted to the transactions
 * resource. The constructor stamps one trace key, keeps the entry and runs BuildRequest.
 * BuildRequest chains the Create methods, each of which returns this. Each Create method maps one
 * entry collection into a request collection: it turns DateTime values into epoch longs with
 * ToLinuxEpochLong and enums into text, and copies events and errors into EventStructure and
 * ErrorStructure items. A request collection stays null when its entry collection is empty, so
 * EmitDefaultValue = false lets the serializer omit it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Communication.Sdk.Extensions;
using PoiReport.Sdk.Domain;
using PoiReport.Sdk.Domain.Events;
using PoiReport.Sdk.Report.Entry;
using PoiReport.Sdk.Report.Request.Structure;
using PoiReport.Sdk.Service.Interface;
using Error = PoiReport.Sdk.Domain.Events.Error;

namespace PoiReport.Sdk.Report.Request 
{
    [DataContract]
    public class TransactionPoiReportRequest : BaseTransactionPoiReportRequest, IPoiReportRequest
    {
        /// <summary>
        /// Generated once per request and copied into TraceKey of every item, so all items of one
        /// report share it. For example, two payments and one reversal send the same Guid three
        /// times.
        /// </summary>
        private readonly Guid _traceKey;

        /// <summary>
        /// _traceKey and Entry must be assigned before BuildRequest, because every Create method
        /// reads them. base(entry) only stores the entry and builds nothing.
        /// </summary>
        public TransactionPoiReportRequest(TransactionPoiReportEntry entry) : base(entry)
        {
            _traceKey = Guid.NewGuid();
            Entry = entry;
            // Building happens here, so the request is complete when the constructor returns and
            // GetRequest can hand it straight to the sender.
            BuildRequest();
        }

        /// <summary>
        /// ReportId
        /// </summary>
        [DataMember(Name = "ReportId")]
        public ReportId Report { get ; set ; }

        /// <summary>
        /// TerminalId
        /// </summary>
        [DataMember(Name = "TerminalId")]
        public TerminalId Terminal { get ; set ; }        

        /// <summary>
        /// Collection Reversal - Pode ser nulo (EmitDefaultValue = false)
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ICollection<ReversalPoiReportRequest> Reversals { get; private set; } 

        /// <summary>
        /// Collection Cancellation - Pode ser nulo (EmitDefaultValue = false)
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ICollection<CancellationPoiReportRequest> Cancellations { get; private set; }        

        /// <summary>
        /// Collection Capture - Pode ser nulo (EmitDefaultValue = false)
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ICollection<CapturePoiReportRequest> Captures { get; private set; }

        /// <summary>
        /// Collection Payment - Pode ser nulo (EmitDefaultValue = false)
        /// </summary>
        [DataMember(EmitDefaultValue = false)]
        public ICollection<PaymentPoiReportRequest> Payments { get; private set; }
        
        /// <summary>
        /// Source of every copied value. It is private and marked IgnoreDataMember, so it never
        /// appears in the serialized body.
        /// </summary>
        [IgnoreDataMember]
        private TransactionPoiReportEntry Entry { get; set; }

        /// <summary>
        /// Each call creates a new ReportId, with a new UId and the current UTC time, plus new
        /// collections, replacing anything built before. The order of the chain does not change the
        /// result, since every step writes only its own property.
        /// </summary>
        public void BuildRequest()
        {
            CreateReport()
                .CreateTerminal()
                .CreatePayments()
                .CreateReversals()
                .CreateCaptures()
                .CreateCancellations();            
        }


        private TransactionPoiReportRequest CreatePayments()
        {
            // Testing Count leaves Payments null for an empty entry collection, so no empty array
            // is sent. Otherwise there is one item per entry payment, in enumeration order.
            if (Entry.Payments.Count > 0)
            {
                Payments = new Collection<PaymentPoiReportRequest>();

                foreach (var paymentEntry in Entry.Payments)
                {
                    var paymentRequest = new PaymentPoiReportRequest();

                    // Each timestamp goes out as a long from ToLinuxEpochLong rather than as a
                    // DateTime.
                    paymentRequest.ProcessingTime = paymentEntry.ProcessingTime.ToLinuxEpochLong();
                    paymentRequest.ReceivedTime = paymentEntry.ReceivedTime.ToLinuxEpochLong();
                    paymentRequest.FlowType = paymentEntry.FlowType;
                    paymentRequest.StatusCode = paymentEntry.StatusCode;
                    paymentRequest.Amount = paymentEntry.Amount;
                    paymentRequest.EntryMode = paymentEntry.EntryMode;
                    paymentRequest.CapkIndex = paymentEntry.CapkIndex;
                    paymentRequest.AppId = paymentEntry.AppId;
                    paymentRequest.Brand = paymentEntry.Brand;
                    paymentRequest.Bin = paymentEntry.Bin;
                    paymentRequest.Aid = paymentEntry.Aid;
                    paymentRequest.PaymentAppId = paymentEntry.PaymentAppId;
                    // The payment type is sent as its ToString text, not as a number.
                    paymentRequest.Type = paymentEntry.Type.ToString();
                    paymentRequest.IsPreAuth = paymentEntry.IsPreAuth;
                    paymentRequest.AuthExpDate = paymentEntry.AuthExpDate.ToLinuxEpochLong();
                    // Names differ between the two sides here (IsFallBack to IsFallback,
                    // QrCodeMultiplier to QrCodeMiltiplier, InstallmentsType to InstallmentType),
                    // so a rename on either side must update these lines.
                    paymentRequest.IsFallback = paymentEntry.IsFallBack;
                    paymentRequest.QrCodeSize = paymentEntry.QrCodeSize;
                    paymentRequest.QrCodeMiltiplier = paymentEntry.QrCodeMultiplier;
                    paymentRequest.Wallet = paymentEntry.Wallet;
                    paymentRequest.CardCurrencyCode = paymentEntry.CardCurrencyCode;
                    paymentRequest.Installments = paymentEntry.Installments;
                    paymentRequest.InstallmentType = paymentEntry.InstallmentsType;
                    paymentRequest.Dcc = paymentEntry.Dcc;
                    paymentRequest.QrCodeType = paymentEntry.QrCodeType;
                    paymentRequest.QrCodeId = paymentEntry.QrCodeId;
                    paymentRequest.IsExtendedProbeOffered = paymentEntry.IsExtendedProbeOffered;
                    paymentRequest.WaitingTime = paymentEntry.WaitingTime;
                    paymentRequest.QrCodeErrorDetail = paymentEntry.QrCodeErrorDetail;
                    paymentRequest.TraceKey = _traceKey;
                    paymentRequest.BeginTime = paymentEntry.BeginTime.ToLinuxEpochLong();
                    paymentRequest.EndTime = paymentEntry.EndTime.ToLinuxEpochLong();
                    // Atk comes from the entry's ATK. The entry's ITK has no request field and
                    // instead goes into each event's Data below.
                    paymentRequest.Atk = paymentEntry.ATK;

                    // Each event becomes one EventStructure whose Data carries the parent
                    // payment's ITK, not a value from the event. So a payment with three events
                    // yields three items with the same Data.Itk.
                    foreach (Event baseEvent in paymentEntry.Events)
                    {
                        EventStructure eventStructure = new EventStructure
                        {
                            BeginTime = baseEvent.BeginTime.ToLinuxEpochLong(),
                            EndTime = baseEvent.EndTime.ToLinuxEpochLong(),
                            Type = baseEvent.Type.ToString(),
                            StatusCode = baseEvent.StatusCode,
                            Data = CreateData(paymentEntry.ITK)
                        };
                        paymentRequest.Events.Add(eventStructure);
                    }

                    // Errors map one to one, keeping Code and Detail and converting Time to an
                    // epoch long. With no errors, the empty list from BaseRequest stays empty.
                    foreach (Error baseError in paymentEntry.Errors)
                    {
                         var errorStructure = new ErrorStructure
                        {
                            Time = baseError.Time.ToLinuxEpochLong(),
                            Code = baseError.Code,
                            Detail = baseError.Detail
                        };
                        paymentRequest.Errors.Add(errorStructure);
                    }

                    Payments.Add(paymentRequest);
                }
            }

            return this;
        }

        /// <summary>
        /// Same pattern as CreatePayments for captures. Besides events and errors, only the amount,
        /// cancellation flag, trace key, times and Atk are copied, and Captures stays null when the
        /// entry has none.
        /// </summary>
        private TransactionPoiReportRequest CreateCaptures()
        {
            if (Entry.Captures.Count > 0)
            {
                Captures = new Collection<CapturePoiReportRequest>();

                foreach (var captureEntry in Entry.Captures)
                {
                    var captureRequest = new CapturePoiReportRequest();

                    captureRequest.CapturedAmount = captureEntry.CapturedAmount;
                    captureRequest.IsCancelled = captureEntry.IsCancelled;
                    captureRequest.TraceKey = _traceKey;
                    captureRequest.BeginTime = captureEntry.BeginTime.ToLinuxEpochLong();
                    captureRequest.EndTime = captureEntry.EndTime.ToLinuxEpochLong();
                    captureRequest.Atk = captureEntry.ATK;

                    foreach (Event baseEvent in captureEntry.Events)
                    {
                        var eventStructure = new EventStructure
                        {
                            BeginTime = baseEvent.BeginTime.ToLinuxEpochLong(),
                            EndTime = baseEvent.EndTime.ToLinuxEpochLong(),
                            Type = baseEvent.Type.ToString(),
                            StatusCode = baseEvent.StatusCode,
                            Data = CreateData(captureEntry.ITK)
                        };
                        captureRequest.Events.Add(eventStructure);
                    }

                    foreach (Error baseError in captureEntry.Errors)
                    {
                        var errorStructure = new ErrorStructure
                        {
                            Time = baseError.Time.ToLinuxEpochLong(),
                            Code = baseError.Code,
                            Detail = baseError.Detail
                        };
                        captureRequest.Errors.Add(errorStructure);
                    }

                    Captures.Add(captureRequest);
                }
            }
            return this;
        }

        /// <summary>
        /// Reversals copy Reason in addition to the common trace key, Atk, times, events and
        /// errors. Reversals stays null for an empty entry collection, which keeps it out of the
        /// body.
        /// </summary>
        private TransactionPoiReportRequest CreateReversals()
        {
            if (Entry.Reversals.Count > 0)
            {
                Reversals = new Collection<ReversalPoiReportRequest>();

                foreach (var reversalEntry in Entry.Reversals)
                {
                    var reversalRequest = new ReversalPoiReportRequest();

                    reversalRequest.Atk = reversalEntry.ATK;
                    reversalRequest.Reason = reversalEntry.Reason;
                    reversalRequest.TraceKey = _traceKey;
                    reversalRequest.BeginTime = reversalEntry.BeginTime.ToLinuxEpochLong();
                    reversalRequest.EndTime = reversalEntry.EndTime.ToLinuxEpochLong();

                    foreach (Event baseEvent in reversalEntry.Events)
                    {
                        EventStructure eventStructure = new EventStructure
                        {
                            BeginTime = baseEvent.BeginTime.ToLinuxEpochLong(),
                            EndTime = baseEvent.EndTime.ToLinuxEpochLong(),
                            Type = baseEvent.Type.ToString(),
                            StatusCode = baseEvent.StatusCode,
                            Data = CreateData(reversalEntry.ITK)
                        };

                        reversalRequest.Events.Add(eventStructure);
                        
                    }

                    foreach (Error baseError in reversalEntry.Errors)
                    {
                        var errorStructure = new ErrorStructure
                        {
                            Time = baseError.Time.ToLinuxEpochLong(),
                            Code = baseError.Code,
                            Detail = baseError.Detail
                        };
                        reversalRequest.Errors.Add(errorStructure);
                    }
                    
                    Reversals.Add(reversalRequest);
                }
            }
            return this;
        }

        /// <summary>
        /// Copies only the common fields, events and errors. Because this method is public, calling
        /// it again after construction rebuilds Cancellations from the current entry.
        /// </summary>
        public TransactionPoiReportRequest CreateCancellations()
        {
           
            if (Entry.Cancellations.Count > 0)
            {
                Cancellations = new Collection<CancellationPoiReportRequest>();

                foreach (var cancellationEntry in Entry.Cancellations)
                {
                    var cancellationRequest = new CancellationPoiReportRequest();

                    cancellationRequest.TraceKey = _traceKey;
                    cancellationRequest.Atk = cancellationEntry.ATK;
                    cancellationRequest.BeginTime = cancellationEntry.BeginTime.ToLinuxEpochLong();
                    cancellationRequest.EndTime = cancellationEntry.EndTime.ToLinuxEpochLong();

                    foreach (Event baseEvent in cancellationEntry.Events)
                    {
                        EventStructure eventStructure = new EventStructure
                        {
                            BeginTime = baseEvent.BeginTime.ToLinuxEpochLong(),
                            EndTime = baseEvent.EndTime.ToLinuxEpochLong(),
                            Type = baseEvent.Type.ToString(),
                            StatusCode = baseEvent.StatusCode,
                            Data = CreateData(cancellationEntry.ITK)
                        };
                        cancellationRequest.Events.Add(eventStructure);
                    }

                    foreach (Error baseError in cancellationEntry.Errors)
                    {
                        var errorStructure = new ErrorStructure
                        {
                            Time = baseError.Time.ToLinuxEpochLong(),
                            Code = baseError.Code,
                            Detail = baseError.Detail
                        };
                        cancellationRequest.Errors.Add(errorStructure);
                    }

                    Cancellations.Add(cancellationRequest);

                }
            }
            
            return this;
        }

        /// <summary>
        /// Always creates a TerminalId, even if entry values are empty. When the request comes
        /// through GetRequest, the specification has already rejected empty identity fields.
        /// Kernel's setter is internal on TerminalId, and this class can use it.
        /// </summary>
        private TransactionPoiReportRequest CreateTerminal()
        {
            Terminal = new TerminalId();
            Terminal.Model = Entry.Model;
            Terminal.Organization = Entry.Organization;
            Terminal.SerialNumber = Entry.SerialNumber;
            Terminal.ZenvaNia = Entry.ZenvaNia;
            Terminal.Kernel = Entry.Kernel;

            return this;
        }

        private TransactionPoiReportRequest CreateReport()
        {
            // ReportId's constructor supplies a fresh UId and the current UTC time, so each built
            // request gets its own report identity.
            Report = new ReportId();
            return this;
        }

        /// <summary>
        /// Wraps an entry's ITK in the Data object attached to each of its events. A null ITK
        /// passes through as a null Itk.
        /// </summary>
        private DataEventStructure CreateData(string itk)
        {
            DataEventStructure dataEvent = new DataEventStructure();
            dataEvent.Itk = itk;
            return dataEvent;
        }
    }
}
