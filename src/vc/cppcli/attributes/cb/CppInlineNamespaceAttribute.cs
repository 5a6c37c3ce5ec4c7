/*
 * Defines a repeatable assembly-level attribute whose constructor takes a name but keeps nothing.
 */
using System;

namespace vc.cppcli.attributes.cb
{
	[AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
	internal class CppInlineNamespaceAttribute : Attribute
	{
		public CppInlineNamespaceAttribute(string name)
		{
		}
	}
}
