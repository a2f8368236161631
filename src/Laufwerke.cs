/*
 * Shows the stored network drive mappings in a list and connects or disconnects them through the
 * owning Form1. The constructor chooses the XML file location, loads it into the Drives data set
 * and calls refreshDrives. refreshDrives rebuilds the list and, depending on the parent's id and
 * each row's onstart flag, maps drives and may start a program. Menu handlers read the drive
 * letter, share, user, encrypted password and flags back from the list's subitems by position, so
 * the subitem order must match the columns. After the manager dialog closes, the file is reread
 * and the list rebuilt; minimizing hides the form and the tray icon restores it.
 */
namespace NetworkDriveWizard{
	using System;
	using System.Drawing;
	using System.ComponentModel;
	using System.Text;
	using System.Windows.Forms;
	using System.Data;
	using System.Runtime.InteropServices;
	/// <summary>
	/// Main window listing the configured network drives.
	/// </summary>
	public class Laufwerke : System.Windows.Forms.Form
	{
		/// <summary>
		/// Typed data set whose Laufwerke table holds one row per drive; filled from databaseFile
		/// and written back to it after a delete.
		/// </summary>
		Drives objDrives;
		private System.Windows.Forms.MainMenu mainMenu1;
		private System.Windows.Forms.MenuItem menuItem1;
		private System.Windows.Forms.MenuItem menuItem2;
		private System.Windows.Forms.ListView listViewDrives;
		private System.Windows.Forms.ColumnHeader columnHeaderID;
		private System.Windows.Forms.ColumnHeader columnHeaderDrive;
		private System.Windows.Forms.ColumnHeader columnHeaderShare;
		private System.Windows.Forms.ColumnHeader columnHeaderUser;
		private System.Windows.Forms.ColumnHeader columnHeaderPWD;
		private System.Windows.Forms.ColumnHeader columnHeaderPersistent;
		private System.Windows.Forms.ColumnHeader columnHeaderStart;
		/// <summary>
		/// Full path of the XML file the drive table is read from and written to; set once in the
		/// constructor.
		/// </summary>
		public string databaseFile;
		/// <summary>
		/// Holds the current sort column and direction; column clicks change it and the list view
		/// sorts with it.
		/// </summary>
		private ListViewItemComparer _lvwItemComparer; 
		private System.Windows.Forms.ContextMenu contextMenu1;
		private System.Windows.Forms.MenuItem menuItem3;
		/// <summary>
		/// Owning form that supplies connect and disconnect, the decryption parameters, the startup
		/// id and the firstunmap flag.
		/// </summary>
		public Form1 parent;
		private System.Windows.Forms.NotifyIcon notifyIcon1;
		private System.Windows.Forms.MenuItem menuItem4;
		private System.Windows.Forms.MenuItem menuItem5;
		private System.Windows.Forms.MenuItem menuItem6;
		private System.Windows.Forms.MenuItem menuItem7;
		private System.Windows.Forms.MenuItem menuItem8;
		private System.Windows.Forms.MenuItem menuItem9;
		private System.Windows.Forms.MenuItem menuItem10;
		private System.Windows.Forms.MenuItem menuItem11;
		private System.Windows.Forms.ColumnHeader columnHeaderRUN;
		private System.Windows.Forms.ColumnHeader columnHeaderWishRUN;
		private System.Windows.Forms.MenuItem menuItem12;
		private System.Windows.Forms.MenuItem menuItem13;
		private System.Windows.Forms.MenuItem menuItem14;
		private System.Windows.Forms.MenuItem menuItem15;
		private System.Windows.Forms.MenuItem menuItem16;
		private System.Windows.Forms.MenuItem menuItem17;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// View over the Laufwerke table, used to find a row's index by its ID for deleting and
		/// editing.
		/// </summary>
		private System.Data.DataView dataView;

		public Laufwerke(Form1 p)
		{
			InitializeComponent();

			// Datenbankfile ist abhängig von
			// Pfad & Dateiname der ausgeführten Anwendung

			if(p.samedrive)
			{
				// With samedrive the file sits beside the executable, e.g. C:\Tools\ndw.exe gives
				// C:\Tools\ndw.exe.Database.xml.
				databaseFile = Application.ExecutablePath + ".Database.xml";
			}else
			{
				databaseFile = createDefaultDatabaseFilename();
			}

			_lvwItemComparer = new ListViewItemComparer(); 
			this.listViewDrives.ListViewItemSorter = _lvwItemComparer;

			// einlesen der Laufwerkstabelle
			if(System.IO.File.Exists(databaseFile)==true)
			{
				// löschen der alten Daten
				objDrives.Clear();
				objDrives.ReadXml(databaseFile);
			}else
			{
				// No database yet: the window is shown so the user can add drives instead of
				// starting hidden in the tray.
				this.WindowState = FormWindowState.Normal;
				this.Show();
			}

			// Must be assigned before refreshDrives, which reads parent.id and parent.firstunmap
			// for every row.
			parent = p;

			// register all wished and configured Drives
			refreshDrives(true);
			// The window is also shown when the table produced no visible rows.
			if(listViewDrives.Items.Count<1)
			{
				this.WindowState = FormWindowState.Normal;
				this.Show();
			}
		}
		/// <summary>
		/// Builds ApplicationData\CompanyName\ProductName\&lt;exe file name&gt;.Database.xml,
		/// creating the folder on the way; the file itself is not created here.
		/// </summary>
		public string createDefaultDatabaseFilename()
		{
			StringBuilder userpath = new StringBuilder();
			userpath.Append(Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData));
			userpath.Append(System.IO.Path.DirectorySeparatorChar);
			userpath.Append(Application.CompanyName);
			userpath.Append(System.IO.Path.DirectorySeparatorChar);
			userpath.Append(Application.ProductName);

			// Create the folder if it doesn't exist
			String folderName = userpath.ToString();
			if( !System.IO.Directory.Exists( folderName ) )
				System.IO.Directory.CreateDirectory( folderName );
			userpath.Append(System.IO.Path.DirectorySeparatorChar);

			userpath.Append(System.IO.Path.GetFileName(Application.ExecutablePath));
			userpath.Append(".Database.xml");
			return userpath.ToString();

		}

		//refreshing Drives
		public void refreshDrives(bool verbinden)
		{
			// Rebuilds the list from the table and may also map drives as it goes; the verbinden
			// argument only gates the onstart branch, not the id branch.
			DataTable dt= objDrives.Tables["Laufwerke"];

			listViewDrives.Items.Clear();

			for(int i=0;i<dt.Rows.Count;i++)
			{
				DataRow row = dt.Rows[i];
				// Rows deleted but not yet accepted are skipped, since reading their fields would
				// throw.
				if(row.RowState!=DataRowState.Deleted)
				{

					// Subitem order is 0 ID, 1 lokal, 2 share, 3 username, 4 encrypted password, 5
					// persistent, 6 onstart, 7 tostart, 8 wishstart; the menu handlers index by
					// these positions.
					ListViewItem li = new ListViewItem(row["ID"].ToString());
					li.SubItems.Add(row["lokal"].ToString());
					li.SubItems.Add(row["share"].ToString());
					li.SubItems.Add(row["username"].ToString());
					li.SubItems.Add(row["password"].ToString());
					li.SubItems.Add(row["persistent"].ToString());
					li.SubItems.Add(row["onstart"].ToString());
					li.SubItems.Add(row["tostart"].ToString());
					li.SubItems.Add(row["wishstart"].ToString());
					listViewDrives.Items.Add(li);
					// When the parent carries an id, only the row with that ID is mapped,
					// regardless of onstart or verbinden; otherwise every onstart row is mapped
					// when verbinden is true.
					if(parent.id!=null)
					{
						if(parent.id.Equals(row["ID"].ToString()))
						{
							// With firstunmap set, the drive letter is disconnected before it is
							// mapped again.
							if(parent.firstunmap)
							{
								parent.trennen(row["lokal"].ToString());
							}
							verbinde(row["lokal"].ToString(),
								row["share"].ToString(),
								row["username"].ToString(),
								row["password"].ToString(),
								(bool)row["persistent"]);
							parent.Close();
							// The optional program still starts after the parent has been asked to
							// close.
							if(bool.Parse(row["wishstart"].ToString()))
							{
								// A failed program start is swallowed so the remaining rows are
								// still processed.
								try
								{
									System.Diagnostics.Process.Start(row["tostart"].ToString());
								}
								catch
								{

								}

							}
						}

					}else if((bool)row["onstart"]==true)
					{
						// Refreshes after editing pass false, so only the constructor's call maps
						// onstart drives.
						if(verbinden)
						{
							if(parent.firstunmap)
							{
								parent.trennen(row["lokal"].ToString());
							}
							verbinde(row["lokal"].ToString(),
								row["share"].ToString(),
								row["username"].ToString(),
								row["password"].ToString(),
								(bool)row["persistent"]);
							if(bool.Parse(row["wishstart"].ToString()))
							{
								try
								{
									System.Diagnostics.Process.Start(row["tostart"].ToString());
								}
								catch
								{

								}

							}
						}
					}
				}
			}

		}


		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
					this.notifyIcon1.Dispose();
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
			this.components = new System.ComponentModel.Container();
			System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(Laufwerke));
			this.objDrives = new NetworkDriveWizard.Drives();
			this.mainMenu1 = new System.Windows.Forms.MainMenu();
			this.menuItem6 = new System.Windows.Forms.MenuItem();
			this.menuItem7 = new System.Windows.Forms.MenuItem();
			this.menuItem1 = new System.Windows.Forms.MenuItem();
			this.menuItem2 = new System.Windows.Forms.MenuItem();
			this.menuItem4 = new System.Windows.Forms.MenuItem();
			this.menuItem5 = new System.Windows.Forms.MenuItem();
			this.menuItem8 = new System.Windows.Forms.MenuItem();
			this.listViewDrives = new System.Windows.Forms.ListView();
			this.columnHeaderID = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderDrive = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderShare = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderUser = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPWD = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderPersistent = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderStart = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderRUN = new System.Windows.Forms.ColumnHeader();
			this.columnHeaderWishRUN = new System.Windows.Forms.ColumnHeader();
			this.contextMenu1 = new System.Windows.Forms.ContextMenu();
			this.menuItem3 = new System.Windows.Forms.MenuItem();
			this.menuItem12 = new System.Windows.Forms.MenuItem();
			this.menuItem10 = new System.Windows.Forms.MenuItem();
			this.menuItem9 = new System.Windows.Forms.MenuItem();
			this.menuItem11 = new System.Windows.Forms.MenuItem();
			this.menuItem14 = new System.Windows.Forms.MenuItem();
			this.menuItem13 = new System.Windows.Forms.MenuItem();
			this.menuItem15 = new System.Windows.Forms.MenuItem();
			this.menuItem16 = new System.Windows.Forms.MenuItem();
			this.menuItem17 = new System.Windows.Forms.MenuItem();
			this.notifyIcon1 = new System.Windows.Forms.NotifyIcon(this.components);
			this.dataView = new System.Data.DataView();
			((System.ComponentModel.ISupportInitialize)(this.objDrives)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
			this.SuspendLayout();
			// 
			// objDrives
			// 
			this.objDrives.DataSetName = "Drives";
			this.objDrives.Locale = new System.Globalization.CultureInfo("de");
			// 
			// mainMenu1
			// 
			this.mainMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem6,
																					  this.menuItem1,
																					  this.menuItem4});
			// 
			// menuItem6
			// 
			this.menuItem6.Index = 0;
			this.menuItem6.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem7});
			this.menuItem6.Text = "&Datei";
			// 
			// menuItem7
			// 
			this.menuItem7.Index = 0;
			this.menuItem7.Text = "&Beenden";
			this.menuItem7.Click += new System.EventHandler(this.menuItem7_Click);
			// 
			// menuItem1
			// 
			this.menuItem1.Index = 1;
			this.menuItem1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem2});
			this.menuItem1.Text = "&Netzlaufwerke";
			// 
			// menuItem2
			// 
			this.menuItem2.Index = 0;
			this.menuItem2.Text = "&Managen";
			this.menuItem2.Click += new System.EventHandler(this.menuItem2_Click);
			// 
			// menuItem4
			// 
			this.menuItem4.Index = 2;
			this.menuItem4.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					  this.menuItem8,
																					  this.menuItem5});
			this.menuItem4.Text = "&Hilfe";
			// 
			// menuItem5
			// 
			this.menuItem5.Index = 1;
			this.menuItem5.Text = "&Info";
			this.menuItem5.Click += new System.EventHandler(this.menuItem5_Click);
			// 
			// menuItem8
			// 
			this.menuItem8.Index = 0;
			this.menuItem8.Text = "&Über";
			this.menuItem8.Click += new System.EventHandler(this.menuItem8_Click);
			// 
			// listViewDrives
			// 
			this.listViewDrives.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.listViewDrives.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
																							 this.columnHeaderID,
																							 this.columnHeaderDrive,
																							 this.columnHeaderShare,
																							 this.columnHeaderUser,
																							 this.columnHeaderPWD,
																							 this.columnHeaderPersistent,
																							 this.columnHeaderStart,
																							 this.columnHeaderRUN,
																							 this.columnHeaderWishRUN});
			this.listViewDrives.ContextMenu = this.contextMenu1;
			this.listViewDrives.FullRowSelect = true;
			this.listViewDrives.GridLines = true;
			this.listViewDrives.Location = new System.Drawing.Point(0, 0);
			this.listViewDrives.Name = "listViewDrives";
			this.listViewDrives.Size = new System.Drawing.Size(580, 316);
			this.listViewDrives.Sorting = System.Windows.Forms.SortOrder.Ascending;
			this.listViewDrives.TabIndex = 0;
			this.listViewDrives.View = System.Windows.Forms.View.Details;
			this.listViewDrives.DoubleClick += new System.EventHandler(this.listViewDrives_DoubleClick);
			this.listViewDrives.ColumnClick += new System.Windows.Forms.ColumnClickEventHandler(this.listViewDrives_ColumnClick);
			// 
			// columnHeaderID
			// 
			this.columnHeaderID.Text = "ID:";
			this.columnHeaderID.Width = 30;
			// 
			// columnHeaderDrive
			// 
			this.columnHeaderDrive.Text = "Laufwerk:";
			this.columnHeaderDrive.Width = 63;
			// 
			// columnHeaderShare
			// 
			this.columnHeaderShare.Text = "Netzfreigabe (Share):";
			this.columnHeaderShare.Width = 147;
			// 
			// columnHeaderUser
			// 
			this.columnHeaderUser.Text = "Benutzername:";
			this.columnHeaderUser.Width = 137;
			// 
			// columnHeaderPWD
			// 
			this.columnHeaderPWD.Text = "Passwort:";
			this.columnHeaderPWD.Width = 82;
			// 
			// columnHeaderPersistent
			// 
			this.columnHeaderPersistent.Text = "Persistent:";
			this.columnHeaderPersistent.Width = 65;
			// 
			// columnHeaderStart
			// 
			this.columnHeaderStart.Text = "Start:";
			this.columnHeaderStart.Width = 41;
			// 
			// columnHeaderRUN
			// 
			this.columnHeaderRUN.Text = "RUN";
			this.columnHeaderRUN.Width = 0;
			// 
			// columnHeaderWishRUN
			// 
			this.columnHeaderWishRUN.Text = "wishrun";
			this.columnHeaderWishRUN.Width = 0;
			// 
			// contextMenu1
			// 
			this.contextMenu1.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																						 this.menuItem3,
																						 this.menuItem12,
																						 this.menuItem10,
																						 this.menuItem9,
																						 this.menuItem11,
																						 this.menuItem14,
																						 this.menuItem13});
			// 
			// menuItem3
			// 
			this.menuItem3.Index = 0;
			this.menuItem3.Text = "Laufwerke verbinden";
			this.menuItem3.Click += new System.EventHandler(this.menuItem3_Click);
			// 
			// menuItem12
			// 
			this.menuItem12.Index = 1;
			this.menuItem12.Text = "Laufwerke verbinden (opt. Befehl nicht ausführen)";
			this.menuItem12.Click += new System.EventHandler(this.menuItem12_Click);
			// 
			// menuItem10
			// 
			this.menuItem10.Index = 2;
			this.menuItem10.Text = "-";
			// 
			// menuItem9
			// 
			this.menuItem9.Index = 3;
			this.menuItem9.Text = "Laufwerke trennen";
			this.menuItem9.Click += new System.EventHandler(this.menuItem9_Click);
			// 
			// menuItem11
			// 
			this.menuItem11.Index = 4;
			this.menuItem11.Text = "Laufwerke trennen und neu verbinden";
			this.menuItem11.Click += new System.EventHandler(this.menuItem11_Click);
			// 
			// menuItem14
			// 
			this.menuItem14.Index = 5;
			this.menuItem14.Text = "-";
			// 
			// menuItem13
			// 
			this.menuItem13.Index = 6;
			this.menuItem13.MenuItems.AddRange(new System.Windows.Forms.MenuItem[] {
																					   this.menuItem15,
																					   this.menuItem16,
																					   this.menuItem17});
			this.menuItem13.Text = "Netzlaufwerke Managen";
			// 
			// menuItem15
			// 
			this.menuItem15.Index = 0;
			this.menuItem15.Text = "Laufwerk bearbeiten";
			this.menuItem15.Click += new System.EventHandler(this.menuItem15_Click);
			// 
			// menuItem16
			// 
			this.menuItem16.Index = 1;
			this.menuItem16.Text = "Laufwerk hinzufügen";
			this.menuItem16.Click += new System.EventHandler(this.menuItem16_Click);
			// 
			// menuItem17
			// 
			this.menuItem17.Index = 2;
			this.menuItem17.Text = "Laufwerk(e) löschen";
			this.menuItem17.Click += new System.EventHandler(this.menuItem17_Click);
			// 
			// notifyIcon1
			// 
			this.notifyIcon1.Icon = ((System.Drawing.Icon)(resources.GetObject("notifyIcon1.Icon")));
			this.notifyIcon1.Text = "NetworkDriveWizard";
			this.notifyIcon1.Visible = true;
			this.notifyIcon1.Click += new System.EventHandler(this.notifyIcon1_Click);
			// 
			// dataView
			// 
			this.dataView.Table = this.objDrives.Laufwerke;
			// 
			// Laufwerke
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(578, 315);
			this.Controls.Add(this.listViewDrives);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.MaximizeBox = false;
			this.Menu = this.mainMenu1;
			this.Name = "Laufwerke";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Netzlaufwerk Wizard";
			this.WindowState = System.Windows.Forms.FormWindowState.Minimized;
			this.Resize += new System.EventHandler(this.Laufwerke_Resize);
			this.Closing += new System.ComponentModel.CancelEventHandler(this.Laufwerke_Closing);
			((System.ComponentModel.ISupportInitialize)(this.objDrives)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Closing this window closes the parent form as well.
		/// </summary>
		private void Laufwerke_Closing(object sender, System.ComponentModel.CancelEventArgs e)
		{
			parent.Close();
		}
		
		private void menuItem2_Click(object sender, System.EventArgs e)
		{
			// The manager dialog is modal; it is assumed to save the file, which is then reread.
			manager _manager = new manager(this,false);
			_manager.ShowDialog();
			if(System.IO.File.Exists(databaseFile)==true)
			{
				// löschen der alten Daten
				objDrives.Clear();
				// Clear before ReadXml so rows already in the data set are not merged with the
				// file's rows.
				objDrives.ReadXml(databaseFile);
				// false: the list is rebuilt without reconnecting onstart drives.
				refreshDrives(false);
			}
		}

		/// <summary>
		/// Clicking the sorted column flips its direction; clicking another column sorts it
		/// ascending, e.g. column 2 clicked twice gives ascending, then descending.
		/// </summary>
		private void listViewDrives_ColumnClick(object sender, System.Windows.Forms.ColumnClickEventArgs e)
		{
			// Determine if clicked column is already the column that is being sorted.
			if ( e.Column == _lvwItemComparer.SortColumn )
			{
				// Reverse the current sort direction for this column.
				if ( _lvwItemComparer.Order == SortOrder.Ascending )
				{
					_lvwItemComparer.Order = SortOrder.Descending;
				}
				else
				{
					_lvwItemComparer.Order = SortOrder.Ascending;
				}
			}
			else
			{
				// Set the column number that is to be sorted; default to ascending.
				_lvwItemComparer.SortColumn = e.Column;
				_lvwItemComparer.Order = SortOrder.Ascending;
			}

			// Perform the sort with these new sort options.
			this.listViewDrives.Sort();		
		}

		private void menuItem3_Click(object sender, System.EventArgs e)
		{
			// Values come from the list text, so the password here is still encrypted; verbinde
			// decrypts it. If subitem 8 parses as true, the command in subitem 7 is started.
			foreach (ListViewItem listviewitem in this.listViewDrives.SelectedItems) 
			{
					verbinde(listviewitem.SubItems[1].Text,
						listviewitem.SubItems[2].Text,
						listviewitem.SubItems[3].Text,
						listviewitem.SubItems[4].Text,
						bool.Parse(listviewitem.SubItems[5].Text));
				if(bool.Parse(listviewitem.SubItems[8].Text))
				{
					try
					{
						System.Diagnostics.Process.Start(listviewitem.SubItems[7].Text);
					}
					catch
					{

					}

				}
				}
			
		}

		/// <summary>
		/// Restores the window from the tray; the form is not in the taskbar.
		/// </summary>
		private void notifyIcon1_Click(object sender, System.EventArgs e)
		{
			this.Show();
			this.WindowState = System.Windows.Forms.FormWindowState.Normal; 

			// Bring this window to the foreground. 
			SetForegroundWindow(this.Handle); 

		}
	
		//API-Call
		[DllImport("user32.dll")]
		public static extern bool SetForegroundWindow(IntPtr hWnd); 

		/// <summary>
		/// The Info item shows the parent form.
		/// </summary>
		private void menuItem5_Click(object sender, System.EventArgs e)
		{
			this.parent.Show();
		}

		/// <summary>
		/// Beenden closes the parent rather than this form.
		/// </summary>
		private void menuItem7_Click(object sender, System.EventArgs e)
		{
			parent.Close();
		}

		private void menuItem8_Click(object sender, System.EventArgs e)
		{
			System.Windows.Forms.MessageBox.Show("Dieses Tool dient zum schnellen Verbinden von Netzlaufwerken.\n(verwenden Sie dieses Werkzeug nur, wenn Sie mit dem\nThema Netzlaufwerke verbinden vertraut sind)\n\nBenutzung auf eigene Gefahr.\nProgrammcode darf nicht verändert werden.\nOriginalversion auf unserer Internetseite:\n\nwww.miravex.de","Über dieses Programm:");
			// Opens the site named in the message in the default browser.
			System.Diagnostics.Process.Start("http://www.miravex.de");
		}

		/// <summary>
		/// Disconnects the drive letter of each selected row.
		/// </summary>
		private void menuItem9_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem listviewitem in this.listViewDrives.SelectedItems) 
			{
				parent.trennen(listviewitem.SubItems[1].Text);
			}
		}

		/// <summary>
		/// Same as menuItem3_Click, but without starting the optional command.
		/// </summary>
		private void menuItem12_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem listviewitem in this.listViewDrives.SelectedItems) 
			{
				verbinde(listviewitem.SubItems[1].Text,
					listviewitem.SubItems[2].Text,
					listviewitem.SubItems[3].Text,
					listviewitem.SubItems[4].Text,
					bool.Parse(listviewitem.SubItems[5].Text));
			}
		}
		/// <summary>
		/// Decrypts the stored password with the parent's Rijndael parameters and passes the plain
		/// text to the parent for the mapping; the parameters must match those used when the
		/// password was encrypted.
		/// </summary>
		public void verbinde(string laufwerk,string share,string username,string pwd,bool persistent)
		{
			string geheim = RijndaelSimple.Decrypt(
				pwd,
				parent.passPhrase,
				parent.saltValue,
				parent.hashAlgorithm,
				parent.passwordIterations,
				parent.initVector,
				parent.keySize);
			parent.verbinde(
				laufwerk,
				share,
				username,
				geheim,
				persistent);
		}

		/// <summary>
		/// Disconnects each selected drive and maps it again; no program is started.
		/// </summary>
		private void menuItem11_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem listviewitem in this.listViewDrives.SelectedItems) 
			{
				parent.trennen(listviewitem.SubItems[1].Text);
				verbinde(listviewitem.SubItems[1].Text,
					listviewitem.SubItems[2].Text,
					listviewitem.SubItems[3].Text,
					listviewitem.SubItems[4].Text,
					bool.Parse(listviewitem.SubItems[5].Text));
			}		
		}

		private void Laufwerke_Resize(object sender, System.EventArgs e)
		{
            // Hiding on minimize leaves the tray icon as the only way back.
            if(this.WindowState.Equals(System.Windows.Forms.FormWindowState.Minimized)==true)
			{
				this.Hide();
			}
		}

		/// <summary>
		/// A double click acts like menuItem3, including the optional program start.
		/// </summary>
		private void listViewDrives_DoubleClick(object sender, System.EventArgs e)
		{
			//Laufwerk verbinden bei Doppelclick
			menuItem3_Click( sender,e);
		}

		/// <summary>
		/// Each selected row is located by ID, deleted from the table, and the whole table is
		/// written back to the file.
		/// </summary>
		private void menuItem17_Click(object sender, System.EventArgs e)
		{
			foreach (ListViewItem listviewitem in this.listViewDrives.SelectedItems) 
			{
				// DataView.Find searches the sort key, so Sort must be set to ID before Find is
				// called.
				dataView.Sort = "ID";
				dataView.Delete(
					dataView.Find(listviewitem.SubItems[0].Text));

				objDrives.WriteXml(databaseFile);
				refreshDrives(false);
			}		
		}

		private void menuItem16_Click(object sender, System.EventArgs e)
		{
			manager _manager = new manager(this,true);
			_manager.ShowDialog();
			if(System.IO.File.Exists(databaseFile)==true)
			{
				// löschen der alten Daten
				objDrives.Clear();
				objDrives.ReadXml(databaseFile);
				refreshDrives(false);

			}		
		}

		/// <summary>
		/// Only the first selected row is edited; its row index in the ID-sorted view is passed to
		/// the manager.
		/// </summary>
		private void menuItem15_Click(object sender, System.EventArgs e)
		{
			if(this.listViewDrives.SelectedIndices.Count>0)
			{
				ListViewItem listviewitem = this.listViewDrives.SelectedItems[0];
				dataView.Sort = "ID";
				manager _manager = new manager(this,dataView.Find(listviewitem.SubItems[0].Text));
				_manager.ShowDialog();
				// The file is reread after the dialog so that any edits appear in the list.
				if(System.IO.File.Exists(databaseFile)==true)
				{
					// löschen der alten Daten
					objDrives.Clear();
					objDrives.ReadXml(databaseFile);
					refreshDrives(false);

				}		
			}
		}

	}
}
