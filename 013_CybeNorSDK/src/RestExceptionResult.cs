namespace CybeNor.SDK
{
	using System;


	/// <summary>
	/// Rest Exception Result.
	/// </summary>
	class RestExceptionResult
	{
		/// <summary>
		/// Filled by name from a JSON error body; the client reads only ExceptionMessage.
		/// </summary>
		public string Message { get; set; }
		public string ExceptionMessage { get; set; }
		public string ExceptionType { get; set; }
	}
}
