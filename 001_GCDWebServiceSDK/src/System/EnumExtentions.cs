/*
 * Extension methods that turn an enum value into readable text. The text comes from its
 * DescriptionAttribute when the member has one, otherwise from the member name.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace System
{
    public static class EnumExtentions
    {
        /// <summary>
        /// Looks up the member name, finds the matching field by reflection, and returns the first
        /// DescriptionAttribute's text, falling back to the name itself.
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            string enumKey = value.GetKey();
            // GetName returns null for values that match no declared member, such as (Color)42 or
            // combined flags. In that case this returns "Unknown enumeration (Color) entry with
            // value 42." rather than throwing.
            if (enumKey == null)
            {
                return string.Format("Unknown enumeration ({0}) entry with value {1}.", value.GetType().Name, value.ToString());
            }

            FieldInfo field = value.GetType().GetField(enumKey);
            if (field == null)
            {
                throw new ArgumentException(string.Format("Unexpected enumeration value for {0}={1}.", value.GetType().Name, enumKey));
            }

            object[] attributes = field.GetCustomAttributes(typeof(DescriptionAttribute), false);

            // A member without a DescriptionAttribute is reported by its plain name.
            if (attributes == null || attributes.Length == 0)
            {
                return enumKey;
            }

            DescriptionAttribute[] descriptionAttributes = (DescriptionAttribute[])attributes;
            if (descriptionAttributes == null || descriptionAttributes.Length == 0)
            {
                return enumKey;
            }

            return descriptionAttributes[0].Description;
        }

        /// <summary>
        /// Returns null when the value matches no declared member of its enum type.
        /// </summary>
        public static string GetKey(this Enum value)
        {
            return Enum.GetName(value.GetType(), value);
        }
    }
}
