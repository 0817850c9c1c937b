/*
 * Text names for the AIDS, BINS, CAPKS and CARDBRANDS management plan actions.
 */
namespace Tms.Sdk.ManagementPlan.TypeCodes
{
  public struct ManagementPlanActionName
  {
    public const string AidTag = "AIDS";
    public const string BinTag = "BINS";
    public const string CapkTag = "CAPKS";
    public const string CardBrandsTag = "CARDBRANDS";
  }
}
