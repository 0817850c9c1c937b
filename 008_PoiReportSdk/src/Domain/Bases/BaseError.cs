using PoiReport.Sdk.Domain.Interface;
using System;

namespace PoiReport.Sdk.Domain.Bases
{
    /// <summary>
    /// <para>Classe abstrata que representa a base de um erro que é retornado pelo PAR para ser enviado para erialização</para>
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public abstract class BaseError<T> where T : IError, new()
    {
        /// <summary>
        /// Cria um erro no formato da classe de modelo em uso
        /// </summary>
        /// <param name="code">código do erro</param>
        /// <param name="details">detalhes do erro</param>
        /// <returns>erro no formato requerido</returns>
        public static T CreateError(string code, string details)
        {
            // The new() constraint lets this build any IError type; callers get a fresh instance
            // per call with nothing shared.
            T error = new T();

            // The time is taken here in UTC at creation, so it marks when the error was built, not
            // when it happened.
            error.Time = DateTime.UtcNow;
            error.Code = code;
            error.Detail = details;

            return error;
        }
    }
}
