/*
 * A process-wide static registry that keeps one instance per type key. Register replaces any
 * earlier entry for the same type, and Resolve returns the stored instance or default(T). The
 * dictionary is created lazily by whichever method runs first.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Talvobex.Core
{
    internal sealed class BasicIoC
    {
        static Dictionary<Type, object> Instances { get; set; }

        public static void Register<T>(object instance)
        {
            if (Instances == null)
                Instances = new Dictionary<Type, object>();

            if (instance == null)
            {
                throw new ArgumentNullException("instance");
            }

            if (Instances.ContainsKey(typeof(T)))
            {
                Instances.Remove(typeof(T));
            }
            Instances.Add(typeof(T), instance);
        }

        public static T Resolve<T>()
        {
            if (Instances == null)
                Instances = new Dictionary<Type, object>();

            // With no entry, FirstOrDefault yields a pair whose Value is null, so the is-check
            // fails and default(T) comes back, which is null for reference types.
            var instance = Instances.Where(i => i.Key == typeof(T)).FirstOrDefault();

            return instance.Value is T ? (T)instance.Value : default(T);
        }
    }
}
