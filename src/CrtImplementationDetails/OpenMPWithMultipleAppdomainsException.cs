using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{
	/// <summary>
	/// An exception thrown in the event that the process loads multiple
	/// appdomains into a single process space that requires OpenMP.
	/// </summary>
	[Serializable]
	internal class OpenMPWithMultipleAppdomainsException : System.Exception
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="OpenMPWithMultipleAppdomainsException"/> class.
		/// </summary>
		public OpenMPWithMultipleAppdomainsException ()
		{
		}

		/// <summary>
		/// Deserializes an instance of the <see cref="OpenMPWithMultipleAppdomainsException"/> class.
		/// </summary>
		protected OpenMPWithMultipleAppdomainsException (
			SerializationInfo info,
			StreamingContext context )
			: base ( info, context )
		{
		}
	}
}
