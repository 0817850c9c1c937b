using PoiReport.Sdk.Domain.Components;
using PoiReport.Sdk.Domain.Interface;
using System;

namespace PoiReport.Sdk.Domain.Bases
{
    /// <summary>
    /// <para>Classe abstrata que representa os modelos de eventos em uma aplicação</para>
    /// </summary>
    public abstract class BaseEvent : IEvent
    {
        /// <summary>
        /// <para>Construtor do modelo do evento</para>
        /// </summary>
        public BaseEvent() : base()
        {
            // new DateTime() is DateTime.MinValue, not the current time, so an unset begin time is
            // never null and reads as year 1; the initializer below already gives the same value.
            // Because BeginTime is virtual, this call runs a derived override before the derived
            // constructor body has run.
            this.BeginTime = new DateTime();
        }

        /// <summary>
        /// <para>Identificador único da entidade na tabela</para>
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// <para>Tipo do evento</para>
        /// </summary>
        public virtual EventType Type { get; set; }

        /// <summary>
        /// <para>Código de status da transação</para>
        /// </summary>
        public virtual string StatusCode { get; set; }

        /// <summary>
        /// <para>Timestamp referente ao inicio do evento</para>
        /// </summary>
        public virtual DateTime? BeginTime { get; set; } = new DateTime();

        /// <summary>
        /// <para>Timestamp referente ao fim do evento</para>
        /// </summary>
        public virtual DateTime? EndTime { get; set; } = new DateTime();

        /// <summary>
        /// <para>Interface em uso para a conexão</para>
        /// </summary>
        public virtual string NetworkItf { get; set; }

        /// <summary>
        /// <para>Operadora em uso para a internet</para>
        /// </summary>
        public virtual string NetworkCarrier { get; set; }

        /// <summary>
        /// <para>Tempo em milisegundos para uma conexão com a interface de rede</para>
        /// </summary>
        public virtual long NetworkConnOnItfTime { get; set; }

        /// <summary>
        /// <para>Timestamp referente a antes da conexão com o host do FEP</para>
        /// </summary>
        public virtual DateTime? CommConnOnHostTime { get; set; } = new DateTime();


        /// <summary>
        /// <para>Timestamp referente a antes do envio da requisição</para>
        /// </summary>
        public virtual DateTime? CommSendTime { get; set; } = new DateTime();

        /// <summary>
        /// <para>Host utilizado para a comunicação</para>
        /// </summary>
        public virtual string CommHost { get; set; }

        /// <summary>
        /// <para>Enconding utilizado para a transação</para>
        /// </summary>
        public virtual string CommEncondig { get; set; }
    }
}
