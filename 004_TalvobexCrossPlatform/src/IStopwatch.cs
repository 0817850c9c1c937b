/*
 * Elapsed-time measurement: StartNew hands out a stopwatch that callers read through
 * ElapsedMilliseconds.
 */
namespace Talvobex.CrossPlatform
{
    public interface IStopwatch
    {
        long ElapsedMilliseconds { get; }
    }

    public interface IStopwatchController
    {
        IStopwatch StartNew();
    }
}
