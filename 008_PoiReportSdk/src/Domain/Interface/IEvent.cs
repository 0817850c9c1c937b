using PoiReport.Sdk.Domain.Components;
using System;

namespace PoiReport.Sdk.Domain.Interface
{
    /// <summary>
    /// <para>Interface dos eventos de uma transação do POI</para>
    /// </summary>
    public interface IEvent : IBaseModel
    {
        /// <summary>
        /// <para>Tipo do evento</para>
        /// </summary>
        EventType Type { get; set; }

        /// <summary>
        /// <para>Código de status da transação</para>
        /// </summary>
        string StatusCode { get; set; }

        /// <summary>
        /// <para>Timestamp referente ao inicio do evento</para>
        /// </summary>
        DateTime? BeginTime { get; set; }

        /// <summary>
        /// <para>Timestamp referente ao fim do evento</para>
        /// </summary>
        DateTime? EndTime { get; set; }
    }
}
