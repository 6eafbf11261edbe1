using System.Windows.Forms;
using BribeRia.SenseSDK;
using BribeRia.SenseSDK.DrawingCE;

// A caller's form: a header, and a list with a divider, a switch and a button that opens a
// message box.
public class ExampleForm : Form
{
	public readonly SenseListControl List = new SenseListControl { Dock = DockStyle.Fill };

	public ExampleForm()
	{
		var button = new SensePanelButtonItem("ask") { Text = "Ask" };
		button.OnClick += sender => Text = SenseAPIs.SenseMessageBox.Show("Really?", "Question", SenseMessageBoxButtons.YesNo).ToString();

		List.BeginUpdate();
		List.AddItem(new SensePanelDividerItem("settings", "Settings"));
		List.AddItem(new SensePanelOnOffItem("wifi") { PrimaryText = "Wi-Fi" });
		List.AddItem(button);
		List.EndUpdate();
		Controls.Add(List);
		Controls.Add(new SenseHeaderControl { Text = "Example", Dock = DockStyle.Top });
	}

	static void Main() { Application.Run(new ExampleForm()); }
}
