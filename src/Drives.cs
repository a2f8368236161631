namespace NetworkDriveWizard{
	using System;
	using System.Data;
	/// <summary>
	/// The list of network drives, kept as XML in the database file.
	/// </summary>
	public class Drives : System.Data.DataSet
	{
		public DataTable Laufwerke;

		public Drives() : base("Drives")
		{
			Laufwerke = this.Tables.Add("Laufwerke");
			DataColumn id = Laufwerke.Columns.Add("ID", typeof(int));
			id.AutoIncrement = true;
			id.AutoIncrementSeed = 1;
			Laufwerke.Columns.Add("lokal", typeof(string));
			Laufwerke.Columns.Add("share", typeof(string));
			Laufwerke.Columns.Add("username", typeof(string));
			Laufwerke.Columns.Add("password", typeof(string));
			// refreshDrives casts and parses these, so a row must never hold DBNull there.
			Laufwerke.Columns.Add("persistent", typeof(bool)).DefaultValue = false;
			Laufwerke.Columns.Add("onstart", typeof(bool)).DefaultValue = false;
			Laufwerke.Columns.Add("tostart", typeof(string));
			Laufwerke.Columns.Add("wishstart", typeof(bool)).DefaultValue = false;
		}
	}
}
