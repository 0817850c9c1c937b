namespace PoiReport.Sdk.Domain.Interface
{
    /// <summary>
    /// <para>Inteface da base de um modelo</para>
    /// </summary>
    public interface IBaseModel
    {
        /// <summary>
        /// <para>Identificador único da entidade na tabela</para>
        /// </summary>
        int Id { get; set; }
    }
}
