/*
 * Converts one semicolon-separated result line to a typed entry and back, using VetaResultIndex
 * attributes to tie column positions to properties. InitPropertyTable builds one shared
 * position-to-property table by reflection, and Parse, GetCsvHeader and ToString each call it
 * first and then walk that table, so all three use the same column layout.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;

namespace TELVORIX.PaveIR.TsiAlgorithm.Model
{
	public class TsiAnalysisResultEntry
	{
		/// <summary>
		/// Pairs a column position with a property, so one property can be entered under two
		/// positions.
		/// </summary>
		private class PropertyWithIndex
		{
			public PropertyInfo Property { get; }

			public uint Index { get; }

			public PropertyWithIndex(uint index, PropertyInfo property)
			{
				Index = index;
				Property = property;
			}
		}

		/// <summary>
		/// Column position to property, where a null slot is a column no property claims.
		/// </summary>
		private static PropertyInfo[] _propertyTable;

		/// <summary>
		/// Location is read from and written to both column 0 and column 10, and Length and
		/// StandardDeviation likewise have a second column.
		/// </summary>
		[VetaResultIndex(0, 10)]
		public double Location { get; internal set; }

		[VetaResultIndex(1, 11)]
		public double Length { get; internal set; }

		[VetaResultIndex(2)]
		public double Min { get; internal set; }

		[VetaResultIndex(3)]
		public double Mean { get; internal set; }

		[VetaResultIndex(4)]
		public double Max { get; internal set; }

		[VetaResultIndex(5, 12)]
		public double StandardDeviation { get; internal set; }

		[VetaResultIndex(6)]
		public double Variance { get; internal set; }

		[VetaResultIndex(7)]
		public double CoVariance { get; internal set; }

		[VetaResultIndex(8)]
		public uint SampleSize { get; internal set; }

		[VetaResultIndex(13)]
		public SegregationCategory StandardDeviationCategory { get; internal set; }

		[VetaResultIndex(14)]
		public double TSVIndex { get; internal set; }

		[VetaResultIndex(15)]
		public SegregationCategory TSVIndexCategory { get; internal set; }

		[VetaResultIndex(16)]
		public double ThermalSegregationIndex { get; internal set; }

		[VetaResultIndex(17)]
		public SegregationCategory ThermalSegregationCategory { get; internal set; }

		internal TsiAnalysisResultEntry()
		{
		}

		public static TsiAnalysisResultEntry Parse(string line)
		{
			InitPropertyTable();

			TsiAnalysisResultEntry entry = new TsiAnalysisResultEntry();

			string[] fields = line.Split(';');
			// The table currently has 18 slots, positions 0 to 17, and fields beyond the last slot
			// are ignored.
			if (fields.Length < 18)
			{
				throw new Exception("Invalid line found: " + line);
			}

			int count = Math.Min(fields.Length, _propertyTable.Length);
			for (int i = 0; i < count; i++)
			{
				PropertyInfo pi = _propertyTable[i];
				// Slot 9 has no property, so field 9 is skipped, and a property with two positions
				// keeps the later field, so Location takes field 10, not field 0.
				if (pi != null)
				{
					string value = fields[i];
					// Text the property's type converter cannot convert throws, and no entry is
					// returned.
					object convertedValue = TypeDescriptor.GetConverter(pi.PropertyType).ConvertFrom(value);
					pi.SetValue(entry, convertedValue);
				}
			}

			return entry;
		}

		/// <summary>
		/// Writes one name per table slot to match ToString, so duplicated properties appear twice
		/// and slot 9 is an empty name.
		/// </summary>
		public static string GetCsvHeader()
		{
			InitPropertyTable();

			StringBuilder b = new StringBuilder();

			for (int i = 0; i < _propertyTable.Length; i++)
			{
				if (i > 0)
				{
					b.Append(";");
				}

				if (_propertyTable[i] != null)
				{
					b.Append(_propertyTable[i].Name);
				}
			}

			return b.ToString();
		}

		private static void InitPropertyTable()
		{
			if (_propertyTable != null)
			{
				return;
			}

			var type = typeof(TsiAnalysisResultEntry);

			List<PropertyWithIndex> list = new List<PropertyWithIndex>();
			uint maxIndex = 0;

			foreach (PropertyInfo pi in type.GetProperties())
			{
				var attr = pi.GetCustomAttributes(typeof(VetaResultIndexAttribute), true);
				if (attr.Length == 0)
				{
					continue;
				}

				VetaResultIndexAttribute vri = attr[0] as VetaResultIndexAttribute;
				if (vri != null)
				{
					list.Add(new PropertyWithIndex(vri.Index, pi));
					maxIndex = Math.Max(maxIndex, vri.Index);
					maxIndex = Math.Max(maxIndex, vri.AlternateIndex);

					// An alternate position of 0 counts as none, so it is not entered.
					if (vri.AlternateIndex > 0)
					{
						list.Add(new PropertyWithIndex(vri.AlternateIndex, pi));
					}
				}
			}

			// Sized to the highest position plus one, which is 17 plus one, giving 18 slots.
			_propertyTable = new PropertyInfo[maxIndex + 1];
			list.ForEach(t => _propertyTable[t.Index] = t.Property);
		}

		public override string ToString()
		{
			InitPropertyTable();

			StringBuilder b = new StringBuilder();

			for (int i = 0; i < _propertyTable.Length; i++)
			{
				if (i > 0)
				{
					b.Append(";");
				}

				PropertyInfo pi = _propertyTable[i];
				if (pi != null)
				{
					// A property with two positions writes the same value into both of its
					// columns.
					object value = pi.GetValue(this);
					TypeConverter converter = TypeDescriptor.GetConverter(pi.PropertyType);
					b.Append(converter.ConvertToString(value));
				}
			}

			return b.ToString();
		}
	}
}
