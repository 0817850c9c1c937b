/*
 * Adapts System.Threading.Thread to ICrossPlatformThread. Each instance wraps either the calling
 * thread or a new, unstarted thread built from a delegate.
 */
using Talvobex.CrossPlatform;
using Talvobex.CrossPlatform.TypeCode;
using System.Threading;

namespace Talvobex.Platform.Desktop
{
    public class DesktopThread : ICrossPlatformThread
    {
        /// <summary>
        /// The thread behind IsAlive, Priority and Start; priority values are converted both ways
        /// through CrossPlatformThreadPriorityTools.
        /// </summary>
        public Thread CurrentThread;

        public bool IsAlive => CurrentThread.IsAlive;
        public CrossPlatformThreadPriority Priority {
            get {
                return CrossPlatformThreadPriorityTools.ToCrossPlatformThreadPriority(CurrentThread.Priority);
            }
            set {
                CurrentThread.Priority = CrossPlatformThreadPriorityTools.ToThreadPriority(value);
            }
        }

        /// <summary>
        /// Without a delegate, the instance wraps the thread that constructed it, which is already
        /// running, so Start on it throws.
        /// </summary>
        public DesktopThread(CrossPlatformThreadStart threadStart = null)
        {
            if(threadStart == null)
				CurrentThread = Thread.CurrentThread;
            else
            	CurrentThread = new Thread(() => threadStart());
        }

        /// <summary>
        /// Creates an independent wrapper and leaves this instance's thread alone.
        /// </summary>
        public ICrossPlatformThread NewThread(CrossPlatformThreadStart threadStart)
        {
            return new DesktopThread(threadStart);
        }

        public void Sleep(int millisecondsTimeout)
        {
            Thread.Sleep(millisecondsTimeout);
        }

        public void Start()
        {
            CurrentThread.Start();
        }

        /// <summary>
        /// Throws OperationCanceledException only if the token is already cancelled; the wrapped
        /// thread is not touched.
        /// </summary>
        public void Kill(CancellationToken cancellationToken = default(CancellationToken))
        {
            cancellationToken.ThrowIfCancellationRequested();
        }
    }
}
