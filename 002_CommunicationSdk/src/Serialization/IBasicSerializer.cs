/*
 * Contract shared by the JSON and XML serializers: bytes to object, and object to stream or text.
 */
using System.IO;

namespace Communication.Sdk.Serialization
{
    public interface IBasicSerializer
    {
        bool TryParse<T>(byte[] data, out T obj);

        T Deserialize<T>(byte[] data);

        Stream Serialize<T>(T obj);

        string Serialized<T>(T request);
    }
}
