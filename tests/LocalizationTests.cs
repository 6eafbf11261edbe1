/*
 * Checks the localization ResourceManager singleton. Keys match regardless of case, an unknown key
 * gives an empty string, and a Turkish thread culture must not stop a key containing i from
 * matching.
 */
using System.Globalization;
using System.Threading;
using BribeRia.SenseSDK.Localization;
using Xunit;

namespace Tests
{
	public class LocalizationTests
	{
		[Fact]
		public void ResourceManager_ReadsTheEmbeddedStringsOfItsCulture()
		{
			// Each test sets the shared instance's Culture itself, because the tests may run in
			// any order.
			ResourceManager.Instance.Culture = new CultureInfo("en-US");
			Assert.Equal("Cancel", ResourceManager.Instance.GetString("cancel"));
			Assert.Equal("OK", ResourceManager.Instance.GetString("Ok"));
			Assert.Equal(string.Empty, ResourceManager.Instance.GetString("unknown"));
		}

		[Fact]
		public void ResourceManager_FindsKeysWithAnIUnderATurkishCulture()
		{
			ResourceManager.Instance.Culture = new CultureInfo("en-US");
			CultureInfo current = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("tr-TR");
			try {
				Assert.Equal("Minute", ResourceManager.Instance.GetString("minute"));
			}
			finally {
				// The thread culture is restored in finally, so a failed assertion cannot leave
				// tr-TR behind for other tests.
				Thread.CurrentThread.CurrentCulture = current;
			}
		}
	}
}
