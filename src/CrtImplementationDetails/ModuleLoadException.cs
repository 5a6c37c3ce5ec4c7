using System;
using System.Runtime.Serialization;

namespace CrtImplementationDetails
{

	/// <summary>
	/// A specialized <see cref="System.Exception" /> class for failures while loading a module.
	/// </summary>
	[Serializable]
	internal class ModuleLoadException : System.Exception
	{
		/// <summary>
		/// Deserializes an instance of <see cref="ModuleLoadException"/>.
		/// </summary>
		protected ModuleLoadException( SerializationInfo info, StreamingContext context )
			: base ( info, context )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleLoadException"/> class.
		/// </summary>
		public ModuleLoadException(
			String message,
			System.Exception innerException )
			: base ( message, innerException )
		{
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleLoadException"/> class.
		/// </summary>
		public ModuleLoadException( String message )
			: base ( message )
		{
		}

		/// <summary>
		/// A string used to identify nested exceptions.
		/// </summary>
		public const string Nested =
			"A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n";
	}
}
