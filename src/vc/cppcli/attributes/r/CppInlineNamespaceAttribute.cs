/*
 * Declares an assembly-level attribute that takes a name and can be applied several times.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.Collections;

namespace vc.cppcli.attributes.r
{
	[AttributeUsage(System.AttributeTargets.Assembly, AllowMultiple = true)]
	class CppInlineNamespaceAttribute : System.Attribute
	{
		/// <summary>
		/// The name isn't stored; it remains only as the attribute's metadata argument.
		/// </summary>
		public CppInlineNamespaceAttribute(string name) { }
	}
}
