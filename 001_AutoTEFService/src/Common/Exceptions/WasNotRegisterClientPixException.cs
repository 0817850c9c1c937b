using AutoTEF.Service.Common.Filters;
using System;

namespace AutoTEF.Service.Common.Exceptions
{
    /// <summary>
    /// This exception will be thrown cause the data client pix is not avaliable
    /// </summary>
    public class WasNotRegisterClientPixException : Exception
    {
        /// <summary>
        /// HasPixActionFilterAttribute throws this when the Pix client id or certification path is
        /// empty.
        /// </summary>
        public WasNotRegisterClientPixException() : 
            base("Contact us to register the application and enable the pix payment method.")
        {

        }
    }
}
