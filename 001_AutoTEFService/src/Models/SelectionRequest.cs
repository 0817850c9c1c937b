/*
 * Pairs a header text with the list of options to choose from.
 */
namespace AutoTEF.Service.Models;

public record SelectionRequest(string Header, List<string> Options);
