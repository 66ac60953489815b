/*
 * Lets JavaScriptSerializer write an enum value as a JSON object carrying both its name and its
 * number.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace GCDWebService.SDK.JSON
{
	public class EnumJavaScriptConverter : JavaScriptConverter
	{
		#region Properties
		#region Fields
		private static readonly Type[] _supportedTypes = new Type[] { typeof(Enum) };
		#endregion
		#endregion
		#region JavaScriptConverter implementation
		public override IEnumerable<Type> SupportedTypes
		{
			get
			{
				return _supportedTypes;
			}
		}

		public override IDictionary<string, object> Serialize(object obj, JavaScriptSerializer serializer)
		{
			Enum theEnum = obj as Enum;
			// A null obj gives an empty dictionary. Format "G" yields the member name and "D" the
			// integer as decimal text, so a member Red with value 2 becomes
			// {"Name":"Red","Value":"2"}; for flags, "G" joins the set member names with commas.
			return obj != null ?
				 new Dictionary<string, object> {
						  { "Name", theEnum.ToString("G") },
						  { "Value", theEnum.ToString("D") }
				 }
						  : new Dictionary<string, object>();
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
