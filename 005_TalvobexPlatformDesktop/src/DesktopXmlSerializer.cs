/*
 * Reads a simple XML configuration format into a list of name/value dictionaries and wraps
 * XmlSerializer for typed parsing and serialization. String and stream input is parsed into an
 * XDocument and handed to the XDocument overload. That overload recurses through "root" elements
 * by reparsing each child as its own text.
 */
using System.Collections.Generic;
using System.IO;
using Talvobex.CrossPlatform;
using System.Text;
using System.Xml;
using System;
using System.Xml.Linq;
using System.Xml.Serialization;

namespace Talvobex.Platform.Desktop
{
    public class DesktopXmlSerializer : IXmlSerializer
    {
        public List<Dictionary<string, string>> ReadXML(String xmldata)
        {
            var xx = XDocument.Parse(xmldata);
            return ReadXML(xx);
        }

        public List<Dictionary<string, string>> ReadXML(Stream input)
        {
            // The stream is decoded as UTF-8 and read to its end.
            var xmldata = new StreamReader(input, System.Text.Encoding.UTF8).ReadToEnd();
            var xx = XDocument.Parse(xmldata);

            return ReadXML(xx);
        }

        /// <summary>
        /// Only "root", "app" and "key" elements are recognised, and anything else is skipped. For
        /// &lt;root&gt;&lt;app&gt;&lt;name&gt;x&lt;/name&gt;&lt;/app&gt;&lt;/root&gt;, the root's
        /// child is reparsed on its own and yields one dictionary {name: x}.
        /// </summary>
        public List<Dictionary<string, string>> ReadXML(XDocument xReader)
        {
            var table = new List<Dictionary<string, string>>();

            foreach (var nodexml in xReader.Elements())
            {
                if (nodexml.Name.LocalName == "root")
                {
                    // recursive
                    foreach (var nnn in nodexml.Elements())
                    {
                        var csv = nnn.ToString();

                        table.AddRange(ReadXML(csv));
                    }
                }
                else
                {
                    if (nodexml.Name.LocalName == "app" || nodexml.Name.LocalName == "key")
                    {
                        table.Add(ReadEntry(nodexml));
                    }
                }
            }

            return table;
        }

        private Dictionary<string, string> ReadEntry(XElement xElement)
        {
            var dic = new Dictionary<string, string>(); ;

            foreach (var inner in xElement.Elements())
            {
                // Keys are child element names and values are their text content; a repeated child
                // name makes Add throw.
                dic.Add(inner.Name.LocalName, inner.Value);
            }

            return dic;
        }

        /// <summary>
        /// Returns DefaultValue when the key is absent.
        /// </summary>
        public string GetEntryValue(Dictionary<string, string> entry, string Key, string DefaultValue = null)
        {
            if (entry.ContainsKey(Key))
            {
                return entry[Key];
            }

            return DefaultValue;
        }

        /// <summary>
        /// Returns false with default(T) on any failure, such as malformed XML or a type
        /// XmlSerializer can't handle, after printing the message to the console.
        /// </summary>
        public bool TryParse<T>(byte[] data, out T request)
        {
            try
            {
                XmlSerializer ser = new XmlSerializer(typeof(T));

                using (MemoryStream mem = new MemoryStream(data))
                {
                    request = (T)ser.Deserialize(mem);
                    return true;
                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
                request = default(T);
                return false;
            }
        }

        public T Deserialize<T>(string data)
        {
            return Deserialize<T>(Encoding.UTF8.GetBytes(data));
        }

        public T Deserialize<T>(Byte[] data, int index = 0, int count = -1)
        {
            // A negative count uses data.Length as the length, so with index 0 the whole array is
            // read.
            using (MemoryStream mem = new MemoryStream(data, index, count < 0 ? data.Length : count))
            {
                XmlSerializer ser = new XmlSerializer(typeof(T));
                return (T)ser.Deserialize(mem);
            }
        }

        /// <summary>
        /// Writes unindented XML with its declaration into memory, then rewinds and reads it back
        /// as a string.
        /// </summary>
        public String Serialize(Object obj)
        {
            XmlWriterSettings settings = new XmlWriterSettings();
            settings.Indent = false;
            settings.OmitXmlDeclaration = false;
            settings.NamespaceHandling = NamespaceHandling.OmitDuplicates;
            settings.NewLineOnAttributes = false;

            using (var mem = new MemoryStream())
            using (XmlWriter writer = XmlWriter.Create(mem, settings))
            {
                XmlSerializer ser = new XmlSerializer(obj.GetType());
                ser.Serialize(writer, obj);

                mem.Position = 0;

                return new StreamReader(mem).ReadToEnd();
            }
        }
    }
}
