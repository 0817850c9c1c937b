/*
 * Holds the same three message fields as the request, but declared non-nullable.
 */
namespace AutoTEF.Service.Models;

public record MessageDisplayResponse(string Message, string SecondMessage, string FormatMessage);
