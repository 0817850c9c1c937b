namespace AutoTEF.Service.Models;

/// <summary>
/// Unlike the other models, properties are settable after construction.
/// </summary>
public record HealthcheckResponse : IBaseResponse
{
    public HealthcheckResponse(
        string zenvaNia,
        string connectionName,
        string partnerName,
        DateTime started)
    {
        Started     = started;
        ZenvaNia   = zenvaNia;
        ConnectionName = connectionName;
        PartnerName = partnerName;
    }
    
    /// <summary>
    /// Only ZenvaNia is declared nullable, although the constructor takes a non-nullable string
    /// for it.
    /// </summary>
    public string? ZenvaNia { get; set; }
    public DateTime Started { get; set; }
    public string PartnerName { get; set; }
    public string ConnectionName { get; set; }
}
