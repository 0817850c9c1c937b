/*
 * Most members serialise under their own names; only MasterCardAgroCard is renamed, to "AGRO".
 */
using System.Xml.Serialization;

namespace Poi.Sdk.TransactionStatus.Tag
{
    public enum AdditionalService
    {
        AGGR,
        DCCV,
        GRTT,
        LOYT,
        NRES,
        PUCO,
        RECP,
        SOAF,
        VCAU,
        INSI,
        INSA,
        CSHB,

        [XmlEnum("AGRO")]
        MasterCardAgroCard
    }
}
