using PoiReport.Sdk.Domain;
using PoiReport.Sdk.Service.Interface;
using PoiReport.Sdk.Specification;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PoiReport.Sdk.Report.Request;

namespace PoiReport.Sdk.Report.Entry
{
    /// <summary>
    /// Input model: identity fields must be non-empty and at least one collection must have an item
    /// before GetRequest succeeds.
    /// </summary>
    public class TransactionPoiReportEntry : BasePoiReport
    {
        

        /// <summary>
        /// Modelo da máquina
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Número de série da máquina
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// Código da estação de POI
        /// </summary>
        public string ZenvaNia { get; set; }

        /// <summary>
        /// Organização
        /// </summary>
        public string Organization { get; set; }

        /// <summary>
        /// Versão do Kernel
        /// </summary>
        public string Kernel { get; set; }

        /// <summary>
        /// Coleção de payments
        /// </summary>
        public ICollection<PaymentPoiReportEntry> Payments { get; set; } = new Collection<PaymentPoiReportEntry>();

        /// <summary>
        /// Coleção de captures
        /// </summary>
        public ICollection<CapturePoiReportEntry> Captures { get; set; } = new Collection<CapturePoiReportEntry>();

        /// <summary>
        /// Coleção de cancelamentos
        /// </summary>
        public ICollection<CancellationPoiReportEntry> Cancellations { get; set; } = new Collection<CancellationPoiReportEntry>();

        /// <summary>
        /// Coleção de reversals
        /// </summary>
        public ICollection<ReversalPoiReportEntry> Reversals { get; set; } = new Collection<ReversalPoiReportEntry>();

        /// <summary>
        /// Obtém o body da request a ser enviada para o webservice
        /// </summary>
        public IPoiReportRequest GetRequest()
        {
            
            /* Validar dados de entrada de acordo com middleware */
            TransactionPoiReportSpecification specification = new TransactionPoiReportSpecification();
            // Throws ArgumentException or ArgumentNullException on invalid data; nothing below
            // runs in that case.
            specification.IsSatisfiedBy(this);

            // Each call builds a new request with a new trace key and report id, so repeated calls
            // are not idempotent.
            return new TransactionPoiReportRequest(this);
        }       
    }
}
