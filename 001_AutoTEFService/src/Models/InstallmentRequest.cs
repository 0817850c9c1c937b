/*
 * Installment request; omitted arguments default to Number 0 and Type 1.
 */
namespace AutoTEF.Service.Models;

public record InstallmentRequest(int Number = 0, int Type = 1);
