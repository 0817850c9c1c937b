/*
 * Lets requests and responses render themselves as XML text by serializing the runtime object and
 * reading the stream.
 */
namespace Tms.Sdk.Common.Base
{
    using Communication.Sdk.Serialization;
    using System.IO;

    public abstract class AbstractSerielizableIso20022
    {
        public virtual string GetAsIso20022RawXml()
        {
            var stream = new XmlBasicSerializer().Serialize(this);

            using (var reader = new StreamReader(stream))
            {
                return reader.ReadToEnd();
            }
        }
    }
}
