/*
 * Writes and reads length-prefixed binary records for the types in the SerTypes namespace, on top
 * of a BinaryFormatter base class whose constructors it forwards unchanged. Each record is one
 * type-ID byte, then a four-byte length from BitConverter, then the payload produced by the
 * object's own ToByteArray. Deserialize reverses this in the same order: it reads the five-byte
 * header and checks the length. It then pulls the payload in through ReadFully and hands it to a
 * fresh instance of the type matching the ID through FromByteArray.
 */
using System;
using System.Text;
using System.IO;
using SerTypes;

namespace DraraRen.SDK.Formatting
{
	public class SerializationException : ArgumentException
	{
		internal SerializationException(string message, Exception innerException) 
			: base(message, innerException)
		{}
	}
	
	/// <summary>
	/// Serializer for the serializable types.
	/// </summary>
	public class SerTypesSerializer : BinaryFormatter
	{
		#region Constructors

		public SerTypesSerializer(Stream serializationStream) 
			: base(serializationStream, true)
		{ }

		public SerTypesSerializer(Stream serializationStream, bool validateLastChecksum) 
			: base(serializationStream, validateLastChecksum)
		{ }

		public SerTypesSerializer(Stream serializationStream, byte[] lastChecksum) 
			: base(serializationStream, lastChecksum)
		{}

		/// <summary>
		/// Only objects implementing IByteArrayConvertible can be written; any other object ends in
		/// a SerializationException that names its runtime type.
		/// </summary>
		protected sealed override void Serialize(Stream serStream, object objectGraph)
		{
			byte ID;
			byte[] bytes;
			
			IByteArrayConvertible objGraph = (objectGraph as IByteArrayConvertible);
			
			if (objGraph == null)
			{
				throw new SerializationException("The serType '" + objectGraph.GetType().Name + "' is unknown.", null);
			}
						
			bytes = objGraph.ToByteArray();
			
			// The cast keeps only the low byte of TypeID, and Deserialize casts that single byte
			// back to SerializableTypeID to choose the type.
			ID = (byte)objGraph.TypeID;
			serStream.WriteByte(ID);
			Int32 length = bytes.Length;

			// BitConverter uses the machine's byte order, and Deserialize reads the length back
			// with BitConverter.ToInt32 so both sides agree.
			serStream.Write(BitConverter.GetBytes(length), 0, 4);
			
			serStream.Write(bytes, 0, bytes.Length);
		}

		protected sealed override object Deserialize(Stream serStream)
		{
			SerializableTypeID id;
			Int32 length;
			byte[] bytes;
			
			byte[] header = new byte[5];
			ReadFully(serStream, header);

			id = (SerializableTypeID)header[0];
			length = BitConverter.ToInt32(header, 1);
			
			// Rejects negative lengths and, on seekable streams, lengths that run past the end;
			// e.g. a header claiming 200 bytes with 150 left throws here instead of allocating
			// first. Non-seekable streams rely on ReadFully to detect a short payload.
			if (length < 0 || (serStream.CanSeek && length > serStream.Length - serStream.Position))
			{
				throw new SerializationException("The record length " + length + " is invalid.", null);
			}
			
			// The payload is consumed even when the ID matches no branch below, so the stream is
			// left at the start of the next record and the caller just gets null.
			bytes = new byte[length];
			ReadFully(serStream, bytes);
			
			if (id == SerializableTypeID.ThermalRow)
			{
				ThermalRow row = new ThermalRow();
				row.FromByteArray(bytes);
				return row;
			}
			if (id == SerializableTypeID.PaveEvent)
			{
				PaveEvent ev = new PaveEvent();
				ev.FromByteArray(bytes);
				return ev;
			}
			if (id == SerializableTypeID.PaveEventV2)
			{
				PaveEventV2 ev = new PaveEventV2();
				ev.FromByteArray(bytes);
				return ev;
			}
			if (id == SerializableTypeID.AsphaltDeliveryBill)
			{
				AsphaltDeliveryBill adb = new AsphaltDeliveryBill();
				adb.FromByteArray(bytes);
				return adb;
			}
			if (id == SerializableTypeID.WeatherData)
			{
				WeatherData data = new WeatherData();
				data.FromByteArray(bytes);
				return data;
			}
			if (id == SerializableTypeID.ProjectSettings)
			{
				ProjectSettings settings = new ProjectSettings();
				settings.FromByteArray(bytes);
				return settings;
			}
			if (id == SerializableTypeID.ProjectSettingsV7)
			{
				ProjectSettingsV7 settings = new ProjectSettingsV7();
				settings.FromByteArray(bytes);
				return settings;
			}
			if (id == SerializableTypeID.SingleIRSpot)
			{
				SingleIRSpot spot = new SingleIRSpot();
				spot.FromByteArray(bytes);
				return spot;
			}
			if (id == SerializableTypeID.ProjectSettingsV8)
			{
				ProjectSettingsV8 settings = new ProjectSettingsV8();
				settings.FromByteArray(bytes);
				return settings;
			}
			if (id == SerializableTypeID.Thickness)
			{
				Thickness thickness = new Thickness();
				thickness.FromByteArray(bytes);
				return thickness;
			}
			
			// fallback
			return null;
		}

		/// <summary>
		/// Stream.Read may return fewer bytes than requested, so this loops until the buffer is
		/// full. A zero return means the stream ended mid-record and raises SerializationException.
		/// An empty buffer returns at once.
		/// </summary>
		private static void ReadFully(Stream stream, byte[] buffer)
		{
			int offset = 0;
			while (offset < buffer.Length)
			{
				int read = stream.Read(buffer, offset, buffer.Length - offset);
				if (read <= 0)
				{
					throw new SerializationException("The stream ended before the record was complete.", null);
				}
				offset += read;
			}
		}
		#endregion
	}
}
