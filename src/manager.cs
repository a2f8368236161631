/*
 * Loads the drive table from the database file into a typed dataset, shows one row at a time in
 * the text boxes and check boxes, and writes edits back. zeigen picks a row by its place in the
 * ID-sorted table and fills the controls, decrypting the password with the key settings held by
 * the parent's parent form. The arrow buttons page through the rows with zeigen. Saving copies the
 * controls back into that same row, encrypts the password again, adds a new row to the table and
 * rewrites the file.
 */
namespace NetworkDriveWizard{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Data;
	/// <summary>
	/// Dialog to add and edit the drives of the database file, one row at a time.
	/// </summary>
	public class manager : System.Windows.Forms.Form
	{
		private Laufwerke parent;
		private Drives objDrives;
		private DataRow row;
		// The shown row's place in the table sorted by ID.
		private int position;
		private System.Windows.Forms.Label labelLokal;
		private System.Windows.Forms.Label labelShare;
		private System.Windows.Forms.Label labelUsername;
		private System.Windows.Forms.Label labelPassword;
		private System.Windows.Forms.Label labelTostart;
		private System.Windows.Forms.TextBox textBoxLokal;
		private System.Windows.Forms.TextBox textBoxShare;
		private System.Windows.Forms.TextBox textBoxUsername;
		private System.Windows.Forms.TextBox textBoxPassword;
		private System.Windows.Forms.TextBox textBoxTostart;
		private System.Windows.Forms.CheckBox checkBoxPersistent;
		private System.Windows.Forms.CheckBox checkBoxOnstart;
		private System.Windows.Forms.CheckBox checkBoxWishstart;
		private System.Windows.Forms.Button buttonPrevious;
		private System.Windows.Forms.Button buttonNext;
		private System.Windows.Forms.Button buttonSave;
		private System.Windows.Forms.Button buttonCancel;

		/// <summary>
		/// neu: true starts on a new row, false on the first one.
		/// </summary>
		public manager(Laufwerke p, bool neu) : this(p, neu ? -1 : 0)
		{
		}

		/// <summary>
		/// Starts on the row at position; with no such row, on a new one.
		/// </summary>
		public manager(Laufwerke p, int position)
		{
			InitializeComponent();
			parent = p;
			// With no file the table stays empty, so zeigen always opens a new row.
			if(System.IO.File.Exists(parent.databaseFile)==true)
			{
				objDrives.ReadXml(parent.databaseFile);
			}
			zeigen(position);
		}

		private void zeigen(int ziel)
		{
			// The empty filter selects every row, and sorting by ID on each call keeps a position
			// pointing at the same row between calls.
			DataRow[] rows = objDrives.Laufwerke.Select("", "ID");
			// Example: with 3 rows shown at position 2, Next asks for 3 and fails this test;
			// because a row is already shown, nothing changes. Previous at 0 asks for -1 the same
			// way.
			if(ziel >= 0 && ziel < rows.Length)
			{
				position = ziel;
				row = rows[ziel];
			}else if(row != null)
			{
				// Nothing to page to.
				return;
			}else
			{
				// A new row takes the position after the last one, so Previous from it asks for
				// count - 1 and shows the last stored row.
				position = rows.Length;
				row = objDrives.Laufwerke.NewRow();
			}
			Form1 f = parent.parent;
			textBoxLokal.Text = row["lokal"].ToString();
			textBoxShare.Text = row["share"].ToString();
			textBoxUsername.Text = row["username"].ToString();
			// The box holds the plain password, so that saving encrypts it once again.
			textBoxPassword.Text = row.IsNull("password") ? "" : RijndaelSimple.Decrypt(
				(string)row["password"], f.passPhrase, f.saltValue, f.hashAlgorithm,
				f.passwordIterations, f.initVector, f.keySize);
			textBoxTostart.Text = row["tostart"].ToString();
			// These casts need a bool in each column, since a null value throws
			// InvalidCastException.
			checkBoxPersistent.Checked = (bool)row["persistent"];
			checkBoxOnstart.Checked = (bool)row["onstart"];
			checkBoxWishstart.Checked = (bool)row["wishstart"];
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.objDrives = new NetworkDriveWizard.Drives();
			this.labelLokal = new System.Windows.Forms.Label();
			this.labelShare = new System.Windows.Forms.Label();
			this.labelUsername = new System.Windows.Forms.Label();
			this.labelPassword = new System.Windows.Forms.Label();
			this.labelTostart = new System.Windows.Forms.Label();
			this.textBoxLokal = new System.Windows.Forms.TextBox();
			this.textBoxShare = new System.Windows.Forms.TextBox();
			this.textBoxUsername = new System.Windows.Forms.TextBox();
			this.textBoxPassword = new System.Windows.Forms.TextBox();
			this.textBoxTostart = new System.Windows.Forms.TextBox();
			this.checkBoxPersistent = new System.Windows.Forms.CheckBox();
			this.checkBoxOnstart = new System.Windows.Forms.CheckBox();
			this.checkBoxWishstart = new System.Windows.Forms.CheckBox();
			this.buttonPrevious = new System.Windows.Forms.Button();
			this.buttonNext = new System.Windows.Forms.Button();
			this.buttonSave = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// labelLokal
			// 
			this.labelLokal.Location = new System.Drawing.Point(12, 15);
			this.labelLokal.Size = new System.Drawing.Size(130, 20);
			this.labelLokal.Text = "Laufwerk:";
			// 
			// labelShare
			// 
			this.labelShare.Location = new System.Drawing.Point(12, 43);
			this.labelShare.Size = new System.Drawing.Size(130, 20);
			this.labelShare.Text = "Netzfreigabe (Share):";
			// 
			// labelUsername
			// 
			this.labelUsername.Location = new System.Drawing.Point(12, 71);
			this.labelUsername.Size = new System.Drawing.Size(130, 20);
			this.labelUsername.Text = "Benutzername:";
			// 
			// labelPassword
			// 
			this.labelPassword.Location = new System.Drawing.Point(12, 99);
			this.labelPassword.Size = new System.Drawing.Size(130, 20);
			this.labelPassword.Text = "Passwort:";
			// 
			// labelTostart
			// 
			this.labelTostart.Location = new System.Drawing.Point(12, 127);
			this.labelTostart.Size = new System.Drawing.Size(130, 20);
			this.labelTostart.Text = "Programm:";
			// 
			// textBoxLokal
			// 
			this.textBoxLokal.Location = new System.Drawing.Point(150, 12);
			this.textBoxLokal.Size = new System.Drawing.Size(230, 20);
			this.textBoxLokal.TabIndex = 0;
			// 
			// textBoxShare
			// 
			this.textBoxShare.Location = new System.Drawing.Point(150, 40);
			this.textBoxShare.Size = new System.Drawing.Size(230, 20);
			this.textBoxShare.TabIndex = 1;
			// 
			// textBoxUsername
			// 
			this.textBoxUsername.Location = new System.Drawing.Point(150, 68);
			this.textBoxUsername.Size = new System.Drawing.Size(230, 20);
			this.textBoxUsername.TabIndex = 2;
			// 
			// textBoxPassword
			// 
			this.textBoxPassword.Location = new System.Drawing.Point(150, 96);
			this.textBoxPassword.PasswordChar = '*';
			this.textBoxPassword.Size = new System.Drawing.Size(230, 20);
			this.textBoxPassword.TabIndex = 3;
			// 
			// textBoxTostart
			// 
			this.textBoxTostart.Location = new System.Drawing.Point(150, 124);
			this.textBoxTostart.Size = new System.Drawing.Size(230, 20);
			this.textBoxTostart.TabIndex = 4;
			// 
			// checkBoxPersistent
			// 
			this.checkBoxPersistent.Location = new System.Drawing.Point(150, 152);
			this.checkBoxPersistent.Size = new System.Drawing.Size(230, 20);
			this.checkBoxPersistent.TabIndex = 5;
			this.checkBoxPersistent.Text = "Persistent";
			// 
			// checkBoxOnstart
			// 
			this.checkBoxOnstart.Location = new System.Drawing.Point(150, 176);
			this.checkBoxOnstart.Size = new System.Drawing.Size(230, 20);
			this.checkBoxOnstart.TabIndex = 6;
			this.checkBoxOnstart.Text = "Beim Start verbinden";
			// 
			// checkBoxWishstart
			// 
			this.checkBoxWishstart.Location = new System.Drawing.Point(150, 200);
			this.checkBoxWishstart.Size = new System.Drawing.Size(230, 20);
			this.checkBoxWishstart.TabIndex = 7;
			this.checkBoxWishstart.Text = "Programm ausführen";
			// 
			// buttonPrevious
			// 
			this.buttonPrevious.Location = new System.Drawing.Point(12, 234);
			this.buttonPrevious.Size = new System.Drawing.Size(40, 23);
			this.buttonPrevious.TabIndex = 8;
			this.buttonPrevious.Text = "<";
			this.buttonPrevious.Click += new System.EventHandler(this.buttonPrevious_Click);
			// 
			// buttonNext
			// 
			this.buttonNext.Location = new System.Drawing.Point(58, 234);
			this.buttonNext.Size = new System.Drawing.Size(40, 23);
			this.buttonNext.TabIndex = 9;
			this.buttonNext.Text = ">";
			this.buttonNext.Click += new System.EventHandler(this.buttonNext_Click);
			// 
			// buttonSave
			// 
			this.buttonSave.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonSave.Location = new System.Drawing.Point(214, 234);
			this.buttonSave.Size = new System.Drawing.Size(80, 23);
			this.buttonSave.TabIndex = 10;
			this.buttonSave.Text = "Speichern";
			this.buttonSave.Click += new System.EventHandler(this.buttonSave_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(300, 234);
			this.buttonCancel.Size = new System.Drawing.Size(80, 23);
			this.buttonCancel.TabIndex = 11;
			this.buttonCancel.Text = "Abbrechen";
			// 
			// manager
			// 
			this.AcceptButton = this.buttonSave;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.buttonCancel;
			this.ClientSize = new System.Drawing.Size(392, 269);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.labelLokal,
																		  this.labelShare,
																		  this.labelUsername,
																		  this.labelPassword,
																		  this.labelTostart,
																		  this.textBoxLokal,
																		  this.textBoxShare,
																		  this.textBoxUsername,
																		  this.textBoxPassword,
																		  this.textBoxTostart,
																		  this.checkBoxPersistent,
																		  this.checkBoxOnstart,
																		  this.checkBoxWishstart,
																		  this.buttonPrevious,
																		  this.buttonNext,
																		  this.buttonSave,
																		  this.buttonCancel});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "manager";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Netzlaufwerk";
			this.ResumeLayout(false);

		}
		#endregion

		private void buttonPrevious_Click(object sender, System.EventArgs e)
		{
			zeigen(position - 1);
		}

		private void buttonNext_Click(object sender, System.EventArgs e)
		{
			zeigen(position + 1);
		}

		private void buttonSave_Click(object sender, System.EventArgs e)
		{
			Form1 f = parent.parent;
			row["lokal"] = textBoxLokal.Text;
			row["share"] = textBoxShare.Text;
			row["username"] = textBoxUsername.Text;
			row["password"] = RijndaelSimple.Encrypt(textBoxPassword.Text, f.passPhrase, f.saltValue,
				f.hashAlgorithm, f.passwordIterations, f.initVector, f.keySize);
			row["tostart"] = textBoxTostart.Text;
			row["persistent"] = checkBoxPersistent.Checked;
			row["onstart"] = checkBoxOnstart.Checked;
			row["wishstart"] = checkBoxWishstart.Checked;
			// A row made by NewRow stays detached until it is added here. A row read from the file
			// is already in the table and must not be added again.
			if(row.RowState == DataRowState.Detached)
			{
				objDrives.Laufwerke.Rows.Add(row);
			}
			// Rewrites the whole dataset to the file. Because of its DialogResult of OK, the
			// button then closes the dialog.
			objDrives.WriteXml(parent.databaseFile);
		}
	}
}
