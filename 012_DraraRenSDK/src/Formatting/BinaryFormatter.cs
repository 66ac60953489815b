using System;
using System.IO;

namespace DraraRen.SDK.Formatting
{
	/// <summary>
	/// Writes and reads records on a stream. Each record is followed by a 4-byte checksum: the
	/// CRC-32 carried on from the previous record's checksum over this record's bytes, so the
	/// checksums form a chain and a changed, lost or moved record is noticed.
	/// </summary>
	public abstract class BinaryFormatter
	{
		private readonly Stream m_Stream;
		private readonly bool m_ValidateLastChecksum;
		private byte[] m_LastChecksum = new byte[4];

		/// <param name="validateLastChecksum">false reads the checksums without checking them</param>
		protected BinaryFormatter(Stream serializationStream, bool validateLastChecksum)
		{
			m_Stream = serializationStream;
			m_ValidateLastChecksum = validateLastChecksum;
		}

		/// <summary>
		/// Continues the chain of a stream whose last record ended with lastChecksum (used to append).
		/// </summary>
		protected BinaryFormatter(Stream serializationStream, byte[] lastChecksum)
			: this(serializationStream, true)
		{
			m_LastChecksum = lastChecksum;
		}

		protected abstract void Serialize(Stream serStream, object objectGraph);

		protected abstract object Deserialize(Stream serStream);

		/// <summary>
		/// Writes one record and its checksum at the stream's position.
		/// </summary>
		public void Serialize(object objectGraph)
		{
			using (MemoryStream ms = new MemoryStream())
			{
				Serialize(ms, objectGraph);
				byte[] record = ms.ToArray();
				m_LastChecksum = Checksum(m_LastChecksum, record);
				m_Stream.Write(record, 0, record.Length);
				m_Stream.Write(m_LastChecksum, 0, m_LastChecksum.Length);
			}
		}

		/// <summary>
		/// Reads the record at the stream's position; null at the end of the stream.
		/// </summary>
		/// <exception cref="SerializationException">the record does not match its checksum</exception>
		public object Deserialize()
		{
			long start = m_Stream.Position;
			if (start >= m_Stream.Length)
				return null;

			object objectGraph = Deserialize(m_Stream);
			byte[] record = new byte[m_Stream.Position - start];
			m_Stream.Position = start;
			m_Stream.Read(record, 0, record.Length);
			byte[] checksum = new byte[4];
			m_Stream.Read(checksum, 0, checksum.Length);

			if (m_ValidateLastChecksum && BitConverter.ToUInt32(checksum, 0) != BitConverter.ToUInt32(Checksum(m_LastChecksum, record), 0))
				throw new SerializationException("The checksum of the record at position " + start + " does not match.", null);

			m_LastChecksum = checksum;
			return objectGraph;
		}

		private static byte[] Checksum(byte[] lastChecksum, byte[] record)
		{
			uint crc = ~BitConverter.ToUInt32(lastChecksum, 0);
			foreach (byte b in record)
			{
				crc ^= b;
				for (int bit = 0; bit < 8; bit++)
					crc = (crc >> 1) ^ (0xEDB88320u & (0u - (crc & 1u)));
			}
			return BitConverter.GetBytes(~crc);
		}
	}
}
