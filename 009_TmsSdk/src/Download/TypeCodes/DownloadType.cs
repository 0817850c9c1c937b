/*
 * Names the two kinds of table download, with Undefined as the default.
 */
namespace Tms.Sdk.Download.TypeCodes
{
    public enum DownloadType
    {
        Undefined,
        EmvTables,
        CardBrandTables
    }
}
