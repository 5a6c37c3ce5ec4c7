using System;
using System.Runtime.Serialization;
using System.Security;

namespace CrtImplementationDetails
{

	/// <summary>
	/// A specialized <see cref="ModuleLoadException"/> class that also carries a nested
	/// exception which occurred after the primary exception.
	/// </summary>
	[Serializable]
	internal class ModuleLoadExceptionHandlerException : ModuleLoadException
	{
		/// <summary>
		/// The string used to format exception results.
		/// </summary>
		private const string formatString =
			"\n" +
			"{0}: {1}\n" +
			"--- Start of primary exception ---\n" +
			"{2}\n" +
			"--- End of primary exception ---\n" +
			"\n" +
			"--- Start of nested exception ---\n" +
			"{3}\n" +
			"--- End of nested exception ---\n";

		/// <summary>
		/// Represents any exception that occurs in response to an initial
		/// <see cref="ModuleLoadException"/>.
		/// </summary>
		private System.Exception m_NestedException;

		/// <summary>
		/// Deserializes an instance of <see cref="ModuleLoadExceptionHandlerException"/>.
		/// </summary>
		protected ModuleLoadExceptionHandlerException( SerializationInfo info, StreamingContext context )
			: base ( info, context )
		{
			// Reads back the nested exception under the same "NestedException" key that
			// GetObjectData writes.
			NestedException = (System.Exception) ( info.GetValue ( "NestedException", typeof(System.Exception) ) );
			GC.KeepAlive( this );
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ModuleLoadExceptionHandlerException"/> class.
		/// </summary>
		public ModuleLoadExceptionHandlerException (
			String message,
			System.Exception innerException,
			System.Exception nestedException )
			: base ( message, innerException )
		{
			NestedException = nestedException;
		}

		/// <summary>
		/// Gets or sets the nested exception of this <see cref="ModuleLoadExceptionHandlerException"/>.
		/// </summary>
		public System.Exception NestedException
		{
			get
			{
				return m_NestedException;
			}
			set
			{
				m_NestedException = value;
			}
		}

		/// <summary>
		/// Creates and returns a string representation of the current <see cref="ModuleLoadExceptionHandlerException"/>.
		/// </summary>
		public override String ToString ()
		{
			// Missing parts are replaced with empty strings, so the format always gets four values
			// and never prints "null".
			String formattedInner = (InnerException == null) ?
				String.Empty : InnerException.ToString();

			String formattedNested = (m_NestedException == null) ?
				String.Empty : m_NestedException.ToString();

			object[] formatParams = new object[]
			{
				GetType(),
				(Message == null) ? String.Empty : Message,
				(formattedInner == null) ? String.Empty : formattedInner,
				(formattedNested == null) ? String.Empty : formattedNested
			};

			// The format places the type and message first, followed by the primary and nested
			// exception blocks, each between start and end marker lines.
			String ret = String.Format(
				formatString,
				formatParams );
			GC.KeepAlive( this );
			return ret;
		}

		/// <summary>
		/// Sets the <see cref="System.Runtime.Serialization.SerializationInfo" /> object with the exception information and the nested exception.
		/// </summary>
		[SecurityCritical]
		public override void GetObjectData (
			SerializationInfo info,
			StreamingContext context )
		{
			// The base data is written first, then the nested exception is added under the key the
			// deserializing constructor reads.
			base.GetObjectData (
				info,
				context );
			info.AddValue (
				"NestedException",
				m_NestedException,
				typeof(System.Exception) );
			GC.KeepAlive( this );
		}
	}
}
