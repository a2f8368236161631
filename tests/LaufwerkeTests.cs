/*
 * Runs the program end to end, with a fresh instance and temp folder per test. Each test writes a
 * database beside the executable and starts Form1 as Main does, but without a message loop. It
 * then clicks menus through reflection and checks the connections file, the list's columns and the
 * marker files that started scripts leave. Dispose removes the window, the form, the folder and
 * the database.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace NetworkDriveWizard.Tests
{
	// Runs the program's windows under Mono and Xvfb, with stubs/libmpr.so keeping its table in a
	// file of each test's own folder.
	public class LaufwerkeTests : IDisposable
	{
		readonly string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
		/// <summary>
		/// With /samedrive the program reads this path beside the executable, not in the working
		/// directory. Dispose deletes it because it lies outside the folder.
		/// </summary>
		readonly string databaseFile = Application.ExecutablePath + ".Database.xml";
		/// <summary>
		/// Never started; it is only read for its encryption values, so the tests encrypt and
		/// decrypt exactly as the program does.
		/// </summary>
		readonly Form1 parameters = new Form1(new string[0]);
		Form1 form;
		Laufwerke window;

		public LaufwerkeTests()
		{
			Directory.CreateDirectory(folder);
			Environment.CurrentDirectory = folder;
			// Each test gets its own connections file, so nothing carries over between tests.
			Environment.SetEnvironmentVariable("MPR_CONNECTIONS", Path.Combine(folder, "connections.txt"));
		}

		public void Dispose()
		{
			window?.Dispose();
			form?.Dispose();
			Environment.CurrentDirectory = Path.GetTempPath();
			Directory.Delete(folder, true);
			File.Delete(databaseFile);
		}

		static T Field<T>(object owner, string name)
		{
			// Reaches public and private instance fields by name. A wrong name makes GetField
			// return null and GetValue throw.
			return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(owner);
		}

		string Encrypt(string text)
		{
			return RijndaelSimple.Encrypt(text, parameters.passPhrase, parameters.saltValue, parameters.hashAlgorithm,
				parameters.passwordIterations, parameters.initVector, parameters.keySize);
		}

		string Decrypt(string text)
		{
			return RijndaelSimple.Decrypt(text, parameters.passPhrase, parameters.saltValue, parameters.hashAlgorithm,
				parameters.passwordIterations, parameters.initVector, parameters.keySize);
		}

		// Each drive: lokal, share, onstart, wishstart, tostart and maybe its ID; the user is "user" and the password "pw" + lokal.
		void WriteDatabase(params object[][] drives)
		{
			Drives data = new Drives();
			foreach (object[] d in drives)
			{
				// Values go in column order: ID, lokal, share, username, password, persistent,
				// onstart, tostart, wishstart, so d[4] comes before d[3]. A null ID lets
				// AutoIncrement number the rows 1, 2, … in the order given, and persistent is
				// always false.
				data.Laufwerke.Rows.Add(d.Length > 5 ? d[5] : null, d[0], d[1], "user", Encrypt("pw" + d[0]), false, d[2], d[4], d[3]);
			}
			data.WriteXml(databaseFile);
		}

		// Starts the program as Main does, from another working directory than the program's folder.
		Laufwerke Start(params string[] args)
		{
			// /samedrive is appended so the program reads databaseFile. CreateHandle is protected,
			// hence the reflection.
			form = new Form1(args.Concat(new[] { "/samedrive" }).ToArray());
			typeof(Control).GetMethod("CreateHandle", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, null);
			return window = Field<Laufwerke>(form, "laufwerke");
		}

		string[] Connections()
		{
			string file = Environment.GetEnvironmentVariable("MPR_CONNECTIONS");
			return File.Exists(file) ? File.ReadAllLines(file) : new string[0];
		}

		ListView List()
		{
			return Field<ListView>(window, "listViewDrives");
		}

		string[] Column(int column)
		{
			// Values come in the list's current order. The tests read column 1 as lokal, 2 as
			// share, 3 as user name and 4 as the encrypted password.
			return List().Items.Cast<ListViewItem>().Select(i => i.SubItems[column].Text).ToArray();
		}

		// The user reaches the menus and the list through the window, shown from the tray.
		void Click(string menuItem, params int[] selectedRows)
		{
			window.Show();
			foreach (ListViewItem item in List().Items)
			{
				// Selects exactly the given indices and clears every other row, so no selection is
				// left from an earlier click.
				item.Selected = selectedRows.Contains(item.Index);
			}
			Field<MenuItem>(window, menuItem).PerformClick();
		}

		// Fills the dialog that the menu item opens once it shows, then saves.
		void InDialog(string menuItem, Action<manager> fill, params int[] selectedRows)
		{
			EventHandler idle = null;
			idle = (s, e) =>
			{
				manager dialog = Application.OpenForms.OfType<manager>().FirstOrDefault(f => f.Visible);
				if (dialog == null) return;
				// The handler unsubscribes before filling, so fill and the save run once, on the
				// first idle at which a visible manager form exists.
				Application.Idle -= idle;
				fill(dialog);
				Field<Button>(dialog, "buttonSave").PerformClick();
			};
			Application.Idle += idle;
			Click(menuItem, selectedRows);
		}

		string Script(string marker)
		{
			string script = Path.Combine(folder, marker + ".sh");
			File.WriteAllText(script, "#!/bin/sh\ntouch '" + Path.Combine(folder, marker) + "'\n");
			// Waits for chmod, so the script is executable before the program may start it.
			System.Diagnostics.Process.Start("chmod", "+x " + script).WaitForExit();
			return script;
		}

		bool Ran(string marker)
		{
			// The script runs as a separate process, so this polls up to 50 times at 100 ms, about
			// five seconds.
			for (int i = 0; i < 50 && !File.Exists(Path.Combine(folder, marker)); i++)
			{
				System.Threading.Thread.Sleep(100);
			}
			return File.Exists(Path.Combine(folder, marker));
		}

		string Line(string lokal, string share)
		{
			// Expected connections-file line for a WriteDatabase drive: user "user" and the
			// password decrypted back to "pw" plus lokal.
			return lokal + "\t" + share + "\tuser\tpw" + lokal + "\t0";
		}

		[Fact]
		public void StartConnectsTheDrivesDueAtStartAndRunsTheirProgram()
		{
			// Y: has onstart false, so it is neither connected nor is its program run.
			WriteDatabase(new object[] { "X:", @"\\srv\x", true, true, Path.Combine(folder, "missing") },
				new object[] { "Y:", @"\\srv\y", false, true, Script("y") },
				new object[] { "Z:", @"\\srv\z", true, true, Script("z") });
			Start();
			// A program that can't be started doesn't keep the next rows from connecting.
			Assert.Equal(new[] { Line("X:", @"\\srv\x"), Line("Z:", @"\\srv\z") }, Connections());
			Assert.True(Ran("z"));
			Assert.False(File.Exists(Path.Combine(folder, "y")));
			Assert.False(window.Visible);
		}

		[Fact]
		public void IdConnectsOnlyThatDriveAndClosesForm1()
		{
			WriteDatabase(new object[] { "X:", @"\\srv\x", true, false, "" },
				new object[] { "Y:", @"\\srv\y", false, false, "" });
			// WriteDatabase numbered the rows 1 and 2, so /id:2 picks Y:, even though its onstart
			// is false.
			Start("/id:2");
			Assert.Equal(new[] { Line("Y:", @"\\srv\y") }, Connections());
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void FirstunmapConnectsAConnectedDriveAnew()
		{
			// X: is already mapped to another share; afterwards the file holds only the new
			// mapping.
			File.WriteAllText(Environment.GetEnvironmentVariable("MPR_CONNECTIONS"), Line("X:", @"\\old\x") + "\n");
			WriteDatabase(new object[] { "X:", @"\\srv\x", true, false, "" });
			Start("/firstunmap");
			Assert.Equal(new[] { Line("X:", @"\\srv\x") }, Connections());
		}

		[Fact]
		public void SamedriveReadsTheDatabaseBesideTheProgram()
		{
			WriteDatabase(new object[] { "X:", @"\\srv\x", false, false, "" });
			Start();
			Assert.Equal(databaseFile, window.databaseFile);
			Assert.Equal(new[] { "X:" }, Column(1));
		}

		[Fact]
		public void StartWithoutDatabaseShowsTheEmptyWindow()
		{
			Start();
			Assert.True(window.Visible);
			Assert.Empty(List().Items);
		}

		[Fact]
		public void ColumnClickSortsAndASecondClickReverses()
		{
			WriteDatabase(new object[] { "B:", @"\\srv\b", false, false, "" },
				new object[] { "A:", @"\\srv\a", false, false, "" },
				new object[] { "C:", @"\\srv\c", false, false, "" });
			Start().Show();
			MethodInfo columnClick = typeof(ListView).GetMethod("OnColumnClick", BindingFlags.Instance | BindingFlags.NonPublic);
			// OnColumnClick raises ColumnClick as a header click would; column 1 holds lokal.
			columnClick.Invoke(List(), new object[] { new ColumnClickEventArgs(1) });
			Assert.Equal(new[] { "A:", "B:", "C:" }, Column(1));
			columnClick.Invoke(List(), new object[] { new ColumnClickEventArgs(1) });
			Assert.Equal(new[] { "C:", "B:", "A:" }, Column(1));
		}

		[Fact]
		public void ConnectMenusConnectTheSelectedDrivesAndOnlyTheFirstRunsTheProgram()
		{
			WriteDatabase(new object[] { "X:", @"\\srv\x", false, true, Script("x") },
				new object[] { "Y:", @"\\srv\y", false, true, Script("y") });
			Start();
			// menuItem12 connects row 0 without starting its program; menuItem3 connects row 1 and
			// also starts it.
			Click("menuItem12", 0);
			Assert.Equal(new[] { Line("X:", @"\\srv\x") }, Connections());
			Click("menuItem3", 1);
			Assert.Equal(new[] { Line("X:", @"\\srv\x"), Line("Y:", @"\\srv\y") }, Connections());
			Assert.True(Ran("y"));
			Assert.False(File.Exists(Path.Combine(folder, "x")));
		}

		[Fact]
		public void DisconnectMenusDisconnectTheSelectedDrives()
		{
			WriteDatabase(new object[] { "X:", @"\\srv\x", true, false, "" },
				new object[] { "Y:", @"\\srv\y", true, false, "" });
			Start();
			Click("menuItem11", 0);
			// Both drives connect at start. menuItem11 removes X: and adds it again at the end,
			// while menuItem9 only removes Y:.
			Assert.Equal(new[] { Line("Y:", @"\\srv\y"), Line("X:", @"\\srv\x") }, Connections());
			Click("menuItem9", 1);
			Assert.Equal(new[] { Line("X:", @"\\srv\x") }, Connections());
		}

		[Fact]
		public void DialogAddsEditsAndMenuDeletesDrives()
		{
			// Rows out of ID order, as in an edited file.
			WriteDatabase(new object[] { "Y:", @"\\srv\y", false, false, "", 2 },
				new object[] { "X:", @"\\srv\x", false, false, "", 1 });
			Start();
			InDialog("menuItem16", d =>
			{
				Field<TextBox>(d, "textBoxLokal").Text = "Z:";
				Field<TextBox>(d, "textBoxShare").Text = @"\\srv\z";
				Field<TextBox>(d, "textBoxPassword").Text = "geheim";
			});
			// X: comes before Y: in the list, though the file holds them the other way round.
			Assert.Equal(new[] { "X:", "Y:", "Z:" }, Column(1));
			Assert.Equal("geheim", Decrypt(Column(4)[2]));

			// Another field edited: the stored password still decrypts to what was typed.
			InDialog("menuItem15", d => Field<TextBox>(d, "textBoxShare").Text = @"\\srv\neu", 2);
			Assert.Equal(@"\\srv\neu", Column(2)[2]);
			Assert.Equal("geheim", Decrypt(Column(4)[2]));

			InDialog("menuItem2", d =>
			{
				// After one Next the user name lands on the second row, Y:, while the added Z:
				// keeps an empty one.
				Field<Button>(d, "buttonNext").PerformClick();
				Field<TextBox>(d, "textBoxUsername").Text = "admin";
			});
			Assert.Equal(new[] { "user", "admin", "" }, Column(3));

			// Deleting rows 0 and 1 is also saved: the reread file holds only Z:'s row, with its
			// edited share.
			Click("menuItem17", 0, 1);
			Assert.Equal(new[] { "Z:" }, Column(1));
			Drives saved = new Drives();
			saved.ReadXml(databaseFile);
			Assert.Equal(@"\\srv\neu", saved.Laufwerke.Rows.Cast<System.Data.DataRow>().Single()["share"]);
		}

		[Fact]
		public void BeendenClosesForm1()
		{
			Start();
			Click("menuItem7");
			Assert.True(form.IsDisposed);
		}

		[Fact]
		public void RijndaelSimpleGivesTheTextBackOnlyWithTheSameParameters()
		{
			Assert.Equal("", Decrypt(Encrypt("")));
			string cipher = Encrypt("geheim");
			Assert.NotEqual("geheim", cipher);
			Assert.Equal("geheim", Decrypt(cipher));
			string other;
			// A wrong pass phrase may fail the padding check and throw, or may yield other text;
			// the test accepts both.
			try
			{
				other = RijndaelSimple.Decrypt(cipher, "anders", parameters.saltValue, parameters.hashAlgorithm,
					parameters.passwordIterations, parameters.initVector, parameters.keySize);
			}
			catch (System.Security.Cryptography.CryptographicException)
			{
				other = null;
			}
			Assert.NotEqual("geheim", other);
		}
	}
}
