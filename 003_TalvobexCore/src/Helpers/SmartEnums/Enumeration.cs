/*
 * Base for class-based enumerations. Each subclass declares its members as public static fields. A
 * per-type dictionary keyed by Value, built by reflection on first use, backs the lookups by value
 * and by name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Talvobex.Core.Helpers.SmartEnums
{
    public abstract class Enumeration<TEnum> : IEquatable<Enumeration<TEnum>> where TEnum : Enumeration<TEnum>
    {
        /// <summary>
        /// There is one dictionary per closed TEnum. Two members with the same Value make
        /// ToDictionary throw, which surfaces as a type initialization failure.
        /// </summary>
        private static readonly Dictionary<int, TEnum> Enumerations = CreateEnumerations();

        public int Value { get; protected set; }

        public string Descripion { get; protected set; }

        public string Name { get; protected set; } = string.Empty;

        protected Enumeration(int value, string name, string descripion)
        {
            Value = value;
            Name = name;
            Descripion = descripion;
        }

        public static TEnum FromValue(int value)
        {
            return Enumerations.TryGetValue(value, out var e) ? e : default;
        }

        /// <summary>
        /// Scans all members with a case-sensitive match. SingleOrDefault throws if two members
        /// share the name and returns null if none has it.
        /// </summary>
        public static TEnum FromName(string name)
        {
            return Enumerations.Values
                .SingleOrDefault(e => e.Name == name);
        }

        /// <summary>
        /// Name is not compared: two members of the same type are equal when their Value and
        /// Descripion match. GetHashCode uses Value alone, which stays consistent with this.
        /// </summary>
        public bool Equals(Enumeration<TEnum> other)
        {
            if (other == null)
                return false;

            var typeMatches = GetType() == other.GetType();
            var valueMatches = Value == other.Value;
            var descriptionMatches = Descripion == other.Descripion;

            return typeMatches && valueMatches && descriptionMatches;
        }

        public override bool Equals(object obj) => Equals(obj as Enumeration<TEnum>);

        public override int GetHashCode() => Value.GetHashCode();

        public override string ToString() => Name;

        private static Dictionary<int, TEnum> CreateEnumerations()
        {
            var enumerationType = typeof(TEnum);

            var fieldsForType = enumerationType
                .GetFields(
                    BindingFlags.Public |
                    BindingFlags.Static |
                    BindingFlags.FlattenHierarchy)
                .Where(fieldInfo => enumerationType.IsAssignableFrom(fieldInfo.FieldType))
                .Select(fieldInfo => (TEnum)fieldInfo.GetValue(default));

            return fieldsForType.ToDictionary(x => x.Value);
        }
    }
}
