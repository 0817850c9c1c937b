/*
 * XML and object mapping. ReadXML turns a string or stream into a list of string dictionaries, and
 * GetEntryValue reads one key from an entry, with a caller-supplied default. TryParse, Deserialize
 * and Serialize convert between objects and text or bytes.
 */
using System.Collections.Generic;
using System.IO;

namespace Talvobex.CrossPlatform
{
    public interface IXmlSerializer
    {
        List<Dictionary<string, string>> ReadXML(string xmldata);
        List<Dictionary<string, string>> ReadXML(Stream input);

        string GetEntryValue(Dictionary<string, string> entry, string Key, string DefaultValue = null);

        bool TryParse<T>(byte[] data, out T request);

        T Deserialize<T>(string data);

        T Deserialize<T>(byte[] data, int index = 0, int count = -1);

        string Serialize(object obj);
    }
}
