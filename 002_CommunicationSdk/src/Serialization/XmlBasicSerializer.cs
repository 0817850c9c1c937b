/*
 * XML conversion built on XmlSerializer. TryParse swallows any error and returns false with a
 * default value, while Deserialize lets the error propagate, unlike the JSON version. Serialize
 * writes indented UTF-8 XML without a byte-order mark and returns the stream rewound to the start;
 * Serialized returns that whole content as a string.
 */
using System;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Communication.Sdk.Serialization
{
    public class XmlBasicSerializer : IBasicSerializer
    {
        public bool TryParse<T>(byte[] data, out T obj)
        {
            try
            {
                var deserializer = new XmlSerializer(typeof(T));
                using (var rStream = new MemoryStream(data))
                {
                    obj = (T)deserializer.Deserialize(rStream);
                    return true;
                }
            }
            catch (Exception)
            {
                obj = default(T);
                return false;
            }
        }

        public T Deserialize<T>(byte[] data)
        {
            var deserializer = new XmlSerializer(typeof(T));
            using (var rStream = new MemoryStream(data))
            {
                return (T)deserializer.Deserialize(rStream);
            }
        }

        public Stream Serialize<T>(T request)
        {
            if (request != null)
            {
                request.GetType();
            }

            var ms = new MemoryStream();

            var nsSer = new XmlTextWriter(ms, new UTF8Encoding(false))
            {
                Formatting = Formatting.Indented
            };

            // Uses the runtime type, so request must not be null; a null request throws
            // NullReferenceException here.
            var ns = new XmlSerializer(request.GetType());
            ns.Serialize(nsSer, request);
            ms.Position = 0;

            return ms;
        }

        public string Serialized<T>(T request)
        {
            using (var stream = (MemoryStream)Serialize(request))
            {
                var settings = new XmlWriterSettings();
                settings.Encoding = Encoding.UTF8;
                settings.Indent = true;

                using (XmlWriter.Create(stream, settings))
                {
                    stream.Position = 0;
                    // ToArray copies the whole buffer regardless of position, so the full document
                    // is decoded as UTF-8 text.
                    return Encoding.UTF8.GetString(stream.ToArray(), 0, (int)stream.Length);
                }
            }
        }
    }
}
