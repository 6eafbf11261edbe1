using System.Windows.Forms;
using BribeRia.SenseSDK;
using Xunit;

namespace Tests
{
	public class ExampleTests
	{
		/// <summary>The README's example: a caller's form whose button asks through a message box.</summary>
		[Fact]
		public void ExampleFormAsksAndShowsTheAnswer()
		{
			using (var f = new ExampleForm()) {
				Ui.Show(f);
				f.List.Refresh();
				Ui.OnDialog(d => Ui.Click(Ui.Button(d, "Yes")));
				Ui.TapItem(f.List, f.List["ask"], 100);
				Assert.Equal("Yes", f.Text);
			}
		}
	}
}
