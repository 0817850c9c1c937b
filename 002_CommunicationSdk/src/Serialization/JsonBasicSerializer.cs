/*
 * JSON conversion built on DataContractJsonSerializer. Both reading methods catch every error:
 * TryParse reports failure with false and a default value, and Deserialize returns default, so a
 * failed parse looks the same as a JSON null. Serialize writes indented UTF-8 JSON into a new
 * MemoryStream left positioned at its end; Serialized rewinds that stream and returns its text.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Json;
using System.Text;
using System.Xml;

namespace Communication.Sdk.Serialization
{
    public sealed class JsonBasicSerializer : IBasicSerializer
    {
        public bool TryParse<T>(byte[] data, out T obj)
        {
            try
            {
                var deserializer = new DataContractJsonSerializer(typeof(T));
                using (var rStream = new MemoryStream(data))
                {
                    rStream.Position = 0;
                    obj = (T)deserializer.ReadObject(rStream);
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
            try
            {
                var deserializer = new DataContractJsonSerializer(typeof(T));
                using (var rStream = new MemoryStream(data))
                {
                    rStream.Position = 0;
                    return (T)deserializer.ReadObject(rStream);
                }
            }
            catch (Exception)
            {
                return default(T);
            }
        }

        public Stream Serialize<T>(T request)
        {
            // The runtime type is used when there is one, so a subclass passed as its base type T
            // is written with its own members; a null request falls back to T.
            var ttget = (request == null) ? typeof(T) : request.GetType();

            var s = new DataContractJsonSerializer(ttget);
            var ms = new MemoryStream();

            XmlDictionaryWriter writer = JsonReaderWriterFactory.CreateJsonWriter(ms, Encoding.UTF8, true, true);

            s.WriteObject(writer, request);
            // Pushes the writer's buffered output into ms. The writer is not disposed, so the
            // stream stays open for the caller.
            writer.Flush();

            return ms;
        }

        public string Serialized<T>(T request)
        {
            var stream = Serialize(request);
            stream.Position = 0;
            using (var sr = new StreamReader(stream))
            {
                return sr.ReadToEnd();
            }
        }
    }
}
