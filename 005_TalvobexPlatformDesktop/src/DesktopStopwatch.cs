/*
 * Wraps System.Diagnostics.Stopwatch behind IStopwatch, and the controller hands out stopwatches
 * that are already running.
 */
using Talvobex.CrossPlatform;
using System.Diagnostics;

namespace Talvobex.Platform.Desktop
{
    public class DesktopStopwatch : IStopwatch
    {
        public Stopwatch _stopwatch;

        /// <summary>
        /// The parameterless constructor starts timing at once.
        /// </summary>
        public DesktopStopwatch() : this(Stopwatch.StartNew())
        {
        }

        public DesktopStopwatch(Stopwatch stopwatch)
        {
            _stopwatch = stopwatch;
        }

        public long ElapsedMilliseconds => _stopwatch.ElapsedMilliseconds;
    }

    public class DesktopStopwatchController : IStopwatchController
    {
        public IStopwatch StartNew()
        {
            return new DesktopStopwatch();
        }
    }
}
