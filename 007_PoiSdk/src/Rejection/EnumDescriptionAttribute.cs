/*
 * Attaches a display text to enum members and reads that text back by reflection.
 */
using System;
using System.Reflection;

namespace Poi.Sdk.Rejection
{
    public class EnumDescriptionAttribute : Attribute
    {
        private string _text;

        public EnumDescriptionAttribute(string stringValue)
        {
            _text = stringValue;
        }

        /// <summary>
        /// Looks up the member named by ToString and returns its attribute text when that text is
        /// non-empty. Otherwise, or when the value has no named member, it returns ToString; for
        /// example, an undefined value 7 gives "7".
        /// </summary>
        public static string GetDescription(Enum enumValue)
        {
            MemberInfo[] memberInfo = enumValue.GetType().GetMember(enumValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                if (memberInfo[0].GetCustomAttributes(typeof(EnumDescriptionAttribute), false) is EnumDescriptionAttribute[] attributes && attributes.Length > 0)
                {
                    if (attributes[0] is EnumDescriptionAttribute enumDescriptionAttribute && enumDescriptionAttribute._text.Length > 0)
                    {
                        return enumDescriptionAttribute._text;
                    }
                }
            }

            return enumValue.ToString();
        }
    }
}
