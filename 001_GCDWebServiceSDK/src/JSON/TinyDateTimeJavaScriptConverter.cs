/*
 * Turns a DateTime into a flat JSON object of its seven components for JavaScriptSerializer. The
 * outer converter writes them under two-letter keys, and the nested DateTimeJavaScriptConverter
 * writes the same components under full English key names. Both throw ArgumentNullException when
 * handed null instead of producing an object.
 */
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace GCDWebService.SDK.JSON
{
	public class TinyDateTimeJavaScriptConverter : JavaScriptConverter
	{
		#region Converters
		/// <summary>
		/// Same component breakdown as the outer converter, but with readable keys such as "Hours"
		/// and "Milliseconds".
		/// </summary>
		public class DateTimeJavaScriptConverter : JavaScriptConverter
		{
			#region Properties
			#region Fields
			private static readonly Type[] _supportedTypes = new Type[] { typeof(DateTime) };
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
				if (obj == null)
				{
					throw new ArgumentNullException("obj");
				}
				// Components are read as stored, with no conversion to UTC or local time, so the
				// value's Kind does not appear in the output.
				DateTime dt = (DateTime)obj;
				return (obj != null ?
					 new Dictionary<string, object> {
						  { "Seconds", dt.Second },
						  { "Minutes", dt.Minute },
						  { "Hours", dt.Hour },
						  { "Days", dt.Day },
						  { "Months", dt.Month },
						  { "Years", dt.Year },
						  { "Milliseconds", dt.Millisecond }
					 }
						  : new Dictionary<string, object>()
				);
			}

			public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
			{
				throw new NotImplementedException();
			}
			#endregion
		}
		#endregion

		#region Properties
		#region Fields
		/// <summary>
		/// Separate from the nested class's array; each converter reports DateTime as its supported
		/// type.
		/// </summary>
		private static readonly Type[] _supportedTypes = new Type[] { typeof(DateTime) };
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
			if (obj == null)
			{
				throw new ArgumentNullException("obj");
			}
			DateTime dt = (DateTime)obj;
			// A value at 14:05:09.250 gives HR 14, MN 5, SC 9 and MS 250, while DY, MT and YR hold
			// the calendar day, month and four-digit year.
			return (obj != null ?
				 new Dictionary<string, object> {
						  { "SC", dt.Second },
						  { "MN", dt.Minute },
						  { "HR", dt.Hour },
						  { "DY", dt.Day },
						  { "MT", dt.Month },
						  { "YR", dt.Year },
						  { "MS", dt.Millisecond }
				 }
						  : new Dictionary<string, object>()
			);
		}

		public override object Deserialize(IDictionary<string, object> dictionary, Type type, JavaScriptSerializer serializer)
		{
			throw new NotImplementedException();
		}
		#endregion
	}
}
