using System;

using System.Windows.Forms;

namespace GALMEZA.Library
{
	/// <summary>
	/// MyCheckBox support for <see cref="System.Windows.Forms.CheckBox"/>.
	/// </summary>
	public static class MyCheckBox
	{
		/// <summary>
		/// Set tristate for the checkBox.
		/// </summary>
		public static void SetAsTristate(CheckBox checkBox)
		{
			checkBox.AutoCheck = false;
			checkBox.Click += new EventHandler(checkBox_Click);
		}

		private static void checkBox_Click(object sender, EventArgs e)
		{
			CheckBox checkBox = sender as CheckBox; // sender is CheckBox
			checkBox.CheckState = (checkBox.CheckState == CheckState.Indeterminate) ? CheckState.Unchecked : checkBox.CheckState + 1;
		}
	}
}
