using PoiReport.Sdk.Domain.Bases;
using PoiReport.Sdk.Domain.Components;
using System;

namespace PoiReport.Sdk.Domain
{
    /// <summary>
    /// Classe de modelo representando um envio de informações de report de pagamento para o servidor de análise de transações
    /// </summary>
    public class PaymentPoiReportEntry : BaseType
    {
        /// <summary>
        /// timestamp de processamento da transação
        /// </summary>
        public DateTime? ProcessingTime { get; set; }

        /// <summary>
        /// timestamp de recebimento da resposta da transação
        /// </summary>
        public DateTime? ReceivedTime { get; set; }

        /// <summary>
        /// ultimo código de status verificado
        /// </summary>
        public string StatusCode { get; set; }

        /// <summary>
        /// valor da transação
        /// </summary>
        public int Amount { get; set; }

        /// <summary>
        /// modo de entrada do cartão
        /// </summary>
        public string EntryMode { get; set; }

        /// <summary>
        /// índice de autoridade da certificação para transações EMV
        /// </summary>
        public string CapkIndex { get; set; }

        /// <summary>
        /// identificador referente a aplicação EMV utilizada
        /// </summary>
        public string AppId { get; set; }

        /// <summary>
        /// bandeira do cartão
        /// </summary>
        public string Brand { get; set; }

        /// <summary>
        /// código de identificação do emissor do cartão (6 dígitos)
        /// </summary>
        public string Bin { get; set; }

        /// <summary>
        /// Identificador de aplicação do cartão EMV
        /// </summary>
        public string Aid { get; set; }

        /// <summary>
        /// tipo de aplicação de pagamento utilizada durante a transação
        /// </summary>
        public string PaymentAppId { get; set; }

        /// <summary>
        /// tipo de pagamento
        /// </summary>
        public PaymentType Type { get; set; }

        /// <summary>
        /// define se o pagamento é através de autorização pré-tarifada
        /// </summary>
        public bool IsPreAuth { get; set; }

        /// <summary>
        /// data de validade da pré-autorização
        /// </summary>
        public DateTime? AuthExpDate { get; set; }

        /// <summary>
        /// indica se a transação utiliza o fluxo de fallback de importação do cartão
        /// </summary>
        public bool IsFallBack { get; set; }

        /// <summary>
        /// tamanho em pixels do QRCode
        /// </summary>
        public int QrCodeSize { get; set; }

        /// <summary>
        /// multiplicador de tamanho do QRCode
        /// </summary>
        public int QrCodeMultiplier { get; set; }

        /// <summary>
        /// código identificador da carteira de pagamento para fluxos de pagamento com carteira
        /// </summary>
        public string Wallet { get; set; }

        /// <summary>
        /// moeda utilizada
        /// </summary>
        public string CardCurrencyCode { get; set; }

        /// <summary>
        /// quantidade de parcelas
        /// </summary>
        public int Installments { get; set; }

        /// <summary>
        /// tipo de parcelamento
        /// </summary>
        public int InstallmentsType { get; set; }

        /// <summary>
        /// dados referente ao DCC
        /// </summary>
        public DCC Dcc { get; set; }

        /// <summary>
        /// tipo de QRCode
        /// </summary>
        public string QrCodeType { get; set; }

        /// <summary>
        /// identificador de QRCode para mais um fluxo caso exista
        /// </summary>
        public string QrCodeId { get; set; }

        /// <summary>
        /// flag extended probe oferecido
        /// </summary>
        public bool IsExtendedProbeOffered { get; set; }

        /// <summary>
        /// tempo gasto para se obter resposta de uma 1ª request do QRCode
        /// </summary>
        public int WaitingTime { get; set; }

        /// <summary>
        /// mensagem de erro para erros reportados com código de erro Q
        /// </summary>
        public string QrCodeErrorDetail { get; set; }

        /// <summary>
        /// Modelo de Sistema de Gerenciamento (gateway e tipo de processamento)
        /// </summary>
        public string FlowType { get; set; } = "AF";
    }
}
