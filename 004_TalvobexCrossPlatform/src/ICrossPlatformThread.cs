/*
 * Thread abstraction: NewThread wraps a CrossPlatformThreadStart delegate in a new instance, which
 * callers then configure through Priority and launch with Start. Kill takes an optional
 * cancellation token.
 */
using Talvobex.CrossPlatform.TypeCode;
using System.Threading;

namespace Talvobex.CrossPlatform
{
    public delegate void CrossPlatformThreadStart();

    public interface ICrossPlatformThread
    {
        ICrossPlatformThread NewThread(CrossPlatformThreadStart ThreadStart);

        void Sleep(int millisecondsTimeout);

        void Start();

        CrossPlatformThreadPriority Priority { get; set; }

        bool IsAlive { get; }

        void Kill(CancellationToken cancellationToken = default(CancellationToken));

    }
}
