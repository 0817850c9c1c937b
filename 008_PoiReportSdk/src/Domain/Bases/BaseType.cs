using PoiReport.Sdk.Domain.Events;
using PoiReport.Sdk.Domain.Interface;
using System;
using System.Collections.Generic;

namespace PoiReport.Sdk.Domain.Bases
{
    /// <summary>
    /// <para>classe de modelo representando os dados base de uma transação</para>
    /// </summary>
    public class BaseType : IBaseType
    {
        /// <summary>
        /// construtor do modelo base de dados de report de uma transação
        /// </summary>
        public BaseType()
        {
            // BeginTime is stamped with local DateTime.Now when the entry is built, unlike error
            // times, which use UtcNow, so the two are not directly comparable across time zones.
            // Events and Errors start as empty lists, so callers can Add without a null check
            // unless a setter replaces them.
            this.BeginTime = DateTime.Now;
        }

        /// <summary>
        /// <para>identificador de transação (ATK)</para>
        /// </summary>
        public string ATK { get; set; }


        /// <summary>
        /// <para>identificador de transação (ITK)</para>
        /// </summary>
        public string ITK { get; set; }

        /// <summary>
        /// <para>timestamp de inicio do envio para impressão do report da transação</para>
        /// </summary>
        public DateTime? BeginTime { get; set; }

        /// <summary>
        /// <para>timestamp de fim do envio para impressão do report da transação</para>
        /// </summary>
        public DateTime? EndTime { get; set; }

        /// <summary>
        /// <para>lista de eventos percorridos </para>
        /// </summary>
        public List<Event> Events { get; set; } = new List<Event>();

        /// <summary>
        /// <para>lista de erros percorridos</para>
        /// </summary>
        public List<Error> Errors { get; set; } = new List<Error>();
    }
}
