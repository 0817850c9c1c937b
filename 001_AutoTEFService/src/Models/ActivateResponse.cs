/*
 * Activation reply that echoes the request's three strings and adds the start time.
 */
namespace AutoTEF.Service.Models;

public record ActivateResponse(string ZenvaNia, string ConnectionName, string PartnerName, DateTime Started) : IBaseResponse;
