using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace CrtImplementationDetails
{
	/// <summary>
	/// Load-time state of the module: the 8-byte slot that holds the GCHandle of the current
	/// error message (read through ErrorMessageHandle).
	/// </summary>
	[NativeCppClass]
	[StructLayout(LayoutKind.Sequential, Size = 8)]
	internal struct LanguageSupport
	{
		private long mErrorMessage;
	}

	/// <summary>
	/// How far one stage of module start or shutdown got.
	/// </summary>
	internal enum Progress
	{
		NotAttempted = 0,
		Started = 1,
		Finished = 2
	}

	/// <summary>
	/// Marks this module, so its handle can be found from a type.
	/// </summary>
	internal class ThisModule
	{
	}
}
