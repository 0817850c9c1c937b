using PoiReport.Sdk.Service.Interface;
using System;

namespace PoiReport.Sdk.Domain.Interface
{
    /// <summary>
    /// <para>interface para a classe de modelo de erro para endpoints</para>
    /// </summary>
    public interface IError : IBaseModel
    {
        /// <summary>
        /// <para>timestamper do erro</para>
        /// </summary>
        DateTime? Time { get; set; }

        /// <summary>
        /// <para>código do erro</para>
        /// </summary>
        string Code { get; set; }

        /// <summary>
        /// <para>corpo do erro</para>
        /// </summary>
        string Detail { get; set; }
    }
}
