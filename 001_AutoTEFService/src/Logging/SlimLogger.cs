/*
 * Forwards Microsoft logging calls to the platform's cross-platform logger. Each message is
 * formatted with the supplied formatter, and the level decides which platform method receives it.
 * Every level is enabled, scopes are not supported, and messages are dropped while the platform
 * logger is null.
 */
using Microsoft.Extensions.Logging;
using System;

namespace AutoTEF.Service.Logging
{
    public sealed class SlimLogger : ILogger
    {
        public IDisposable BeginScope<TState>(TState state)
        {
            // No scope is created, so scope state never reaches the output.
            return null;
        }

        public bool IsEnabled(LogLevel logLevel)
        {
            return true;
        }

        public void Log<TState>(
            LogLevel logLevel,
            EventId eventId,
            TState state,
            Exception exception,
            Func<TState, Exception, string> formatter)
        {
            if (!IsEnabled(logLevel))
                return;

            // While the platform logger is unset, messages are discarded rather than causing an
            // exception.
            if(Talvobex.CrossPlatform.CrossPlatformController.Logger == null)
                return;

            switch (logLevel)
            {
                case LogLevel.Critical:
                    {
                        Talvobex.CrossPlatform.CrossPlatformController.Logger.Critical(formatter(state, exception));
                        break;
                    }

                case LogLevel.Error:
                    {
                        Talvobex.CrossPlatform.CrossPlatformController.Logger.Error(formatter(state, exception));
                        break;
                    }
                case LogLevel.Warning:
                    {
                        Talvobex.CrossPlatform.CrossPlatformController.Logger.Warning(formatter(state, exception));
                        break;
                    }
                case LogLevel.Debug:
                    {
                        Talvobex.CrossPlatform.CrossPlatformController.Logger.Debug(formatter(state, exception));
                        break;
                    }

                // Information, Trace, None and any other level fall through to Info. Only
                // Critical, Error, Warning and Debug reach a distinct platform method.
                case LogLevel.Trace:
                case LogLevel.None:
                default:
                    {
                        Talvobex.CrossPlatform.CrossPlatformController.Logger.Info(formatter(state, exception));
                        break;
                    }
            }
        }
    }
}
