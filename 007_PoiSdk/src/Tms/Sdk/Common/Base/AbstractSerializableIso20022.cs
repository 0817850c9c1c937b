/*
 * Gives ISO 20022 message objects two text forms: XML through the communication library's
 * serializer, and JSON through System.Text.Json. Both methods are virtual, so a derived message
 * can replace either form.
 */
using System;
using System.IO;
using Communication.Sdk.Serialization;

namespace Tms.Sdk.Common.Base
{
    [Serializable]
    public abstract class AbstractSerializableIso20022
    {
        public virtual string GetAsIso20022RawXml()
        {
            Stream xml = new XmlBasicSerializer().Serialize(this);

            // Rewinds the stream so the reader starts at the first byte of the serialized XML,
            // whatever position Serialize left it at.
            xml.Position = 0;

            using (var reader = new StreamReader(xml))
            {
                return reader.ReadToEnd();
            }
        }

        public virtual string GetAsIso20022RawJson()
        {
            // Passing GetType() makes the JSON hold the members of the runtime subclass, not only
            // those of this abstract base. The null options select the library defaults.
            return System.Text.Json.JsonSerializer.Serialize(this, GetType(), (System.Text.Json.JsonSerializerOptions)null);
        }
    }
}
