/*
 * Gives a CheckedListBox a context menu with two items that check or uncheck all of its entries.
 * Each menu item carries the list box in its Tag, so the shared static click handlers find their
 * target from the sender alone, and both pass it on to SetItemCheckState, which walks every item
 * index. Each call builds a new menu and loads its images again, so every list box gets its own
 * menu.
 */
using System;

using System.Windows.Forms;
using System.Reflection;

namespace GALMEZA.Library
{
	/// <summary>
	/// MyCheckListBox support for <see cref="System.Windows.Forms.CheckedListBox"/>.
	/// </summary>
	public static class MyCheckListBox
	{
		/// <summary>
		/// Add Check support.
		/// </summary>
		public static void AddCheckedPopupMenu(CheckedListBox checkedListBox)
		{
			System.Drawing.Image imgChecked = MyAssembly.GetAssemblyImage(System.Reflection.Assembly.GetExecutingAssembly(), ".checked_16x16.gif");
			System.Drawing.Image imgUnchecked = MyAssembly.GetAssemblyImage(System.Reflection.Assembly.GetExecutingAssembly(), ".unchecked_16x16.gif");

			ContextMenuStrip popupMenu = new ContextMenuStrip();
			// The Tag links this item to its list box for the static handler; Ctrl+A and Ctrl+Q
			// act as shortcuts.
			ToolStripMenuItem butCheckAll = new ToolStripMenuItem("Označit &vše", imgChecked, new EventHandler(butCheckAll_Click), Keys.A | Keys.Control) { Tag = checkedListBox };
			ToolStripMenuItem butUncheckAll = new ToolStripMenuItem("&Zrušit označení", imgUnchecked, new EventHandler(butUncheckAll_Click), Keys.Q | Keys.Control) { Tag = checkedListBox };

			popupMenu.Items.Add(butCheckAll);
			popupMenu.Items.Add(butUncheckAll);
			checkedListBox.ContextMenuStrip = popupMenu;
		}

		#region buttonsClick
		private static void butCheckAll_Click(object sender, EventArgs e)
		{
			SetItemCheckState((sender as ToolStripMenuItem).Tag as CheckedListBox, CheckState.Checked);
		}
		private static void butUncheckAll_Click(object sender, EventArgs e)
		{
			SetItemCheckState((sender as ToolStripMenuItem).Tag as CheckedListBox, CheckState.Unchecked);
		}
		#endregion buttonsClick

		/// <summary>
		/// Set all checkItems inthe checkedListBox to the checkState.
		/// </summary>
		public static void SetItemCheckState(CheckedListBox checkedListBox, CheckState checkState)
		{
			// A Tag that is not a CheckedListBox reaches this point as null through the as cast,
			// and nothing is changed.
			if (checkedListBox != null)
				for (int i = 0; i < checkedListBox.Items.Count; i++)
					checkedListBox.SetItemCheckState(i, checkState);
		}
	}
}
