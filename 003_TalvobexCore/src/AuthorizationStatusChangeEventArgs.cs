/*
 * Event arguments that pair an authorization status with a text message.
 */
using Talvobex.Core.Transaction.Reports.TypeCode;
using System;

namespace Talvobex.Core
{
    public class AuthorizationStatusChangeEventArgs : EventArgs
    {
        public AuthorizationStatus AuthorizationStatus;
        public string Message;
    }
}
