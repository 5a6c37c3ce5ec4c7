using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
	/// <summary>
	/// A specialized <see cref="System.Exception" /> class.
	/// </summary>
	[Serializable]
	internal class Exception : System.Exception
	{
		/// <summary>
		/// Deserializes an instance of <see cref="Exception"/>.
		/// </summary>
		protected Exception (
			SerializationInfo info,
			StreamingContext context )
			: base ( info,
			context )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Exception"/> class.
		/// </summary>
		public Exception (
			String message,
			System.Exception innerException )
			: base ( message,
			innerException )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="Exception"/> class.
		/// </summary>
		public Exception ( String message )
			: base ( message )
		{
		}
	}
}
