/*
 * Immutable request record of three strings: ZenvaNia, connection name and partner name.
 */
namespace AutoTEF.Service.Models;

public record ActivateRequest(string ZenvaNia, string ConnectionName, string PartnerName);
