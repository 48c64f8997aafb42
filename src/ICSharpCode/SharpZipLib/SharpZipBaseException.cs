using System;
using System.Runtime.Serialization;

namespace ICSharpCode.SharpZipLib
{
	/// <summary>
	/// SharpZipBaseException is the base exception class for SharpZipLib.
	/// All exceptions thrown by SharpZipLib inherit from this class.
	/// </summary>
	[Serializable]
	public class SharpZipBaseException : ApplicationException
	{
		/// <summary>
		/// Initializes an instance of the SharpZipBaseException class
		/// </summary>
		/// <param name="info">The <see cref="SerializationInfo"/> to use.</param>
		/// <param name="context">The <see cref="StreamingContext"/> to use.</param>
		protected SharpZipBaseException(SerializationInfo info, StreamingContext context) : base(info, context)
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="SharpZipBaseException"/> class with default properties.
		/// </summary>
		public SharpZipBaseException()
			: base()
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SharpZipBaseException"/>
		/// class with a specified error message.
		/// </summary>
		/// <param name="message">The error message that explains the reason for the exception</param>
		public SharpZipBaseException(string message)
			: base(message)
		{
		}
		
		/// <summary>
		/// Initializes a new instance of the <see cref="SharpZipBaseException"/> class.
		/// </summary>
		/// <param name="message">A message that describes the error.</param>
		/// <param name="innerException">The inner exception</param>
		public SharpZipBaseException(string message, Exception innerException)
			: base (message, innerException) 
		{   
		}
	}  
}
