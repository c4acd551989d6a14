/*
 * Previews CSS chat themes by listing the .css files of a chosen folder and, when one is selected,
 * writing an HTML page that links that stylesheet to a built-in sample conversation, then loading
 * the page into an embedded web browser control. The constructor builds the controls and reads the
 * settings file (folder, window position and size), which on success also fills the style list. It
 * then completes the sample markup and shows a blank page. Selecting an entry rebuilds the page,
 * and the refresh and browse buttons reload the list. On closing, the settings are written back in
 * the key = value form the loader parses.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Text;
using System.IO;

namespace kSytle_View
{
	/// <summary>
	/// Single window of the application; its fields hold the settings read at start-up and the
	/// sample markup that every page rebuild shares.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		/// <summary>
		/// Embedded browser ActiveX control that displays each generated page; it sits inside
		/// panel1 and fills it.
		/// </summary>
		private AxSHDocVw.AxWebBrowser widok;
		private System.Windows.Forms.TextBox tb_sciezka;
		private System.Windows.Forms.Button b_odswiez;

		private string sciezka = null;
		/// <summary>
		/// Folder last used to list styles, set from the settings file, the text box or the browse
		/// dialog, and written back on closing. It stays null when no settings were loaded and no
		/// list load happened, and then closing saves an empty dir value.
		/// </summary>
		private string katalog_bierzacy;
		/// <summary>
		/// Set by each WczytajStyle call and only read within it.
		/// </summary>
		private System.IO.DirectoryInfo curDir = null;

		/// <summary>
		/// o and flags are passed by reference to Navigate as its optional arguments; both are null
		/// until the constructor gives them values.
		/// </summary>
		private object o = null;
		private System.Windows.Forms.ListBox lb_style;
		private System.Windows.Forms.Panel panel1;
		private System.Windows.Forms.Button b_browse;
		private object flags = null;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Sample conversation markup. This opening part is set here, and WczytajRozmowe appends
		/// the rest once at start-up. Every page rebuild puts the whole buffer into the body, so
		/// these div and span class names are what a previewed stylesheet gets to style.
		/// </summary>
		private System.Text.StringBuilder rozmowa=new StringBuilder("<div class=\"quickeventnormal\"><span class=\"body\">Wczytano z historii ostatni¹ rozmowê</span></div><div class=\"send\"><div class=\"header\"><span class=\"nick\">kasia:</span><span class=\"timestamp\">(10:12)</span><span class=\"extinfo\">Tytu³ wiadomoœci</span></div><div class=\"body\">Czesc, jak Ci leci?</div></div><div class=\"sendnext\"><div class=\"body\">Jestes?</div></div><div class=\"sendnext\"><div class=\"header\"><span class=\"timestamp\">(10:13)</span></div><div class=\"body\">Tekst wiadomosci<br/>Hej, jestes? Patrz co mam: <a href=\"\">nowosci</a> aljhfl aheklr halkehr lakjer klagekl alwkya;ejlisu;kawyt pwrkjyaw4;otyuowet rtryt[0wet lewt getjsretg puirwjhghgglksrug isrewytuo sehr 'psyr;g</div></div>");

		private string sciezka_css="C:\\Programy\\Konnekt\\themes\\rid-dark.css";
		/// <summary>
		/// Relative name, so the settings file is read and written in the process's current working
		/// directory.
		/// </summary>
		private string plik_konf = "kstyle_viewer_conf.ini";

		/// <summary>
		/// Order matters: the controls must exist before the settings loader writes to the text
		/// box, list and window bounds, and the sample markup is complete before any style can be
		/// selected.
		/// </summary>
		public Form1()
		{
			InitializeComponent();

			WczytajKonfiguracje();
			WczytajRozmowe();
			sciezka="c:\\";
			o=string.Empty;
			flags=0;

			// Shows an empty page until a style is picked; flags is the boxed int 0, and the three
			// other optional arguments share the same empty string.
			widok.Navigate("about:blank",ref flags,ref o,ref o,ref o);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Form1));
			this.tb_sciezka = new System.Windows.Forms.TextBox();
			this.b_odswiez = new System.Windows.Forms.Button();
			this.widok = new AxSHDocVw.AxWebBrowser();
			this.lb_style = new System.Windows.Forms.ListBox();
			this.panel1 = new System.Windows.Forms.Panel();
			this.b_browse = new System.Windows.Forms.Button();
			((System.ComponentModel.ISupportInitialize)(this.widok)).BeginInit();
			this.panel1.SuspendLayout();
			this.SuspendLayout();
			// 
			// tb_sciezka
			// 
			this.tb_sciezka.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tb_sciezka.Location = new System.Drawing.Point(136, 304);
			this.tb_sciezka.Name = "tb_sciezka";
			this.tb_sciezka.Size = new System.Drawing.Size(272, 20);
			this.tb_sciezka.TabIndex = 0;
			this.tb_sciezka.Text = "";
			// 
			// b_odswiez
			// 
			this.b_odswiez.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.b_odswiez.Location = new System.Drawing.Point(448, 304);
			this.b_odswiez.Name = "b_odswiez";
			this.b_odswiez.Size = new System.Drawing.Size(64, 23);
			this.b_odswiez.TabIndex = 1;
			this.b_odswiez.Text = "Odśwież";
			this.b_odswiez.Click += new System.EventHandler(this.b_odswiez_Click);
			// 
			// widok
			// 
			this.widok.AllowDrop = true;
			this.widok.ContainingControl = this;
			this.widok.Dock = System.Windows.Forms.DockStyle.Fill;
			this.widok.Enabled = true;
			this.widok.Location = new System.Drawing.Point(0, 0);
			this.widok.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("widok.OcxState")));
			this.widok.Size = new System.Drawing.Size(376, 288);
			this.widok.TabIndex = 3;
			// 
			// lb_style
			// 
			this.lb_style.Anchor = (System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left));
			this.lb_style.Location = new System.Drawing.Point(8, 8);
			this.lb_style.Name = "lb_style";
			this.lb_style.Size = new System.Drawing.Size(120, 316);
			this.lb_style.TabIndex = 4;
			this.lb_style.SelectedIndexChanged += new System.EventHandler(this.lb_style_SelectedIndexChanged);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.panel1.Controls.Add(this.widok);
			this.panel1.Location = new System.Drawing.Point(136, 8);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(376, 288);
			this.panel1.TabIndex = 5;
			// 
			// b_browse
			// 
			this.b_browse.Anchor = (System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.b_browse.Location = new System.Drawing.Point(416, 304);
			this.b_browse.Name = "b_browse";
			this.b_browse.Size = new System.Drawing.Size(24, 24);
			this.b_browse.TabIndex = 6;
			this.b_browse.Text = "B";
			this.b_browse.Click += new System.EventHandler(this.b_browse_Click);
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(528, 339);
			this.Controls.Add(this.b_browse);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.lb_style);
			this.Controls.Add(this.b_odswiez);
			this.Controls.Add(this.tb_sciezka);
			this.Name = "Form1";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "kStyle Viewer v. 0.0.2.0 by EvdaVik http://kstyle-viewer.example";
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Form1_Closing);
			((System.ComponentModel.ISupportInitialize)(this.widok)).EndInit();
			this.panel1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main() 
		{
			// STAThread gives the UI thread the single-threaded apartment that the ActiveX browser
			// control and the folder dialog need.
			Application.Run(new Form1());
		}

		/// <summary>
		/// Each line's key is the trimmed text before the first '=' and its value is the trimmed
		/// text after it, and unknown keys are ignored. Any exception (a missing file, an empty
		/// line or one with no '=', a non-numeric number) ends the load silently. Settings already
		/// applied are kept, and the style list is not filled.
		/// </summary>
		private void WczytajKonfiguracje()
		{
			StreamReader sr=null;
			try
			{
				sr=new StreamReader(plik_konf);
				string temp, nazwa;
				while((temp=sr.ReadLine())!=null)
				{
					nazwa=temp.Substring(0,temp.IndexOf('=')).Trim();
					switch(nazwa)
					{
						case "dir":
							katalog_bierzacy=temp.Substring(temp.IndexOf('=')+1).Trim();
							tb_sciezka.Text=katalog_bierzacy;
							break;
						case "xy":
							string wartosc=temp.Substring(temp.IndexOf('=')+1).Trim();
							// The value is two integers joined by ';', so "xy = 120;80" puts the
							// window at (120, 80); StartPosition is Manual, so the form keeps this
							// location when shown.
							this.Location=new System.Drawing.Point(System.Convert.ToInt32(wartosc.Split(';')[0].Trim()), System.Convert.ToInt32(wartosc.Split(';')[1].Trim()));
							break;
						case "wh":
							wartosc=temp.Substring(temp.IndexOf('=')+1).Trim();
							// Same format as xy, read as width;height of the whole window, outer
							// frame included.
							this.Size=new System.Drawing.Size(System.Convert.ToInt32(wartosc.Split(';')[0].Trim()), System.Convert.ToInt32(wartosc.Split(';')[1].Trim()));
							break;
					}
				}
				// Lists the styles of the folder just placed in the text box; with no dir key the
				// box stays empty and so does the list.
				WczytajStyle();
			}
			catch{}
			// Closes the file however loading ends, so that saving on close can write it.
			finally{if(sr!=null) sr.Close();}
		}

		/// <summary>
		/// Appends the remaining sample entries to the buffer started in the field initializer, one
		/// block per kind of chat event: status changes, received and sent messages, warnings, SMS
		/// and file transfers. It is called once from the constructor; a second call would repeat
		/// every block in the preview.
		/// </summary>
		private void WczytajRozmowe()
		{
			rozmowa.Append(" <div class=\"status\"> ");
			rozmowa.Append("<span class=\"timestamp\">(10:15)</span> ");
			rozmowa.Append("<span class=\"body\"> Zaraz Wracam ");
			rozmowa.Append("<span class=\"name\">Tomek</span> ");
			rozmowa.Append("<span class=\"info\"> \"river flows frozen\"</span>   ");
			rozmowa.Append("</span>");
			rozmowa.Append("</div> ");
     
			rozmowa.Append("<div class=\"recv\">");
			rozmowa.Append("<div class=\"header\">");
			rozmowa.Append("<span class=\"nick\">Tomek:</span>");
			rozmowa.Append("<span class=\"timestamp\">(10:20)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("Milo Cie znowu widziec (slyszec) :>");
			rozmowa.Append("</div>");
			rozmowa.Append("</div>");
    
			rozmowa.Append("<div class=\"recvnext\">");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("<a href=\"#\">Nastepna wiadomosc</a>, troche pofloodujemy:");
			rozmowa.Append("</div>");
			rozmowa.Append("</div>");
     
			rozmowa.Append("   <div class=\"recvnext\">");
			rozmowa.Append("<div class=\"header\">");
			rozmowa.Append("<span class=\"timestamp\">(10:20)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("Cras ut lorem venenatis odio euismod adipiscing. Curabitur ut elit sed mi molestie porttitor. Donec et orci ac diam elementum mattis. Mauris purus. Fusce blandit tellus sit amet pede. Fusce eleifend turpis eget mauris. Fusce quis sapien. Sed lacinia. Praesent smod posuere diam.");
			rozmowa.Append("</div>");
			rozmowa.Append("</div> ");

			rozmowa.Append("   <div class=\"quickeventwarning\">");
			rozmowa.Append("<span class=\"body\">Wpisz wiadomoœæ!</span>");
			rozmowa.Append("</div>");

			rozmowa.Append("<div class=\"send\">");
			rozmowa.Append("<div class=\"header\">");
			rozmowa.Append("<span class=\"nick\">kasia:</span>");
			rozmowa.Append("<span class=\"timestamp\">(10:21)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("Lorem ipsum dolor sit amet, consectetuer adipiscing elit. Suspendisse vulputate felis ut est. Vivamus congue. Nullam consequat. Etiam elit ipsum, pulvinar in, commodo sed, malesuada et, wisi. Maecenas nunc odio, interdum et, mollis eget, egestas quis, enim. Vestibulum augue leo, molestie ut, sollicitudin sit amet, ultricies eu, diam. Nam vel metus. Donec non ligula at augue dictum mollis. In tristique convallis erat. In pharetra, ligula vitae fringilla ultrices, turpis tellus scelerisque magna, vitae imperdiet nibh quam nec justo. Etiam diam purus, vestibulum id, placerat nec, varius et, augue. Maecenas vitae nulla et est iaculis scelerisque. Mauris tempus sagittis ligula. Nunc consectetuer sem vitae nisl. Praesent sit amet turpis. Sed rutrum blandit tellus. Suspendisse in enim. Ut vel mi.<br/><br/>");
			rozmowa.Append("Donec nec lacus. Class aptent taciti sociosqu ad litora torquent per conubia nostra, per inceptos hymenaeos. Nulla lobortis vehicula leo. Sed eleifend interdum ante. Mauris vel magna ac diam imperdiet bibendum. Sed metus ipsum, dictum a, scelerisque vitae, interdum ac, massa. Cras lobortis odio at augue. Aenean fermentum bibendum purus. Ut congue interdum turpis. Ut quis mi a ligula viverra hendrerit. Nulla facilisi. Nullam lacinia, ligula ac congue feugiat, risus diam fringilla tellus, condimentum volutpat eros risus sit amet dolor.<br/><br/>");
			rozmowa.Append("Proin et urna. Morbi in odio. In mauris tellus, tincidunt vitae, ultrices a, sollicitudin sit amet, nulla. Praesent consequat, lectus auctor imperdiet dapibus, risus turpis feugiat orci, sit amet tempus quam erat a purus. Nullam neque nulla, fringilla ut, dictum id, luctus placerat, urna. Sed vel velit. Fusce eget erat a quam auctor pulvinar. Phasellus vel neque eu risus feugiat sagittis. Nulla est. Duis sed massa. Duis ac leo quis sapien fringilla posuere. Nam facilisis lorem. Nullam bibendum, wisi quis ultrices bibendum, sem pede volutpat sem, ut ultrices odio nisl ut ligula. Cras ligula est, tempus et, tempus vitae, pretium eget, ipsum. Integer blandit mattis wisi. Curabitur eget tellus at neque vulputate dignissim. Phasellus leo nibh, euismod ac, congue vel, interdum et, turpis. Fusce viverra aliquet wisi.");
			rozmowa.Append("</div>");
			rozmowa.Append("</div>");
    
			rozmowa.Append("<div class=\"quickeventnormal\">");
			rozmowa.Append("<span class=\"timestamp\">(10:21)</span>");
			rozmowa.Append("<span class=\"body\">Jakieœ tam zg³oszenie</span>");
			rozmowa.Append("</div>");

			rozmowa.Append("<div class=\"recv\">");
			rozmowa.Append("<div class=\"header\">");
			rozmowa.Append("<span class=\"nick\">Tomek:</span>");
			rozmowa.Append("<span class=\"timestamp\">(10:21)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("Cio? :]");
			rozmowa.Append("</div>");
			rozmowa.Append("</div>");
    
			rozmowa.Append("<div class=\"sms\">");
			rozmowa.Append("<div class=\"header\"> SMS");
			rozmowa.Append("od <span class=\"nick\">Kasia</span>  ");
			rozmowa.Append("do <span class=\"dest\">Tomek</span>");
			rozmowa.Append("wys³ano: <span class=\"timestamp\">(10:25)</span>");
			rozmowa.Append("bramka: <span class=\"extinfo\">Era Platna</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("Lorem ipsum dolor sit amet, consectetuer adipiscing elit. Suspendisse vulputate felis ut est. Vivamus congue. Nullam consequat. Etiam elit ipsum, pulvinar in, commodo sed, malesuada et, wisi. Maecenas nunc odio, interdum et, mollis eget, egestas quis, enim. Vestibulum augue leo, molestie ut, sollicitudin sit amet, ultricies eu, diam.");
			rozmowa.Append("</div>");
			rozmowa.Append("</div>");
    
			rozmowa.Append("<div class=\"status\">");
			rozmowa.Append("<span class=\"timestamp\">(10:16)</span>");
			rozmowa.Append("<span class=\"body\"> Pogadam");
			rozmowa.Append("<span class=\"name\">Kasia</span>");
			rozmowa.Append("<span class=\"info\"> \"We who aspire to the truth and pursue its strenght. Shall we not hunt the bastards down with our might.\"</span>  ");
			rozmowa.Append("</span>");
			rozmowa.Append("</div> ");

			// File-transfer block: besides header and body it carries path, filesize,
			// filetransfered, filetransfertime, filetransfer and fileerror rows, each value
			// wrapped in a span of class value.
			rozmowa.Append("<div class=\"filesend\">   ");
			rozmowa.Append("<div class=\"header\">Plik:");
			rozmowa.Append("<span class=\"filename\">\"mupet.zip\"</span>  ");
			rozmowa.Append("wyslany do <span class=\"dest\">Tomek</span>");
			rozmowa.Append("odebrany od <span class=\"nick\">kasia</span>");
			rozmowa.Append("<span class=\"timestamp\">(10:33)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"path\">Plik <a href=\"\">C:\\Downloads\\</a> - <span class=\"value\">mupet.zip</span></div>");
			rozmowa.Append("<div class=\"filesize\">Rozmiar: <span class=\"value\">90KB</span></div>");
			rozmowa.Append("<div class=\"filetransfered\">Przeslano: <span class=\"value\">70%</span></div>");
			rozmowa.Append("<div class=\"filetransfertime\">Czas: <span class=\"value\">666 min</span></div> ");
			rozmowa.Append("<div class=\"filetransfer\">Transfer: <span class=\"value\">93.33 KB/s</span></div>  ");
			rozmowa.Append("<div class=\"fileerror\">Blad: <span class=\"value\">Error</span></div> ");
			rozmowa.Append("<div class=\"body\"></div>   ");
			rozmowa.Append("</div>");
    
			rozmowa.Append("<div class=\"recv\">");
			rozmowa.Append("<div class=\"header\">");
			rozmowa.Append("<span class=\"nick\">Tomek:</span>");
			rozmowa.Append("<span class=\"timestamp\">(10:35)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("Dzieki za plik.");
			rozmowa.Append("</div>");
			rozmowa.Append("</div>");
    
			rozmowa.Append("<div class=\"send\">");
			rozmowa.Append("<div class=\"header\">");
			rozmowa.Append("<span class=\"nick\">kasia:</span>");
			rozmowa.Append("<span class=\"timestamp\">(10:35)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("spoko.");
			rozmowa.Append("</div>");
			rozmowa.Append("</div>");
    
			rozmowa.Append("<div class=\"recv\">");
			rozmowa.Append("<div class=\"header\">");
			rozmowa.Append("<span class=\"nick\">Tomek:</span>");
			rozmowa.Append("<span class=\"timestamp\">(10:36)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"body\">");
			rozmowa.Append("teraz ja. lubie tego sluchaæ jak jestem sam w domu.");
			rozmowa.Append("</div>");
			rozmowa.Append("</div>");
    
			rozmowa.Append("<div class=\"filerecv\">  ");
			rozmowa.Append("<div class=\"header\">Plik");
			rozmowa.Append("<span class=\"filename\">\"gotki.mpg\"</span>  ");
			rozmowa.Append("wyslany od <span class=\"dest\">Tomek</span>");
			rozmowa.Append("odebrany do <span class=\"nick\">Kasia</span>");
			rozmowa.Append("<span class=\"timestamp\">(10:39)</span>");
			rozmowa.Append("</div>");
			rozmowa.Append("<div class=\"path\">Plik: <a href=\"#\">c:\\xxx\\</a> - <span class=\"value\">gotki.mpg</span></div>");
			rozmowa.Append("<div class=\"filesize\">Rozmiar: <span class=\"value\">85200KB</span></div>");
			rozmowa.Append("<div class=\"filetransfered\">Przeslano: <span class=\"value\">100%</span></div>");
			rozmowa.Append("<div class=\"filetransfertime\">Czas: <span class=\"value\">2 min</span></div> ");
			rozmowa.Append("<div class=\"filetransfer\">Transfer: <span class=\"value\">128 kB/s</span></div>  ");
			rozmowa.Append("</div>");
		}

		/// <summary>
		/// Regenerates the preview by joining the text box folder and the selected file name into
		/// the stylesheet href, writing a full HTML page with the sample buffer as its body to a
		/// fixed file on drive C, and then navigating the browser to that file. It returns without
		/// any change when nothing is selected or the file cannot be opened.
		/// </summary>
		private void PrzeladujWidok()
		{
			if(lb_style.SelectedIndex==-1) return;
			StreamWriter sw;
			try { sw=new StreamWriter("c:\\kStyleViewer_example.html"); }
			catch {return;}
			
			// A separator is added only when missing, so "C:\themes" and "a.css" give
			// "C:\themes\a.css", and "C:\themes\" is left as is. An empty text box links "a.css" alone.
			sciezka_css=tb_sciezka.Text;
			if(sciezka_css.Length>0 && sciezka_css[sciezka_css.Length-1]!='\\'
				&& sciezka_css[sciezka_css.Length-1]!='/' )
				sciezka_css+='\\';

			// The href uses the text box as it is now, so if the box was edited after the list was
			// loaded, the link points into the edited folder rather than the listed one.
			sciezka_css+=lb_style.SelectedItem.ToString();

			// The file is rewritten in full on each call, so it always holds only the page for the
			// latest selection.
			sw.WriteLine("<html><link rel=\"stylesheet\" type=\"text/css\" href=\""
				+sciezka_css+"\" /><head></head><body>"+rozmowa.ToString()+"</body></html>");
			sw.Flush();
			sw.Close();

			widok.Navigate("c:\\kStyleViewer_example.html",ref flags,ref o,ref o,ref o);
		}

		/// <summary>
		/// Runs on every selection change, so moving through the list with the arrow keys previews
		/// each style in turn.
		/// </summary>
		private void lb_style_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			PrzeladujWidok();
		}

		/// <summary>
		/// Re-reads the folder in the text box, picking up an edited path or files added since the
		/// last listing; it does not rebuild the page.
		/// </summary>
		private void b_odswiez_Click(object sender, System.EventArgs e)
		{
			WczytajStyle();
		}

		/// <summary>
		/// Clears the list, then adds the name of every entry whose extension is .css in any letter
		/// case, such as Dark.CSS. GetFileSystemInfos returns folders as well as files, so a folder
		/// named like x.css is listed too. A path DirectoryInfo rejects, such as an empty one, or a
		/// folder that does not exist leaves the list empty.
		/// </summary>
		private void WczytajStyle()
		{
			lb_style.Items.Clear();
			// The folder is recorded before it is checked, so even an invalid path is what closing
			// saves.
			katalog_bierzacy=tb_sciezka.Text;
			try{curDir=new DirectoryInfo(katalog_bierzacy);}
			catch{return;}
			if(!curDir.Exists) return;

			FileSystemInfo[] pliki;
			pliki=curDir.GetFileSystemInfos();
			for(int i=0;i<pliki.Length;i++)
			{
				if(pliki[i].Extension.ToLower()==".css")
				{
					lb_style.Items.Add(pliki[i].Name);
				}
			}
		}

		/// <summary>
		/// Overwrites the settings file with dir, xy and wh lines, for example "wh = 640;480" from
		/// the window's current outer size. If writing fails, an error box is shown and closing
		/// still goes on, since e.Cancel is left unset.
		/// </summary>
		private void Form1_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			try
			{
				// A StreamReader opened on a path detects the UTF-8 byte order mark written here
				// by default, so the loader still reads the first key as dir.
				StreamWriter sw=new StreamWriter(plik_konf, false, Encoding.UTF8);
				sw.WriteLine("dir = "+katalog_bierzacy);
				sw.WriteLine("xy = "+this.Location.X.ToString()+";"+this.Location.Y.ToString());
				sw.WriteLine("wh = "+this.Size.Width.ToString()+";"+this.Size.Height.ToString());
				sw.Flush();sw.Close();
			}
			catch{MessageBox.Show("Nie udało się zapisać pliku z konfiguracją","Błąd",MessageBoxButtons.OK,MessageBoxIcon.Error);}
		}

		/// <summary>
		/// Lets the user pick the styles folder; OK puts the chosen path in the text box and
		/// reloads the list from it, while Cancel changes nothing.
		/// </summary>
		private void b_browse_Click(object sender, System.EventArgs e)
		{
			FolderBrowserDialog fbd=new FolderBrowserDialog();
			fbd.Description="Wybierz katalog ze stylami";
			if(fbd.ShowDialog()==DialogResult.OK)
			{
				tb_sciezka.Text=fbd.SelectedPath;
				katalog_bierzacy=fbd.SelectedPath;
				WczytajStyle();
			}
		}
	}
}
