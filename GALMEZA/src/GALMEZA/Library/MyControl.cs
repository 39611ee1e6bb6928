/*
 * Attaches shared copy-to-clipboard context menus to Windows Forms controls and adds a three-state
 * click cycle to check boxes. Each of the two copy menus is built once on first use and kept in
 * static fields, then assigned to every control passed in, so all those controls share one menu
 * instance. At click time GetText finds the control that opened the menu and returns its trimmed
 * Text, and GetId builds on GetText to drop a leading label. Errors in the lookup or the clipboard
 * call are caught and ignored, so a click may copy nothing.
 */
using System;

using System.Collections.Generic;
using System.Windows.Forms;
using System.Reflection;

namespace GALMEZA.Library
{
	/// <summary>
	/// Rozšiřující funkce pro třídu <see cref="System.Windows.Forms.Control"/>.
	/// </summary>
	public class MyControl
	{
		private MyControl() { }
		
		private static ContextMenuStrip mnuCopyTextStripMenu;
		private static ToolStripMenuItem mnuCopyText;

		private static string GetText(ToolStripMenuItem menuItem)
		{
			string text = null;
			if (menuItem != null)
			{
				try
				{
					// The shared menu does not store its target; SourceControl gives the control
					// it was opened on. If the owner is not a ContextMenuStrip, the cast yields
					// null, the resulting exception is caught and null is returned.
					var control = (menuItem.Owner as ContextMenuStrip).SourceControl;
					text = control.Text.Trim();
				}
				catch (System.Exception) { }// atypická situace
			}

			return text;
		}

		/// <summary>
		/// Přidá do controlu tlačítko pro zkopírování textu.
		/// </summary>
		public static void AddCopyTextSupport(Control control)
		{
			// Only the first call builds the menu; later calls reuse the same static instance, so
			// any change to it affects every control that received it.
			if (mnuCopyTextStripMenu == null)
			{
				mnuCopyTextStripMenu = new ContextMenuStrip();
				mnuCopyText = new ToolStripMenuItem();

				// 
				// mnuCopyTextStripMenu
				// 
				mnuCopyTextStripMenu.Items.AddRange(new ToolStripItem[] { mnuCopyText });
				mnuCopyTextStripMenu.Size = new System.Drawing.Size(153, 48);
				// 
				// mnuCopyText
				// 
				mnuCopyText.Image = MyAssembly.GetAssemblyImage(System.Reflection.Assembly.GetExecutingAssembly(), "copy_16x16.gif");
				mnuCopyText.Size = new System.Drawing.Size(152, 22);
				mnuCopyText.Text = "Kopírovat";
				mnuCopyText.Click += new EventHandler(mnuCopyText_Click);
			}

			// This replaces any context menu the control already had.
			control.ContextMenuStrip = mnuCopyTextStripMenu;
		}

		private static void mnuCopyText_Click(object sender, EventArgs e)
		{
			try
			{
				string text = GetText(sender as ToolStripMenuItem);
				if (!string.IsNullOrEmpty(text))
					Clipboard.SetText(text);
			}
			catch (System.Exception) { }// atypická situace
		}

		
		
		private static ContextMenuStrip mnuCopyIdStripMenu;
		private static ToolStripMenuItem mnuCopyId;
		
		private static string GetId(ToolStripMenuItem menuItem)
		{
			string text = GetText(menuItem);
			if (text != null)
			{
				// Splits on a colon, space or hash into at most two non-empty pieces, and the
				// second piece holds the rest of the text. For example "Order#17" gives "Order"
				// and "17", and 17 is copied, while "17" alone gives one piece that is copied as
				// is. Empty text gives no pieces and stays empty, so the click handler copies
				// nothing.
				string[] parts = text.Split(new char[] { ':', ' ', '#' }, 2, StringSplitOptions.RemoveEmptyEntries);
				switch (parts.Length)
				{
					case 1: text = parts[0]; break;
					case 2: text = parts[1]; break;
				}
			}

			return text;
		}

		/// <summary>
		/// Přidá do controlu tlačítko pro zkopírování ID textu.
		/// <para>Text se bede kopírovat bez názvu.</para>
		/// </summary>
		public static void AddCopyIdSupport(Control control)
		{
			if (mnuCopyIdStripMenu == null)
			{
				mnuCopyIdStripMenu = new ContextMenuStrip();
				mnuCopyId = new ToolStripMenuItem();

				// 
				// mnuCopyIdStripMenu
				// 
				mnuCopyIdStripMenu.Items.AddRange(new ToolStripItem[] { mnuCopyId });
				mnuCopyIdStripMenu.Name = "labelMenuStrip";
				mnuCopyIdStripMenu.Size = new System.Drawing.Size(153, 48);
				// 
				// mnuCopyId
				// 
				mnuCopyId.Image = MyAssembly.GetAssemblyImage(System.Reflection.Assembly.GetExecutingAssembly(), "copy_16x16.gif");
				mnuCopyId.Name = "mnuCopy";
				mnuCopyId.Size = new System.Drawing.Size(152, 22);
				mnuCopyId.Text = "Kopírovat";
				mnuCopyId.Click += new EventHandler(mnuCopyId_Click);
			}

			control.ContextMenuStrip = mnuCopyIdStripMenu;
		}

		private static void mnuCopyId_Click(object sender, EventArgs e)
		{
			try
			{
				string id = GetId(sender as ToolStripMenuItem);
				if (!string.IsNullOrEmpty(id))
					Clipboard.SetText(id);
			}
			catch (System.Exception) { }// atypická situace
		}

		
		/// <summary>
		/// Přidá do tlačítka funkci pro tristate.
		/// </summary>
		public static void AddTriStateSupport(CheckBox checkBox)
		{
			// With AutoCheck off the box no longer toggles itself, so the Click handler alone
			// decides the next state.
			checkBox.AutoCheck = false;
			checkBox.Click += new EventHandler(checkBox_Click);
		}
		private static void checkBox_Click(object sender, EventArgs e)
		{
			CheckBox checkBox = (CheckBox)sender;

			// Cycles Unchecked to Checked to Indeterminate and back to Unchecked.
			switch (checkBox.CheckState)
			{
				case CheckState.Unchecked: checkBox.CheckState = CheckState.Checked; break;
				case CheckState.Checked: checkBox.CheckState = CheckState.Indeterminate; break;
				case CheckState.Indeterminate: checkBox.CheckState = CheckState.Unchecked; break;
			}
		}
	}
}
