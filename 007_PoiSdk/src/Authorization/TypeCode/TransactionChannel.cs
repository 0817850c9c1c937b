/*
 * Transaction channels; without XmlEnum, members serialise under their names.
 */
namespace Poi.Sdk.Authorization.TypeCode
{
    public enum TransactionChannel
    {
        Undefined,

        Ecommerce
    }
}
