/*
 * Members serialise by name; Undefined is zero, the default.
 */
namespace Poi.Sdk.TransactionStatus.TypeCode
{
    public enum OperationStatusEnum
    {
        Undefined,
        FULL,
        PART,
        NONE
    }
}
