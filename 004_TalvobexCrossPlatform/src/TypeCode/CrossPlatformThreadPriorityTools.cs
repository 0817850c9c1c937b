/*
 * Two switch tables convert between System.Threading.ThreadPriority and
 * CrossPlatformThreadPriority in each direction. The four levels other than Normal map one to one,
 * and every other value becomes Normal, so a round trip keeps only those five shared levels.
 */
using System.Threading;

namespace Talvobex.CrossPlatform.TypeCode
{
    /// <summary>
    /// Converts between the platform's thread priority and the runtime's. Undefined becomes
    /// Normal, since a runtime thread always has a priority.
    /// </summary>
    public static class CrossPlatformThreadPriorityTools
    {
        public static CrossPlatformThreadPriority ToCrossPlatformThreadPriority(ThreadPriority priority)
        {
            switch (priority)
            {
                case ThreadPriority.Highest: return CrossPlatformThreadPriority.Highest;
                case ThreadPriority.AboveNormal: return CrossPlatformThreadPriority.AboveNormal;
                case ThreadPriority.BelowNormal: return CrossPlatformThreadPriority.BelowNormal;
                case ThreadPriority.Lowest: return CrossPlatformThreadPriority.Lowest;
                // Catches Normal itself and any out-of-range cast value; for example,
                // (ThreadPriority)7 also gives Normal.
                default: return CrossPlatformThreadPriority.Normal;
            }
        }

        public static ThreadPriority ToThreadPriority(CrossPlatformThreadPriority priority)
        {
            switch (priority)
            {
                case CrossPlatformThreadPriority.Highest: return ThreadPriority.Highest;
                case CrossPlatformThreadPriority.AboveNormal: return ThreadPriority.AboveNormal;
                case CrossPlatformThreadPriority.BelowNormal: return ThreadPriority.BelowNormal;
                case CrossPlatformThreadPriority.Lowest: return ThreadPriority.Lowest;
                // Normal and every other platform value land here, so converting such a value and
                // back yields Normal, not the value passed in.
                default: return ThreadPriority.Normal;
            }
        }
    }
}
