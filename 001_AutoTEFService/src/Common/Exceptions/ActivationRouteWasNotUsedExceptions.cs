/*
 * Thrown when an operation runs before activation; it carries response code G002 alongside its
 * message.
 */
using System;

namespace AutoTEF.Service.Common.Exceptions
{
    public class ActivationRouteWasNotUsedExceptions : Exception
    {
        public string ResponseCode = "G002";

        public ActivationRouteWasNotUsedExceptions() : base("First use the activation route")
        {

        }

    }
}
