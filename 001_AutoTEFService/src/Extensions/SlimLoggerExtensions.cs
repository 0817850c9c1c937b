/*
 * Registers SlimLoggerProvider with the logging builder. TryAddEnumerable adds it only once even
 * if AddSlimLogger is called repeatedly, and AddConfiguration lets logging configuration apply to
 * it.
 */
using AutoTEF.Service.Logging;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Configuration;

namespace AutoTEF.Service.Extensions
{
    public static class SlimLoggerExtensions
    {
        public static ILoggingBuilder AddSlimLogger(
            this ILoggingBuilder builder)
        {
            builder.AddConfiguration();

            builder.Services.TryAddEnumerable(
                ServiceDescriptor.Singleton<ILoggerProvider, SlimLoggerProvider>());

            return builder;
        }
    }
}
