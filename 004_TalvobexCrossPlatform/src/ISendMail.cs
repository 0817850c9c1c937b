using System.Net;

namespace Talvobex.CrossPlatform
{
    /// <summary>
    /// A single outgoing message, configured through its properties and sent with Send.
    /// </summary>
    public interface ISendMail
    {
        string URL { get; set; }

        int Port { get; set; }

        /// <summary>
        /// Credentials for the SMTP server at URL and Port.
        /// </summary>
        System.Net.NetworkCredential Credentials { get; set; }

        bool EnableSsl { get; set; }

        string FromEmail { get; set; }

        string ToEmail { get; set; }

        /// <summary>
        /// Utilizado para star o email com um assunto pre definido
        /// </summary>
        string Subject { get; set; }

        bool IsBodyHtml { get; set; }

        /// <summary>
        /// Utilizado para star o email com uma pre definição de texto do email que sera enviado
        /// </summary>
        string Body { get; set; }

        /// <summary>
        /// Utilizado para realizar o envio do email com o body padrão na variável Body
        /// </summary>
        void Send();
    }
}
