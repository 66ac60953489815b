/*
 * Attribute subclasses turn placeholder keys into localized category, description and display-name
 * text through the shared Strings instance. A boolean type converter hands string formatting and
 * parsing to the owning object when that object implements IFormattedProperties.
 */
using System.ComponentModel;
using System.Globalization;
using TELVORIX.PaveIR.PPM.Strings;
using TELVORIX.PaveIR.PPM.SDK.Modules;

namespace TELVORIX.PaveIR.PPM.Modules.Properties
{
    public class Category : CategoryAttribute
    {
        public Category(string placeHolder)
            : base(placeHolder)
        {
        }

        /// <summary>
        /// CategoryAttribute calls this when its Category text is first read, so the key is looked
        /// up lazily rather than in the constructor.
        /// </summary>
        protected override string GetLocalizedString(string value)
        {
            return (Strings.Strings.GetInstance().GetString(value));
        }
    }

    public class Description : DescriptionAttribute
    {
        public Description(string placeHolder)
        {
            // Unlike Category, the lookup runs once, when the attribute is constructed, and the
            // result is stored as the description.
            string localized = Strings.Strings.GetInstance().GetString(placeHolder);

            DescriptionValue = localized;
        }
    }

    public class DisplayName : DisplayNameAttribute
    {
        public DisplayName(string placeHolder)
        {
            string localized = Strings.Strings.GetInstance().GetString(placeHolder);
            DisplayNameValue = localized;
        }
    }

    public class FormattedBoolConverter : BooleanConverter
    {
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, System.Type destinationType)
        {
            // Only string output goes to the owning object, and the descriptor's property name
            // selects which value it formats. Any other target type, a null context or an owner
            // without the interface falls back to BooleanConverter.
            if (destinationType == typeof(string))
            {
                if (context != null && context.Instance is IFormattedProperties)
                {
                    string name = context.PropertyDescriptor.Name;

                    IFormattedProperties p = context.Instance as IFormattedProperties;

                    return p.GetFormattedProperty(name, value, culture);

                }
            }

            return base.ConvertTo(context, culture, value, destinationType);
        }

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
        {
            // Parsing goes to the owner in the same way, whatever the type of the source value.
            if (context != null && context.Instance is IFormattedProperties)
            {
                string name = context.PropertyDescriptor.Name;

                IFormattedProperties p = context.Instance as IFormattedProperties;

                return p.GetCastedValue(name, value, culture);
            }

            return base.ConvertFrom(context, culture, value);
        }
    }

}
