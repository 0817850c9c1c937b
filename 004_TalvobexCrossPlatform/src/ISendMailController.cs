namespace Talvobex.CrossPlatform
{
    /// <summary>
    /// Creates mail objects and sends report mails.
    /// </summary>
    public interface ISendMailController
    {
        ISendMail CreateNewMail();

        /// <summary>
        /// Envio de email de report, utiliza mapeamento assincrono, automatico e sem retorno
        /// </summary>
        /// <param name="Subject">Texto que será utilizado no assunto</param>
        /// <param name="Body">Texto que será utilizado no corpo do email</param>
        void SendReportMail(string Subject, string Body);

        /// <summary>
        /// Método utilizado para realizar o envio do email junto com uma nova thread (diferente do método SendReportMail) *Recomendado para utiliza-lo
        /// </summary>
        /// <param name="Subject">Texto que será utilizado no assunto</param>
        /// <param name="Body">Texto que será utilizado no corpo do email</param>
        void SendReportMailThreaded(string Subject, string Body);
    }
}
