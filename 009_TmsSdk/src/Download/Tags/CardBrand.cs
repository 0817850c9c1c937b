/*
 * Card brand entry. Ranges is not read from this record's element but filled in by the card-brand
 * report, which matches BIN ranges to Id.
 */
using System.Collections.Generic;
using Tms.Sdk.Download.TypeCodes;

namespace Tms.Sdk.Download.Tags
{
  public sealed class CardBrand
  {
    public const string TagName = "CARDBRANDS";
    
    public int Id { get; set; }
    
    public string Description { get; set; }
    
    public CardBrandType BrandType { get; set; }
    
    public List<BinRange> Ranges { get; set; }
    
    public bool IsPat { get; set; }
  }
}
