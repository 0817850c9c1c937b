/*
 * Hands out a new SlimLogger for every category and ignores the category name; it holds nothing to
 * dispose.
 */
using Microsoft.Extensions.Logging;

namespace AutoTEF.Service.Logging
{
    public sealed class SlimLoggerProvider : ILoggerProvider
    {
        public ILogger CreateLogger(string categoryName)
        {
            return new SlimLogger();
        }

        public void Dispose()
        {
        }
    }
}
