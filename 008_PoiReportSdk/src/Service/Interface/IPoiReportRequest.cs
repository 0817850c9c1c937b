namespace PoiReport.Sdk.Service.Interface
{
    /// <summary>
    /// <para>Marca os corpos enviados ao servidor de report POI</para>
    /// </summary>
    public interface IPoiReportRequest
    {
    }

    /// <summary>
    /// <para>Marca as respostas do servidor de report POI</para>
    /// </summary>
    public interface IPoiReportResponse
    {
    }
}
