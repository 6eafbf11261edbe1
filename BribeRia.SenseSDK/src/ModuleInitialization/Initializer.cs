/*
 * Initializer hook called from constructors; Initialize has an empty body, so calling it does
 * nothing.
 */
namespace ModuleInitialization
{
	internal class Initializer
	{
		private static bool _initialized = false;

		internal static void Initialize()
		{
		}
	}
}
