namespace NetworkDriveWizard{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.Runtime.InteropServices;
	/// <summary>
	/// The program's start: reads the switches, connects and disconnects the drives, and opens the
	/// drive window. Hilfe > Info shows it; closing it ends the program.
	/// </summary>
	public class Form1 : System.Windows.Forms.Form
	{
		public string id;
		public bool firstunmap;
		public bool samedrive;
		// Stored passwords are encrypted and decrypted with these.
		public string passPhrase = "Netzlaufwerk";
		public string saltValue = "Laufwerke";
		public string hashAlgorithm = "SHA1";
		public int passwordIterations = 2;
		public string initVector = "NetzLaufwerk-IV1";
		public int keySize = 256;
		private Laufwerke laufwerke;
		private System.Windows.Forms.Label labelInfo;

		public Form1(string[] args)
		{
			InitializeComponent();
			foreach(string arg in args)
			{
				if(arg.StartsWith("/id:"))
				{
					id = arg.Substring(4);
				}else if(arg == "/firstunmap")
				{
					firstunmap = true;
				}else if(arg == "/samedrive")
				{
					samedrive = true;
				}
			}
		}

		/// <summary>
		/// This window stays out of sight until Hilfe > Info: it gets only its handle, and with it the
		/// drive window, which may close it already while it starts.
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Form1 form = new Form1(args);
			ApplicationContext context = new ApplicationContext();
			form.Closed += delegate { context.ExitThread(); };
			form.CreateHandle();
			if(!form.IsDisposed)
			{
				Application.Run(context);
			}
			// Removes the tray icon while the display is still there.
			form.laufwerke.Dispose();
		}

		protected override void OnHandleCreated(EventArgs e)
		{
			base.OnHandleCreated(e);
			if(laufwerke == null)
			{
				laufwerke = new Laufwerke(this);
			}
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.labelInfo = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// labelInfo
			// 
			this.labelInfo.Location = new System.Drawing.Point(12, 12);
			this.labelInfo.Name = "labelInfo";
			this.labelInfo.Size = new System.Drawing.Size(376, 136);
			this.labelInfo.TabIndex = 0;
			this.labelInfo.Text = "Netzlaufwerk Wizard\n\nAufruf: NetworkDriveWizard.exe [/id:<ID>] [/firstunmap] [/samedrive]\n\n" +
				"/id:<ID>\tverbindet nur das Laufwerk mit dieser ID und beendet sich\n" +
				"/firstunmap\ttrennt jedes Laufwerk, bevor es verbunden wird\n" +
				"/samedrive\tliest die Datenbank aus dem Programmverzeichnis";
			// 
			// Form1
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(400, 160);
			this.Controls.Add(this.labelInfo);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "Form1";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Info";
			this.ResumeLayout(false);

		}
		#endregion

		[StructLayout(LayoutKind.Sequential)]
		private class NETRESOURCE
		{
			public int dwScope;
			public int dwType;
			public int dwDisplayType;
			public int dwUsage;
			public string lpLocalName;
			public string lpRemoteName;
			public string lpComment;
			public string lpProvider;
		}

		private const int RESOURCETYPE_DISK = 1;
		private const int CONNECT_UPDATE_PROFILE = 1;

		//API-Calls
		[DllImport("mpr.dll")]
		private static extern int WNetAddConnection2(NETRESOURCE netResource, string password, string username, int flags);
		[DllImport("mpr.dll")]
		private static extern int WNetCancelConnection2(string name, int flags, bool force);

		public void verbinde(string laufwerk, string share, string username, string password, bool persistent)
		{
			NETRESOURCE resource = new NETRESOURCE();
			resource.dwType = RESOURCETYPE_DISK;
			resource.lpLocalName = laufwerk;
			resource.lpRemoteName = share;
			WNetAddConnection2(resource, password, username, persistent ? CONNECT_UPDATE_PROFILE : 0);
		}

		public void trennen(string laufwerk)
		{
			WNetCancelConnection2(laufwerk, 0, true);
		}
	}
}
