using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace Talvobex.Core.Helpers.SmartEnums
{
    /// <summary>
    /// Each closed generic type has its own _items table, filled from TEnum's public static fields
    /// in the static constructor. Keys are the instances themselves, compared by reference because
    /// Equals is not overridden.
    /// </summary>
    public abstract class SmartEnum<TEnum, TValue> where TEnum : SmartEnum<TEnum, TValue>
    {
        private static readonly ConcurrentDictionary<TEnum, TValue> _items = new ConcurrentDictionary<TEnum, TValue>();

        public TValue Value { get; }
        public string Name { get; }

        static SmartEnum()
        {
            // This assumes every public static field holds a TEnum. A field of any other type
            // makes the cast throw inside the type initializer. A field still null here (its type
            // is being initialized) registers itself when it is built.
            var allTypes = typeof(TEnum).GetFields(BindingFlags.Public | BindingFlags.Static);
            foreach (var type in allTypes)
            {
                var value = type.GetValue(null);
                if (value != null)
                    Register((TEnum)value);
            }
        }

        protected SmartEnum(string name, TValue value)
        {
            Value = value;
            Name = name;
            Register((TEnum)this);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unregistered instance. TryFromValue avoids the throw.
        /// </summary>
        public static TValue FromValue(TEnum key) => _items[key];

        public static bool TryFromValue(TEnum key, out TValue value) => _items.TryGetValue(key, out value);

        protected static TValue Register(TEnum item) => _items.GetOrAdd(item, item.Value);

        public static IEnumerable<TEnum> GetAll() => _items.Keys;

        public override string ToString() => Name;
    }
}
