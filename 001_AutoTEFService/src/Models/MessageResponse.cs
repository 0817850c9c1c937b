/*
 * Minimal response record that wraps a single message string.
 */
namespace AutoTEF.Service.Models;

public record MessageResponse(string Message);
