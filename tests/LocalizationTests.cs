using System.Globalization;
using BribeRia.SenseSDK.Localization;
using Xunit;

namespace Tests
{
	public class LocalizationTests
	{
		[Fact]
		public void ResourceManager_ReadsTheEmbeddedStringsOfItsCulture()
		{
			ResourceManager.Instance.Culture = new CultureInfo("en-US");
			Assert.Equal("Cancel", ResourceManager.Instance.GetString("cancel"));
			Assert.Equal("OK", ResourceManager.Instance.GetString("Ok"));
			Assert.Equal(string.Empty, ResourceManager.Instance.GetString("unknown"));
		}
	}
}
