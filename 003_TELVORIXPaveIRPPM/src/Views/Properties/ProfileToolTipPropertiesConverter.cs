/*
 * Lets a property grid show ProfileToolTipProperties as an expandable entry whose collapsed text
 * is the localized Visible or Invisible word, picked from the object's Visible flag; every other
 * conversion goes to ExpandableObjectConverter.
 */
using System;
using System.Text;
using System.ComponentModel;

namespace TELVORIX.PaveIR.PPM.Views.Properties
{
	public class ProfileToolTipPropertiesConverter : ExpandableObjectConverter
	{		
		public override bool CanConvertTo(ITypeDescriptorContext context, Type destinationType)
		{
			if (destinationType == typeof(ProfileToolTipProperties))
			{
				return true;
			}			
			return base.CanConvertTo(context, destinationType);
		}
		
		public override object ConvertTo(ITypeDescriptorContext context, System.Globalization.CultureInfo culture, object value, Type destinationType)
		{
			// Both checks are needed: other target types, or values of another type, use the base
			// conversion.
			if (destinationType == typeof(string) && value is ProfileToolTipProperties)
			{
				return ((ProfileToolTipProperties)value).Visible ? TELVORIX.PaveIR.PPM.Strings.Strings.GetInstance().GetString("Visible") : TELVORIX.PaveIR.PPM.Strings.Strings.GetInstance().GetString("Invisible");
            }
			return base.ConvertTo(context, culture, value, destinationType);
		}	
	}
}
