/*
 * Extension methods that turn any object into JSON or XML text through JsonBasicSerializer and
 * XmlBasicSerializer, reading the serialized stream back from its start. Any serializer error is
 * rethrown as InvalidSerializationException, naming the object's runtime type.
 */
using System;
using System.IO;
using Communication.Sdk.Exceptions;

namespace Communication.Sdk.Serialization.Extension
{
    public static class SerializerExtension
    {
        public static string SerializeToJson<T>(this T obj)
        {
            try
            {
                var stream = new JsonBasicSerializer().Serialize(obj);
                // Required: the JSON serializer returns its stream positioned at the end, so
                // ReadToEnd would otherwise give an empty string.
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                throw new InvalidSerializationException($"Could not serialize {obj.GetType()} into " +
                                        $"a JSON. See inner exception for more detailed information.", e);
            }
        }

        public static string SerializeToXml<T>(this T obj)
        {
            try
            {
                var stream = new XmlBasicSerializer().Serialize(obj);
                // The XML stream already starts at position zero, so this reset changes nothing
                // for it.
                stream.Position = 0;
                using (var reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
            catch (Exception e)
            {
                throw new InvalidSerializationException($"Could not serialize {obj.GetType()} into " +
                                        $"a XML. See inner exception for more detailed information.", e);
            }
        }
    }
}
