/*
 * Tests drive Form1 only through its controls, found by name, inside a fresh temporary working
 * folder for each test. Forms are made by Utworz so that Dispose can close them, and shown by
 * Pokaz so that showing and loading have run. Tests then set text, click buttons or select list
 * items, and check the style list, the page written to plik_widoku and the settings file, whose
 * lines have the form "key = value" with the keys dir, xy and wh. A modal dialog is answered by
 * OdpowiedzOknu, which has to be set up before the click that opens it, because that click does
 * not return until the dialog closes.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

// The program reads and writes in the working folder, which all tests share.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace kSytle_View.Tests
{
	/// <summary>
	/// Each test runs in its own new working folder, with a "style" folder of two styles and one
	/// other file, and uses Form1 as Main creates it, shown.
	/// </summary>
	public class Form1Tests : IDisposable
	{
		private const string plik_konf = "kstyle_viewer_conf.ini";
		private const string plik_widoku = "c:\\kStyleViewer_example.html";
		/// <summary>
		/// Field initializers run before the constructor body changes the working folder, so this
		/// holds the folder that Dispose must restore.
		/// </summary>
		private string katalog_poprzedni = Environment.CurrentDirectory;
		/// <summary>
		/// xUnit makes a new instance for each test, so each test gets its own random folder under
		/// the temp path.
		/// </summary>
		private string katalog_testu = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		private List<Form1> okna = new List<Form1>();

		public Form1Tests()
		{
			Directory.CreateDirectory(Path.Combine(katalog_testu, "style"));
			Environment.CurrentDirectory = katalog_testu;
			File.WriteAllText("style/a.css", "body { color: red; }");
			// The upper-case extension and the .txt file check that listing keeps both .css files,
			// whatever their case, and leaves out other files.
			File.WriteAllText("style/b.CSS", "body { color: blue; }");
			File.WriteAllText("style/notatki.txt", "");
		}

		public void Dispose()
		{
			// Forms are disposed before the folder is restored and deleted with all its contents.
			foreach (Form1 okno in okna)
			{
				okno.Dispose();
			}
			Environment.CurrentDirectory = katalog_poprzedni;
			Directory.Delete(katalog_testu, true);
		}

		private Form1 Utworz()
		{
			Form1 okno = new Form1();
			okna.Add(okno);
			return okno;
		}

		private static Form1 Pokaz(Form1 okno)
		{
			okno.Show();
			// DoEvents handles the messages that Show queued, so the form is fully shown before
			// the test reads it.
			Application.DoEvents();
			return okno;
		}

		private Form1 Otworz()
		{
			return Pokaz(Utworz());
		}

		private static T Znajdz<T>(Form1 okno, string nazwa) where T : Control
		{
			// Find with true also searches nested controls, and [0] throws when no control has
			// that name.
			return (T)okno.Controls.Find(nazwa, true)[0];
		}

		private static string[] Style(Form1 okno)
		{
			// Sorting makes the check independent of the order in which the form adds the items.
			return Znajdz<ListBox>(okno, "lb_style").Items.Cast<string>().OrderBy(s => s).ToArray();
		}

		private static void Wczytaj(Form1 okno, string katalog)
		{
			Znajdz<TextBox>(okno, "tb_sciezka").Text = katalog;
			Znajdz<Button>(okno, "b_odswiez").PerformClick();
		}

		/// <summary>
		/// Answers the next modal window from a timer, which runs inside the window's own loop.
		/// </summary>
		private static void OdpowiedzOknu(Action<Form> odpowiedz)
		{
			// A Windows Forms timer ticks on the UI thread, so it keeps ticking inside the message
			// loop that the modal dialog runs; ticks that come before any modal form is open do
			// nothing.
			Timer zegar = new Timer();
			zegar.Interval = 50;
			zegar.Tick += delegate
			{
				Form modalne = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal);
				if (modalne == null) return;
				// Stopping first makes the answer run only once, even if the answer itself opens
				// or closes windows.
				zegar.Stop();
				odpowiedz(modalne);
			};
			zegar.Start();
		}

		private static void Kliknij(Form okno, string tekst)
		{
			// First throws when the form has no button with exactly this text.
			okno.Controls.OfType<Button>().First(b => b.Text == tekst).PerformClick();
		}

		[Fact]
		public void Start_WczytujeFolderPolozenieIRozmiar()
		{
			File.WriteAllLines(plik_konf, new[] { "dir = style", "xy = 300;200", "wh = 600;420" });
			Form1 okno = Utworz();
			// Size is already set when the form is created, while Location is checked only after
			// the form has been shown.
			Assert.Equal(new Size(600, 420), okno.Size);
			Pokaz(okno);
			Assert.Equal(new Point(300, 200), okno.Location);
			Assert.Equal("style", Znajdz<TextBox>(okno, "tb_sciezka").Text);
			Assert.Equal(new[] { "a.css", "b.CSS" }, Style(okno));
		}

		[Fact]
		public void Start_LiniaBezRownaKonczyWczytywanie_BrakPlikuDajePustaListe()
		{
			// The line without '=' stops reading, so xy is still applied but dir after it is
			// ignored.
			File.WriteAllLines(plik_konf, new[] { "xy = 300;200", "bez znaku", "dir = style" });
			Form1 okno = Utworz();
			Assert.Equal(new Point(300, 200), okno.Location);
			Assert.Equal("", Znajdz<TextBox>(okno, "tb_sciezka").Text);
			Assert.Empty(Style(okno));

			// Second case: with no settings file at all, the form starts with an empty path and an
			// empty list.
			File.Delete(plik_konf);
			okno = Otworz();
			Assert.Equal("", Znajdz<TextBox>(okno, "tb_sciezka").Text);
			Assert.Empty(Style(okno));
		}

		[Fact]
		public void Odswiez_ListujeStyleFolderu_NieistniejacyDajePustaListe()
		{
			Form1 okno = Otworz();
			Wczytaj(okno, Path.Combine(katalog_testu, "style"));
			Assert.Equal(new[] { "a.css", "b.CSS" }, Style(okno));

			Wczytaj(okno, Path.Combine(katalog_testu, "brak"));
			Assert.Empty(Style(okno));
		}

		[Fact]
		public void Przegladaj_OkWczytujeWybranyFolder_AnulujNicNieZmienia()
		{
			Form1 okno = Otworz();
			string wybrany = Path.Combine(katalog_testu, "style");
			OdpowiedzOknu(delegate(Form dialog)
			{
				// Mono's dialog window holds its FolderBrowserDialog only in the tree's parentDialog.
				TreeView drzewo = dialog.Controls.OfType<TreeView>().First();
				// The dialog is reached through the tree's private field, read by reflection, so
				// that its path can be set as if chosen by the user.
				FolderBrowserDialog fbd = (FolderBrowserDialog)drzewo.GetType().GetField("parentDialog", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(drzewo);
				fbd.SelectedPath = wybrany;
				Kliknij(dialog, "OK");
			});
			Znajdz<Button>(okno, "b_browse").PerformClick();
			Assert.Equal(wybrany, Znajdz<TextBox>(okno, "tb_sciezka").Text);
			Assert.Equal(new[] { "a.css", "b.CSS" }, Style(okno));

			// Cancel leaves the path and the list as the OK answer set them.
			OdpowiedzOknu(delegate(Form dialog) { Kliknij(dialog, "Cancel"); });
			Znajdz<Button>(okno, "b_browse").PerformClick();
			Assert.Equal(wybrany, Znajdz<TextBox>(okno, "tb_sciezka").Text);
			Assert.Equal(new[] { "a.css", "b.CSS" }, Style(okno));
		}

		[Fact]
		public void Wybor_ZapisujeStroneZeStylemIWczytujeJa()
		{
			Form1 okno = Otworz();
			AxSHDocVw.AxWebBrowser widok = (AxSHDocVw.AxWebBrowser)Znajdz<Panel>(okno, "panel1").Controls[0];
			// At start the form sends the browser to about:blank.
			Assert.Equal("about:blank", widok.LocationURL);
			Wczytaj(okno, "style");
			ListBox lista = Znajdz<ListBox>(okno, "lb_style");

			lista.SelectedItem = "a.css";
			string strona = File.ReadAllText(plik_widoku);
			// The link href is made of the path box text, a separator and the file name, here
			// "style" + "\" + "a.css".
			Assert.Contains("<link rel=\"stylesheet\" type=\"text/css\" href=\"style\\a.css\" />", strona);
			Assert.Contains("Wczytano z historii", strona);
			Assert.Contains("Dzieki za plik.", strona);
			Assert.Equal(plik_widoku, widok.LocationURL);
			Assert.Equal(strona, widok.Text);

			lista.SelectedItem = "b.CSS";
			Assert.Contains("href=\"style\\b.CSS\"", File.ReadAllText(plik_widoku));
			Assert.Contains("href=\"style\\b.CSS\"", widok.Text);
		}

		[Theory]
		[InlineData("style", "style\\a.css")]
		[InlineData("style\\", "style\\a.css")]
		[InlineData("style/", "style/a.css")]
		[InlineData("", "a.css")]
		public void Wybor_SeparatorDodanyTylkoGdyBrak(string katalog, string link)
		{
			Form1 okno = Otworz();
			Wczytaj(okno, "style");
			Znajdz<TextBox>(okno, "tb_sciezka").Text = katalog;
			Znajdz<ListBox>(okno, "lb_style").SelectedItem = "a.css";
			Assert.Contains("href=\"" + link + "\"", File.ReadAllText(plik_widoku));
		}

		[Fact]
		public void Wybor_BezStyluNicNieZapisuje()
		{
			Form1 okno = Otworz();
			Wczytaj(okno, "style");
			ListBox lista = Znajdz<ListBox>(okno, "lb_style");
			// Choosing a style first writes the page, which is then deleted, so the check shows
			// that clearing the selection writes nothing.
			lista.SelectedIndex = 0;
			File.Delete(plik_widoku);
			lista.SelectedIndex = -1;
			Assert.False(File.Exists(plik_widoku));
		}

		[Fact]
		public void Zamkniecie_ZapisujeUstawienia_KtoreWczytujeNastepnyStart()
		{
			Form1 okno = Otworz();
			Wczytaj(okno, "style");
			okno.Location = new Point(120, 80);
			okno.Close();
			string[] linie = File.ReadAllLines(plik_konf);
			// Width and Height are read from the closed form, and the lines must come in the order
			// dir, xy, wh.
			Assert.Equal(new[] { "dir = style", "xy = 120;80", "wh = " + okno.Width + ";" + okno.Height }, linie);

			okno = Otworz();
			Assert.Equal("style", Znajdz<TextBox>(okno, "tb_sciezka").Text);
			Assert.Equal(new Point(120, 80), okno.Location);
		}

		[Fact]
		public void Zamkniecie_BladZapisuPokazujeKomunikat()
		{
			Form1 okno = Otworz();
			// A folder that has the settings file's name makes writing the settings fail when the
			// form closes.
			Directory.CreateDirectory(plik_konf);
			string tytul = null;
			OdpowiedzOknu(delegate(Form komunikat)
			{
				tytul = komunikat.Text;
				komunikat.Close();
			});
			okno.Close();
			Assert.Equal("Błąd", tytul);
		}
	}
}
