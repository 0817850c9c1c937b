/*
 * Byte-level pinpad transport, typed as serial or Wi-Fi by CommunicationType, plus a factory that
 * builds one from a connection name. PinpadConnectionManager caches these by ConnectionName, and
 * on release it calls Close only while IsOpen is true, then calls Dispose.
 */
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.TypeCode;

namespace Talvobex.CrossPlatform
{
    public interface IPinpadConnection
    {
        void Open();
        void Close();
        void Dispose();
        void DiscardInBuffer();
        void DiscardOutBuffer();
        void Write(byte[] buffer);
        void WriteByte(byte data);
        byte ReadByte();


        int WriteTimeout { get; set;}
        int ReadTimeout { get; set; }
        
        string ConnectionName { get; }
        bool IsOpen { get; }
        int BytesToRead { get; }
        CommunicationType CommunicationType { get; }
    }

    public interface IPinpadConnectionController
    {
        IPinpadConnection CreatePinpadConnection(string connectionName);
    }
}
