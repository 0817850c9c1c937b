/*
 * Logging at five severity levels. Critical and Error accept either a message or an exception,
 * while Warning, Info and Debug take only a message.
 */
using System;

namespace Talvobex.CrossPlatform
{
    /// <summary>
    /// Logger interface
    /// </summary>
    public interface ILogger
    {
        void Critical(Exception exception);
        void Critical(string message);

        void Error(string message);
        void Error(Exception exception);

        void Warning(string message);

        void Info(string message);

        void Debug(string message); 
    }
}
