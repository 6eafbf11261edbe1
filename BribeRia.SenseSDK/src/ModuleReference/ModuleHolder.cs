/*
 * Keeps a static reference to this assembly's manifest module, set once by the static constructor
 * the first time the type is used.
 */
using System.Reflection;
using System.Runtime.CompilerServices;

namespace ModuleReference
{
    internal class ModuleHolder
    {
		internal static Module CurrentModule;

		public ModuleHolder()
		{
			ModuleInitialization.Initializer.Initialize();
		}

		static ModuleHolder()
		{
			ModuleInitialization.Initializer.Initialize();
			CurrentModule = typeof(ModuleHolder).Assembly.ManifestModule;
		}

		internal delegate void ObjectHandler(object o);
    }
}
