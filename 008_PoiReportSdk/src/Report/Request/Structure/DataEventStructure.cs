/*
 * Event data whose serialized Itk field holds the parent entry's Itk.
 */
using System.Runtime.Serialization;

namespace PoiReport.Sdk.Report.Request.Structure
{
    [DataContract]
    public class DataEventStructure
    {
        [DataMember]
        public string Itk;
    }
}
