// Stand-in for AxSHDocVw.AxWebBrowser, the wrapper of Internet Explorer's WebBrowser ActiveX control,
// which Mono cannot host: it has no COM/ActiveX. It renders no HTML. It keeps the address it was last
// sent to and shows the text of that page, so that each page it loads can be seen.
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace AxSHDocVw
{
	/// <summary>
	/// Stand-in for the browser control, with only the members that Form1 uses.
	/// </summary>
	public class AxWebBrowser : System.Windows.Forms.TextBox, ISupportInitialize
	{
		public AxWebBrowser()
		{
			this.Multiline = true;
			this.ReadOnly = true;
			this.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
		}

		/// <summary>
		/// The address of the page it was last sent to.
		/// </summary>
		public string LocationURL { get; private set; }

		public ContainerControl ContainingControl { get; set; }

		public AxHost.State OcxState { get; set; }

		public void BeginInit() {}

		public void EndInit() {}

		/// <summary>
		/// Loads the page at URL, a file path or about:blank, which shows nothing. The other
		/// arguments are taken as the control takes them, and not used.
		/// </summary>
		public void Navigate(string URL, ref object Flags, ref object TargetFrameName, ref object PostData, ref object Headers)
		{
			LocationURL = URL;
			this.Text = URL == "about:blank" ? "" : File.ReadAllText(URL);
		}
	}
}
