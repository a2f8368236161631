namespace NetworkDriveWizard{
	using System;
	using System.Collections;
	using System.Windows.Forms;
	/// <summary>
	/// Sorts the drive list by the text of one column.
	/// </summary>
	public class ListViewItemComparer : IComparer
	{
		public int SortColumn = 0;
		public SortOrder Order = SortOrder.Ascending;

		public int Compare(object x, object y)
		{
			int result = String.Compare(((ListViewItem)x).SubItems[SortColumn].Text,
				((ListViewItem)y).SubItems[SortColumn].Text);
			if(Order == SortOrder.Descending)
			{
				return -result;
			}
			return Order == SortOrder.Ascending ? result : 0;
		}
	}
}
