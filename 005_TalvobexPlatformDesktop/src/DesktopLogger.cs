/*
 * Adapts the platform ILogger to one Serilog console logger, built once per instance. Critical
 * maps to Fatal, and the exception overloads log the exception together with its message as text.
 */
using System;
using Serilog;

namespace Talvobex.Platform.Desktop
{
    /// <summary>
    /// Writes the platform log to the console through Serilog.
    /// </summary>
    public class DesktopLogger : Talvobex.CrossPlatform.ILogger
    {
        /// <summary>
        /// Because the minimum level is Information, Debug calls write nothing.
        /// </summary>
        private readonly Serilog.ILogger logger = new LoggerConfiguration()
            .MinimumLevel.Information()
            .WriteTo.Console()
            .CreateLogger();

        public void Critical(Exception exception) => logger.Fatal(exception, exception.Message);
        public void Critical(string message) => logger.Fatal(message);
        public void Error(string message) => logger.Error(message);
        public void Error(Exception exception) => logger.Error(exception, exception.Message);
        public void Warning(string message) => logger.Warning(message);
        public void Info(string message) => logger.Information(message);
        public void Debug(string message) => logger.Debug(message);
    }
}
