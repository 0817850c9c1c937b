using System;

namespace Poi.Sdk.Rejection
{
    /// <summary>
    /// Reads an enum member's EnumDescription text, as EnumDescriptionAttribute.GetDescription does.
    /// </summary>
    internal static class EnumDescriptionExtension
    {
        public static string GetDescription(this Enum self)
        {
            return EnumDescriptionAttribute.GetDescription(self);
        }
    }
}
