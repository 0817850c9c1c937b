/*
 * Immutable pair of a creation string and an integer expiration.
 */
namespace AutoTEF.Service.Models;

public record CalendarResponse(string createdIn, int expiration);
