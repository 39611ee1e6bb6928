/*
 * Makes a form reopen where it was closed, and with restoreSize also at the size it had. The place is
 * kept per form type in the user's registry (HKCU\Software\RealPosition\<type name>) between runs.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;

namespace GALMEZA.Forms {
	public class RealPosition : Component {
		public RealPosition(IContainer container) {
			container.Add(this);
		}

		/// <summary>
		/// Called while the form is set up; the saved place is applied when the form loads, so it wins
		/// over the StartPosition the form sets after this call.
		/// </summary>
		public void SetRestoreLocation(Form form, bool restoreSize) {
			string keyName = @"Software\RealPosition\" + form.GetType().FullName;

			form.Load += (sender, e) => {
				using (RegistryKey key = Registry.CurrentUser.OpenSubKey(keyName)) {
					if (key != null) {
						form.StartPosition = FormStartPosition.Manual;
						form.Location = new Point(Convert.ToInt32(key.GetValue("Left")), Convert.ToInt32(key.GetValue("Top")));
						if (restoreSize) {
							form.Size = new Size(Convert.ToInt32(key.GetValue("Width")), Convert.ToInt32(key.GetValue("Height")));
						}
					}
				}
			};
			form.FormClosed += (sender, e) => {
				Rectangle bounds = form.WindowState == FormWindowState.Normal ? form.Bounds : form.RestoreBounds;

				using (RegistryKey key = Registry.CurrentUser.CreateSubKey(keyName)) {
					key.SetValue("Left", bounds.Left);
					key.SetValue("Top", bounds.Top);
					key.SetValue("Width", bounds.Width);
					key.SetValue("Height", bounds.Height);
				}
			};
		}
	}
}
