/*
 * Holds the settings for one SMTP message and sends it synchronously through SmtpClient.
 */
using System.Net;
using System.Net.Mail;
using Talvobex.CrossPlatform;

namespace Talvobex.Platform.Desktop
{
    public class DesktopSendMail : ISendMail
    {
        public string URL { get; set; }

        public int Port { get; set; }

        public NetworkCredential Credentials { get; set; }

        public bool EnableSsl { get; set; }

        public string FromEmail { get; set; }

        public string ToEmail { get; set; }

        public string Subject { get; set; }

        public bool IsBodyHtml { get; set; }

        public string Body { get; set; }

        /// <summary>
        /// A new client and message are built on each call and disposed when it returns. ToEmail is
        /// added as a single recipient, and FromEmail must be a valid address or MailAddress
        /// throws. SMTP failures reach the caller.
        /// </summary>
        public void Send()
        {
            using SmtpClient client = new SmtpClient(URL, Port);
            client.Credentials = Credentials;
            client.EnableSsl = EnableSsl;
           
            using MailMessage mailMessage = new MailMessage();
            mailMessage.From = new MailAddress(FromEmail);
            mailMessage.To.Add(ToEmail);
            mailMessage.Subject = Subject;
            mailMessage.IsBodyHtml = IsBodyHtml;
            mailMessage.Body = Body;
            client.Send(mailMessage);
        }
    }
}
