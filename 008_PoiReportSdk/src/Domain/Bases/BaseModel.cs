using PoiReport.Sdk.Domain.Interface;

namespace PoiReport.Sdk.Domain.Bases
{
    /// <summary>
    /// <para>Classe abstrata que representa os modelos das tabelas de um Sistema Gerenciador de Banco de Dados</para>
    /// </summary>
    public abstract class BaseModel : IBaseModel
    {
        /// <summary>
        /// <para>Identificador único da entidade na tabela</para>
        /// </summary>
        public int Id { get; set; }
    }
}
