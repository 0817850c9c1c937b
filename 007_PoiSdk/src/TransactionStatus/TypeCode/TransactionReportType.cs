/*
 * With no Undefined member, SUMM is zero and the default.
 */
namespace Poi.Sdk.TransactionStatus.TypeCode
{
    public enum TransactionReportType
    {
        SUMM,
        OPRS
    }
}
