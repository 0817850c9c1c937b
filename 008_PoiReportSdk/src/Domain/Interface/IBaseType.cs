using PoiReport.Sdk.Domain.Events;
using System;
using System.Collections.Generic;

namespace PoiReport.Sdk.Domain.Interface
{
    /// <summary>
    /// <para>Interface para os tipos base das classes de modelo de report de POI</para>
    /// </summary>
    public interface IBaseType
    {
        /// <summary>
        /// <para>identificador de transação (ATK)</para>
        /// </summary>
        string ATK { get; set; }

        /// <summary>
        /// <para>timestamp de inicio da transação</para>
        /// </summary>
        DateTime? BeginTime { get; set; }

        /// <summary>
        /// <para>timestamp de fim da transação</para>
        /// </summary>
        DateTime? EndTime { get; set; }

        /// <summary>
        /// <para>lista de eventos percorridos</para>
        /// </summary>
        List<Event> Events { get; set; }

        /// <summary>
        /// <para>lista de erros percorridos</para>
        /// </summary>
        List<Error> Errors { get; set; }
    }
}
