namespace CybeNor.SDK
{
	using System;

	/// <summary>
	/// Media File Result.
	/// </summary>
	public class MediaFileResult
	{
		private byte[] m_FileData;
		private string m_MediaType;
		private string m_FileName;

		MediaFileResult()
		{

		}

		/// <summary>
		/// Create new media file result.
		/// </summary>
		/// <param name="fileData"></param>
		/// <param name="mediaType"></param>
		/// <param name="fileName"></param>
		public MediaFileResult(byte[] fileData, string mediaType, string fileName)
		{
			// All three arguments are required. The REST client passes an empty file name when the
			// reply names none.
			if (fileData == null)
			{
				throw new ArgumentNullException(nameof(fileData));
			}

			if (mediaType == null)
			{
				throw new ArgumentNullException(nameof(mediaType));
			}

			if (fileName == null)
			{
				throw new ArgumentNullException(nameof(fileName));
			}

			m_FileData = fileData;
			m_MediaType = mediaType;
			m_FileName = fileName;
		}

		/// <summary>
		/// Gets file data.
		/// </summary>
		public byte[] FileData
		{
			// Returns the array given to the constructor, not a copy.
			get { return m_FileData; }
		}

		/// <summary>
		/// Gets media type info.
		/// </summary>
		public string MediaType
		{
		  get { return m_MediaType; }
		}

		/// <summary>
		/// Gets suggested file name for save.
		/// </summary>
		public string FileName
		{
		  get { return m_FileName; }
		}
  }
}
