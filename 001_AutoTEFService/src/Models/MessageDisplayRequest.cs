/*
 * Request carrying up to three display strings, any of which may be null.
 */
namespace AutoTEF.Service.Models;

public record MessageDisplayRequest(
    string? Message, string? SecondMessage, string? FormatMessage);
