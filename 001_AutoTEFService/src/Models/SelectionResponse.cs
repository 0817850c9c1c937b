/*
 * Holds the chosen option text together with its number.
 */
namespace AutoTEF.Service.Models;

public record SelectionResponse(string SelectedItem, int SelectedItemNumber);
