/*
 * Marker attribute with no properties; its constructor only calls the empty module initializer.
 */
using System;

namespace System.Runtime.CompilerServices
{
	public sealed class SuppressIldasmAttribute : Attribute
	{
		public SuppressIldasmAttribute()
		{
			ModuleInitialization.Initializer.Initialize();
		}
	}
}
