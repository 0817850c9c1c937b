/*
 * Builds preconfigured mail objects and sends error reports whose body gets the caller's stack
 * frames and an environment summary appended. The two-argument overloads capture the calling
 * assembly and stack before handing off. The threaded variant does the sending on a new thread.
 */
using System.Net;
using System.Text;
using System.Threading;
using Talvobex.CrossPlatform;
using System.Reflection;
using System.Diagnostics;
using System;

namespace Talvobex.Platform.Desktop
{
    public class DesktopSendMailController : ISendMailController
    {
        /// <summary>
        /// Returns a DesktopSendMail with server, port, TLS, credentials and sender filled in;
        /// recipient, subject and body are left to the caller.
        /// </summary>
        public ISendMail CreateNewMail()
        {
			var newMail = new DesktopSendMail
			{
				URL = "smtp.office365.com",
				Port = 587,

				Credentials = new NetworkCredential("noreply@mailer.example", "*"),
				EnableSsl = true,

				FromEmail = "noreply@mailer.example"
			};

			return newMail;
        }

        private string GetDefaultEnvironmentDetails(string assemblyInfo)
        {
            StringBuilder info = new StringBuilder();
            info.AppendLine("Environment Details:");

            info.Append("Operational System: ");
            info.AppendLine(System.Environment.OSVersion.ToString());

            info.Append("Assembly info: ");
            info.AppendLine(assemblyInfo);

            return info.ToString();
        }

        /// <summary>
        /// StackTrace(1, true) skips this method's own frame, and level skips that many more. With
        /// level 1 from SendReportMail, the report starts at the frame that called SendReportMail.
        /// </summary>
        private string GetStackDetails(int level)
        {
            var stackFrames = new StackTrace(1, true).GetFrames();
            StringBuilder stackTraceSb = new StringBuilder();
            stackTraceSb.AppendLine("StackTrace: ");
            for (var i = level; i < stackFrames.Length; ++i)
            {
                stackTraceSb.Append(stackFrames[i].ToString());
            }

            return stackTraceSb.ToString();
        }

        public void SendReportMail(string subject, string body)
        {
            var assemblyInfo = Assembly.GetCallingAssembly().ToString();
            var stackDetails = GetStackDetails(1);
            SendReportMail(subject, body, assemblyInfo, stackDetails);
        }

        public void SendReportMail(string subject, string body, string assemblyInfo, string stackDetails)
        {
            if (stackDetails != null)
            {
                body += "\n\n" + stackDetails;
            }

            try
            {
                // Goes through the controller registered on CrossPlatformController, not through
                // this instance. Any failure while building or sending is swallowed, so reporting
                // never throws.
                ISendMail sendMail = CrossPlatformController.SendMailController.CreateNewMail();
                sendMail.ToEmail = "reports@mailer.example";
                sendMail.Subject = subject;
                sendMail.Body = body + "\n\n" + GetDefaultEnvironmentDetails(assemblyInfo);
                sendMail.Send();
            }
            catch
            {
            }
        }

        public void SendReportMailThreaded(string subject, string body)
        {
            var assemblyInfo = Assembly.GetCallingAssembly().ToString();
            var stackDetails = GetStackDetails(1);
            // Assembly and stack are captured before the thread starts, because on the new thread
            // they would describe that thread instead of the caller.
            new Thread(() => SendReportMail(subject, body, assemblyInfo, stackDetails)).Start();
        }
    }
}
