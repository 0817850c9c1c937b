using System;

namespace Talvobex.CrossPlatform.TypeCode
{
    /// <summary>
    /// MessageBox Results
    /// </summary>
    public enum IMessageBoxResult
    {
        /// <summary>
        /// Undefined Result
        /// </summary>
        Undefined,
        /// <summary>
        /// Abort Result
        /// </summary>
        Abort,
        /// <summary>
        /// Cancel Result
        /// </summary>
        Cancel,
        /// <summary>
        /// Ignore Result
        /// </summary>
        Ignore,
        /// <summary>
        /// No Result
        /// </summary>
        No,
        /// <summary>
        /// No value was return
        /// </summary>
        None,
        /// <summary>
        /// Ok Result
        /// </summary>
        OK,
        /// <summary>
        /// Retry Result
        /// </summary>
        Retry,
        /// <summary>
        /// Yes Result
        /// </summary>
        Yes
    }
}
